// Stand-in for GoKit's GoSpline: a path through points, walked by arc length as straight legs.
using System.Collections.Generic;
using UnityEngine;

public class GoSpline
{
    private readonly List<Vector3> nodes;

    public GoSpline(List<Vector3> nodes)
    {
        this.nodes = new List<Vector3>(nodes);
    }

    public GoSpline(Vector3[] nodes)
    {
        this.nodes = new List<Vector3>(nodes);
    }

    /// <summary>
    /// The points the target passes, in order. Four nodes are laid out by the callers as start, end and
    /// two middle points (BossMovement/EnemyMovement put the last path cell second), so they are walked
    /// start, middle, middle, end. A path that does not begin where the target stands begins with a
    /// leg from there, so the target never jumps.
    /// </summary>
    internal List<Vector3> Points(Vector3 start, bool relative)
    {
        List<Vector3> points = new List<Vector3>(nodes);
        if (points.Count == 4)
        {
            points = new List<Vector3> { nodes[0], nodes[2], nodes[3], nodes[1] };
        }
        for (int i = 0; relative && i < points.Count; i++)
        {
            points[i] = start + points[i];
        }
        if (points.Count == 0 || (points[0] - start).sqrMagnitude > 1e-8f)
        {
            points.Insert(0, start);
        }
        return points;
    }

    /// <summary>The point a fraction (0..1) of the way along the legs, measured by length.</summary>
    internal static Vector3 PointAt(List<Vector3> points, float fraction)
    {
        float total = 0f;
        for (int i = 1; i < points.Count; i++)
        {
            total += Vector3.Distance(points[i - 1], points[i]);
        }
        float wanted = total * fraction;
        for (int i = 1; i < points.Count; i++)
        {
            float leg = Vector3.Distance(points[i - 1], points[i]);
            if (leg > 0f && wanted <= leg)
            {
                return Vector3.Lerp(points[i - 1], points[i], wanted / leg);
            }
            wanted -= leg;
        }
        return points[points.Count - 1];
    }
}
