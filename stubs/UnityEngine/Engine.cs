// Stand-in for the Unity player's frame loop and scene loading (not Unity's code). Engine is the
// stand-in's own: the host calls Engine.Run to play frames of a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        // A wait or tween ends once this close to its end, so float steps don't add a frame.
        internal const float tolerance = 1e-3f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        public static void Run(float seconds)
        {
            for (int frame = Mathf.RoundToInt(seconds / step); frame > 0; frame--)
            {
                Time.deltaTime = step * Time.timeScale;
                var live = objects.Where(o => o.alive).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
                live.ForEach(b => { if (!b.awoken) { b.awoken = true; Call(b, "Awake"); } });
                live.ForEach(b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
                live.ForEach(b => Call(b, "FixedUpdate"));
                live.ForEach(b => Call(b, "Update"));
                foreach (var routine in routines.ToList())
                {
                    routine.wait -= Time.deltaTime;
                    if (routine.wait <= tolerance && !(routine.owner.gameObject.alive && Advance(routine)))
                    {
                        routines.Remove(routine);
                    }
                }
                global::LeanTween.Update(Time.deltaTime);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) routines.Add(routine);
        }

        private static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.wait = (routine.body.Current as WaitForSeconds)?.seconds ?? 0f;
            return true;
        }

        // Calls a message method, private too, found by name, as Unity does.
        internal static void Call(MonoBehaviour behaviour, string name, object value = null)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !behaviour.gameObject.alive) return;
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static Scene active;

        // Stand-in only: the host builds the loaded scene's objects here.
        public static Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // Drops the old scene's GameObjects; ScriptableObjects survive.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.objects.ForEach(o => o.destroyed = true);
            Engine.objects.Clear();
            active = new Scene { buildIndex = sceneBuildIndex };
            sceneLoaded?.Invoke(active);
        }
    }
}
