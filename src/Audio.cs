using UnityEngine;

/// <summary>
/// A cached clip in AudioManager's maps, with the volume it plays at and, for effects, the source
/// priority that picks sfxSource (1) or sfxSource2 (2).
/// </summary>
public class Audio
{
    public AudioClip clip;
    public float volume;
    public int priority;
}
