// Stand-in for GoKit's GoTweenConfig and its tween properties (local position, local rotation, local path).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoTweenConfig
{
    internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
    internal GoEaseType easeType = GoEaseType.Linear;
    internal Action<AbstractGoTween> onCompleteHandler;

    /// <summary>Drops the properties added so far; the ease and the completion handler stay.</summary>
    public GoTweenConfig clearProperties()
    {
        properties.Clear();
        return this;
    }

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        properties.Add(new GoPositionProperty { end = endValue, relative = isRelative });
        return this;
    }

    public GoTweenConfig localRotation(Quaternion endValue)
    {
        properties.Add(new GoRotationProperty { end = endValue });
        return this;
    }

    /// <summary>The look-at type is kept for the call's sake; see GoLookAtType.</summary>
    public GoTweenConfig localPath(GoSpline path, bool isRelative = false, GoLookAtType lookAtType = GoLookAtType.None)
    {
        properties.Add(new GoPathProperty { spline = path, relative = isRelative });
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }
}

/// <summary>One animated value of a tween. Start values are taken when the tween first runs.</summary>
internal abstract class GoTweenProperty
{
    internal abstract void Prepare(Transform target);
    internal abstract void Apply(Transform target, float fraction);

    internal GoTweenProperty Copy()
    {
        return (GoTweenProperty)MemberwiseClone();
    }
}

internal class GoPositionProperty : GoTweenProperty
{
    internal Vector3 end;
    internal bool relative;
    private Vector3 from;
    private Vector3 to;

    internal override void Prepare(Transform target)
    {
        from = target.localPosition;
        to = relative ? from + end : end;
    }

    internal override void Apply(Transform target, float fraction)
    {
        target.localPosition = from + (to - from) * fraction;
    }
}

internal class GoRotationProperty : GoTweenProperty
{
    internal Quaternion end;
    private Quaternion from;

    internal override void Prepare(Transform target)
    {
        from = target.localRotation;
    }

    internal override void Apply(Transform target, float fraction)
    {
        target.localRotation = Quaternion.Slerp(from, end, fraction);
    }
}

internal class GoPathProperty : GoTweenProperty
{
    internal GoSpline spline;
    internal bool relative;
    private List<Vector3> points;

    internal override void Prepare(Transform target)
    {
        points = spline.Points(target.localPosition, relative);
    }

    internal override void Apply(Transform target, float fraction)
    {
        // Moves along straight legs through every point, control points included, whereas GoKit's
        // GoSpline curves between its nodes, so a path tweened here turns sharp corners where
        // GoKit's would be smooth.
        target.localPosition = GoSpline.PointAt(points, fraction);
    }
}
