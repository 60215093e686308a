/*
 * One named sound's playback settings; volume and pitch start at 1, with looping off.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public float volume = 1f;
    public float pitch = 1f;
    public bool loop;
    public AudioSource source;
}
