/*
 * Plays named sounds from one array. Awake gives each Sound its own AudioSource on this
 * GameObject, copying in the clip, volume, pitch and loop settings. Play, Pause and IsPlaying
 * later look a Sound up by name and act on that source, and Start plays the ambient track unless
 * disableAmbient is set.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public bool disableAmbient;
    public Sound[] sounds;
    public string ambientMusic = "Level1Ambient";

    void Awake() {
        foreach(var _sound in sounds)
        {
            _sound.source = gameObject.AddComponent<AudioSource>();
            _sound.source.clip = _sound.clip;
            _sound.source.volume = _sound.volume;
            _sound.source.pitch = _sound.pitch;
            _sound.source.loop = _sound.loop;
        }
    }

    void Start() {
        if (!disableAmbient) {
            Play(ambientMusic);
        }
    }

    public void Play(string name) {
        // Array.Find returns the first Sound whose name matches exactly, so when names repeat only
        // the first of them is ever played.
        Sound _sound = Array.Find(sounds, sound => sound.name == name);
        if (_sound == null) {
            Debug.LogWarning("Sound: " + name + " does not exists!");
            return;
        }
        _sound.source.Play();
    }

    public void Pause(string name) {
        Sound _sound = Array.Find(sounds, sound => sound.name == name);
        if (_sound == null)
        {
            Debug.LogWarning("Sound: " + name + " does not exists!");
            return;
        }
        _sound.source.Pause();
    }

    public bool IsPlaying(string name) {
        Sound _sound = Array.Find(sounds, sound => sound.name == name);
        if (_sound == null)
        {
            Debug.LogWarning("Sound: " + name + " does not exists!");
            return false;
        }

        return _sound.source.isPlaying;
    }

}
