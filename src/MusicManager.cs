using UnityEngine;

/// <summary>
/// Lazily created singleton for background music; Awake keeps the first instance and destroys any
/// later duplicate.
/// </summary>
public class MusicManager : AudioBaseManager
{
    private static MusicManager instance;

    public static MusicManager Instance
    {
        get
        {
            // Si instance es null, intentamos encontrar el MusicManager en la escena
            if (instance == null)
            {
                instance = FindObjectOfType<MusicManager>();

                // Si aún es null, creamos uno nuevo
                if (instance == null)
                {
                    GameObject go = new GameObject("MusicManager");
                    instance = go.AddComponent<MusicManager>();
                    DontDestroyOnLoad(go);
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Only the first instance loads the "Music" clips; a duplicate is destroyed before base setup
    /// runs.
    /// </summary>
    protected override void Awake()
    {
        // The getter may have found this scene object before its Awake ran.
        if (instance == null || instance == this)
        {
            instance = this;
            base.Awake();
            LoadClips("Music");
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
