/*
 * Inspector entry for one named clip, with volume from 0 to 1 and pitch from 0.1 to 3; the source
 * is filled at runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    [HideInInspector()]
    public AudioSource source;

    [Range(0, 1)]
    public float volume = 1f;
    [Range(.1f, 3)]
    public float pitch = 1f;
}
