/*
 * Singleton that gives each configured Sound its own AudioSource on this GameObject and plays
 * sounds by name.
 */
using System;
using UnityEngine;

public class SoundMananger : MonoBehaviour
{

    public Sound[] sounds;

    public static SoundMananger instance;

    void Awake()
    {
        if (instance == null) instance = this;
        else
        {
            Destroy(gameObject);
            // Returning here keeps a discarded duplicate from adding sources.
            return;
        }

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
        }
    }

    /// <summary>
    /// Looks the sound up by exact name; an unknown name leaves s null, and the next line throws. A
    /// supplied pitch is stored on the Sound, so later calls keep it. oneShot layers the clip over
    /// current playback instead of restarting the source.
    /// </summary>
    public void Play(string name, float? pitch = null, bool oneShot = false)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);

        s.pitch = pitch ?? s.pitch;
        s.source.pitch = s.pitch;
        if (oneShot)
        {
            s.source.PlayOneShot(s.clip);
        }
        else
        {
            s.source.Play();
        }
    }
    /// <summary>
    /// Leaves looping switched on for that source and returns the Sound, so the caller can reach
    /// its source to stop it.
    /// </summary>
    public Sound PlayLoop(string name, float? pitch = null)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);

        s.pitch = pitch ?? s.pitch;
        s.source.pitch = s.pitch;
        s.source.loop = true;
        s.source.Play();

        return s;
    }
}
