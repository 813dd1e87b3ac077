// Stand-in for GoKit's tweens: AbstractGoTween, GoTween (one transform over a duration) and GoTweenFlow
// (tweens placed on a timeline). The hidden runner in Go.cs advances them on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractGoTween
{
    /// <summary>
    /// Kept for the callers' sake: nothing here rewinds a tween, so a finished tween stays finished and
    /// play() on it does nothing either way.
    /// </summary>
    public bool autoRemoveOnComplete = true;

    protected Action<AbstractGoTween> onCompleteHandler;
    protected float elapsed;
    internal bool isPlaying;
    internal bool isComplete;
    internal bool isDestroyed;

    public float duration { get; protected set; }

    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
    }

    public void play()
    {
        if (isDestroyed || isComplete)
        {
            return;
        }
        isPlaying = true;
        Go.Add(this);
    }

    public void pause()
    {
        isPlaying = false;
    }

    /// <summary>Stops the tween where it stands; its completion handler is not called.</summary>
    public void destroy()
    {
        isDestroyed = true;
        isPlaying = false;
    }

    /// <summary>Moves the tween's clock on by dt seconds (the runner calls this while it plays).</summary>
    internal void Advance(float dt)
    {
        elapsed += dt;
        Seek(elapsed);
    }

    /// <summary>Puts the tween at the given time on its own clock, finishing it once time reaches its duration.</summary>
    internal abstract void Seek(float time);

    protected void Complete()
    {
        isComplete = true;
        isPlaying = false;
        if (onCompleteHandler != null)
        {
            onCompleteHandler(this);
        }
    }
}

public class GoTween : AbstractGoTween
{
    private readonly Transform target;
    private readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
    private readonly GoEaseType easeType;
    private bool prepared;

    /// <summary>Takes a copy of the config's properties, so the caller may clear and reuse the config.</summary>
    public GoTween(Transform target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        easeType = config.easeType;
        onCompleteHandler = config.onCompleteHandler;
        foreach (GoTweenProperty property in config.properties)
        {
            properties.Add(property.Copy());
        }
    }

    /// <summary>True once the target transform (or its object) has been destroyed.</summary>
    internal bool TargetGone
    {
        get { return target == null; }
    }

    internal override void Seek(float time)
    {
        if (isComplete || isDestroyed)
        {
            return;
        }
        if (TargetGone)
        {
            // The target was destroyed: stop silently, as nothing is left to move.
            destroy();
            return;
        }
        if (!prepared)
        {
            prepared = true;
            foreach (GoTweenProperty property in properties)
            {
                property.Prepare(target);
            }
        }
        float t = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
        float eased = GoEasing.Ease(easeType, t);
        foreach (GoTweenProperty property in properties)
        {
            property.Apply(target, eased);
        }
        if (time >= duration)
        {
            Complete();
        }
    }
}

public class GoTweenFlow : AbstractGoTween
{
    private readonly List<KeyValuePair<float, GoTween>> items = new List<KeyValuePair<float, GoTween>>();

    /// <summary>
    /// Places a tween to start at the given time of the flow. A negative time means the tween is
    /// already that far along when the flow starts. The flow lasts until its last tween ends.
    /// </summary>
    public GoTweenFlow insert(float startTime, GoTween tween)
    {
        items.Add(new KeyValuePair<float, GoTween>(startTime, tween));
        duration = Mathf.Max(duration, startTime + tween.duration);
        return this;
    }

    internal override void Seek(float time)
    {
        if (isComplete || isDestroyed)
        {
            return;
        }
        foreach (KeyValuePair<float, GoTween> item in items)
        {
            if (item.Value.TargetGone)
            {
                // The object this flow moves is gone: stop silently.
                destroy();
                return;
            }
        }
        bool end = time >= duration;
        foreach (KeyValuePair<float, GoTween> item in items)
        {
            if (time >= item.Key)
            {
                // At the flow's end every tween is put at its own end, whatever the rounding of the offsets.
                item.Value.Seek(end ? float.PositiveInfinity : time - item.Key);
            }
        }
        if (end)
        {
            Complete();
        }
    }
}
