// Replacement for the LeanTween tween library: LeanTween.scale with setDelay and setOnComplete,
// stepped by the Unity stand-in's frame loop in scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal float time, delay, elapsed;
    internal bool begun;
    internal Action onComplete;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = new LTDescr { target = gameObject, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }

    // After the delay, moves localScale from its value then to the target over the time, then calls back.
    internal static void Update()
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            tween.elapsed += Time.deltaTime;
            if (tween.elapsed < tween.delay) continue;
            if (!tween.begun)
            {
                tween.begun = true;
                tween.from = tween.target.transform.localScale;
            }
            float progress = Math.Min(1, (tween.elapsed - tween.delay) / tween.time);
            tween.target.transform.localScale = tween.from + (tween.to - tween.from) * progress;
            if (progress < 1) continue;
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }
}
