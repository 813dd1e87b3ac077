/*
 * Carries ValidatePath's outcome: the cell the agility-trimmed path ends on, and whether trimming
 * happened.
 */
using UnityEngine;

public class ValidatedPath {

    private bool pathPartial;
    private VectorInt3 destination;

    public ValidatedPath(bool pathPartial, VectorInt3 destination) {
        this.pathPartial = pathPartial;
        this.destination = destination;
    }

    public bool PathPartial {
        get { return pathPartial; }
    }

    public VectorInt3 Destination {
        get { return destination; }
    }
}
