/*
 * Mutable pair of a UI position and an occupied flag; BoostHUD keeps a list of these as slots for
 * its boost icons.
 */
using UnityEngine;

public class GUIItemPosition {
    private Vector3 position;
    private bool occupied;
	
    public GUIItemPosition(Vector3 position, bool occupied) {
        this.position = position;
        this.occupied = occupied;
    }

    public Vector3 Position { get { return position; } set { position = value; } }
    public bool Occupied { get { return occupied; } set { occupied = value; } }
}
