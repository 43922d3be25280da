using UnityEngine;

/// <summary>
/// Lazily created singleton for sound effects, mirroring MusicManager.
/// </summary>
public class SFXManager : AudioBaseManager
{
    private static SFXManager instance;

    public static SFXManager Instance
    {
        get
        {
            // Si instance es null, intentamos encontrar el SFXManager en la escena
            if (instance == null)
            {
                instance = FindObjectOfType<SFXManager>();

                // Si aún es null, creamos uno nuevo
                if (instance == null)
                {
                    GameObject go = new GameObject("SFXManager");
                    instance = go.AddComponent<SFXManager>();
                    DontDestroyOnLoad(go);
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Only the first instance loads the "SFX" clips; any later copy destroys its own GameObject.
    /// </summary>
    protected override void Awake()
    {
        // The getter may have found this scene object before its Awake ran.
        if (instance == null || instance == this)
        {
            instance = this;
            base.Awake();
            LoadClips("SFX");
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
