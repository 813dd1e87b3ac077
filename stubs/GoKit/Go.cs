// Stand-in for GoKit's Go (the tween starter and its per-frame driver) and its Transform extension
// localPositionTo. Playing tweens are advanced by a hidden runner object on scaled Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
    private static GoRunner runner;

    /// <summary>Builds a tween of the target from the config and starts it at once.</summary>
    public static GoTween to(Transform target, float duration, GoTweenConfig config)
    {
        GoTween tween = new GoTween(target, duration, config);
        tween.play();
        return tween;
    }

    /// <summary>
    /// Hands a playing tween to the runner. The runner lives on a DontDestroyOnLoad object made on first
    /// use; if that object is gone (an engine reset), a fresh one starts with no tweens.
    /// </summary>
    internal static void Add(AbstractGoTween tween)
    {
        if (runner == null)
        {
            GameObject holder = new GameObject("GoKit Runner");
            Object.DontDestroyOnLoad(holder);
            runner = holder.AddComponent<GoRunner>();
        }
        if (!runner.tweens.Contains(tween))
        {
            runner.tweens.Add(tween);
        }
    }
}

/// <summary>Advances every playing tween each frame; drops the finished and destroyed ones.</summary>
internal class GoRunner : MonoBehaviour
{
    internal readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

    void Update()
    {
        // A copy, since completion handlers may start or destroy tweens meanwhile.
        foreach (AbstractGoTween tween in tweens.ToArray())
        {
            if (tween.isPlaying && !tween.isDestroyed && !tween.isComplete)
            {
                tween.Advance(Time.deltaTime);
            }
        }
        tweens.RemoveAll(t => t.isDestroyed || t.isComplete);
    }
}

public static class GoKitTweenExtensions
{
    public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        return Go.to(self, duration, new GoTweenConfig().localPosition(endValue, isRelative));
    }
}
