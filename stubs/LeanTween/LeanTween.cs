// Small working replacement of the LeanTween tweening library, written from this game's calls (not LeanTween's
// code): linear tweens that advance with the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal Func<float> read;
    internal Action<float> write;
    internal float from, to, time, delay, passed;
    internal bool begun;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(tween => tween.target == gameObject);

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) =>
        Add(gameObject, () => gameObject.transform.localPosition.y, y => gameObject.transform.localPosition.y = y, to, time);

    public static LTDescr LeanAlpha(this CanvasGroup group, float to, float time) =>
        Add(group.gameObject, () => group.alpha, alpha => group.alpha = alpha, to, time);

    private static LTDescr Add(GameObject target, Func<float> read, Action<float> write, float to, float time)
    {
        var tween = new LTDescr { target = target, read = read, write = write, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }

    // Called by the engine stand-in once a frame.
    internal static void Update(float deltaTime)
    {
        foreach (var tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.target.destroyed)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.passed += deltaTime;
            if (tween.passed < tween.delay) continue;
            if (!tween.begun)
            {
                tween.begun = true;
                tween.from = tween.read();
            }
            bool done = tween.passed - tween.delay >= tween.time - Engine.tolerance;
            tween.write(done ? tween.to : tween.from + (tween.to - tween.from) * (tween.passed - tween.delay) / tween.time);
            if (done)
            {
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}
