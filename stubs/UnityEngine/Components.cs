// Plain stand-in for Unity's built-in components, UI, TextMesh Pro and attributes (not Unity's code): they hold
// the values the scripts set and read; nothing is rendered or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume, pitch;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class Light : Component
    {
        public float range, intensity;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Collider : Component { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : Attribute { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        // Stand-in only: the alpha a fade ends on, set at once.
        public float alpha = 1f;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
    }
}

namespace Unity.Collections
{
    public class ReadOnlyAttribute : System.Attribute { }
}
