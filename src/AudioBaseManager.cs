using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips loaded by name from a Resources folder through an AudioSource of its own.
/// </summary>
public class AudioBaseManager : MonoBehaviour
{
    private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    private AudioSource audioSource;

    protected virtual void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Keeps each clip of Resources/folder under its file's name.
    /// </summary>
    protected void LoadClips(string folder)
    {
        foreach (AudioClip clip in Resources.LoadAll<AudioClip>(folder))
        {
            clips[clip.name] = clip;
        }
    }

    /// <summary>
    /// Plays the named clip in place of the one playing; an unknown name plays nothing.
    /// </summary>
    public void PlayClip(string clipName, bool loop = false)
    {
        if (clips.TryGetValue(clipName, out AudioClip clip))
        {
            audioSource.clip = clip;
            audioSource.loop = loop;
            audioSource.Play();
        }
    }
}
