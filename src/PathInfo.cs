/*
 * Bundles what UpdatePosition returns to a mover: world-space points to follow, a wait count,
 * frame duration and whether the route stopped short.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathInfo {

    private List<Vector3> path;
    /// <summary>
    /// Clear cells straight ahead in z from the destination; target z 2 with an obstacle at z 5
    /// gives 2.
    /// </summary>
    private int maxWait;
    private float frameDuration;
    private bool pathPartial;

    public PathInfo(List<Vector3> path, int maxWait, float frameDuration, bool pathPartial) {
        this.path = path;
        this.maxWait = maxWait;
        this.frameDuration = frameDuration;
        this.pathPartial = pathPartial;
    }

    public List<Vector3> Path {
        get { return path; }
    }

    public int MaxWait {
        get { return maxWait; }
    }

    public float FrameDuration {
        get { return frameDuration; }
    }

    public bool PathPartial {
        get { return pathPartial; }
    }
}
