using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathNode {

    private VectorInt3 position;
    private int pathCost;
    private int cost;
    private Movement.CellState state;

    public PathNode(VectorInt3 position, int pathCost, int cost, Movement.CellState state) {
        this.position = position;
        this.pathCost = pathCost;
        this.cost = cost;
        this.state = state;
    }

    public VectorInt3 Position {
        get { return position; }
        set { position = value; }
    }

    public int PathCost {
        get { return pathCost; }
        set { pathCost = value; }
    }

    public int Cost {
        get { return cost; }
        set { cost = value; }
    }

    public Movement.CellState State {
        get { return state; }
        set { state = value; }
    }

    // hash uniqueness only by position, otherwise nodes are always different
    // overriding is always preferred
    public override int GetHashCode() {
        return position.GetHashCode();
    }
    public override bool Equals(object o) {
        if (GetType() != o.GetType()) { return false; }

        PathNode other = (PathNode)o;
        return Position == other.Position;
    }
}

public class PathNodeComparer : Comparer<PathNode> {

    /// <summary>
    /// Same position compares as 0, otherwise never 0. Ties in cost are ordered by x, then y, then
    /// z, so sorted sets keep equal-cost nodes at different cells apart.
    /// </summary>
    public override int Compare(PathNode a, PathNode b) {
        if (a.Position == b.Position) {
            return 0;
        }

        if (a.Cost != b.Cost) {
            return a.Cost.CompareTo(b.Cost);
        }
        if (a.Position.x != b.Position.x) {
            return a.Position.x.CompareTo(b.Position.x);
        }
        if (a.Position.y != b.Position.y) {
            return a.Position.y.CompareTo(b.Position.y);
        }
        return a.Position.z.CompareTo(b.Position.z);
    }
}

public class PathNodeEqualityComparer : EqualityComparer<PathNode> {
    public override bool Equals(PathNode p1, PathNode p2) {
        return p1.Position == p2.Position;
    }

    public override int GetHashCode(PathNode p) {
        return p.Position.GetHashCode();
    }
}
