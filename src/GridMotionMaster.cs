/*
 * Offers a lazily built singleton with waypoint methods over an xSize by zSize grid range.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridMotionMaster {

    private static volatile GridMotionMaster instance;
    private List<VectorInt2> path;

    public static GridMotionMaster Instance {
        get {
            if (instance == null) {
                lock (syncLock) {
                    instance = new GridMotionMaster();
                }
            }
            return instance;
        }
    }

    public GridMotionMaster() {
        Initialize();
    }

    // used to lock
    private static object syncLock = new object();

    /// <summary>
    /// Dropping the reference makes the next Instance read construct a new object, which runs
    /// Initialize again.
    /// </summary>
    public static void Release() {
        lock (syncLock) {
            instance = null;
        }
    }

    private void Initialize() {
    }

    public void UpdateWayPoints() {
    }

    public void CalculateWayPoints(bool[,] grid, int xSize, int zSize) {
        for (int i = 0; i < xSize; i++) {
            for (int k = 0; k < zSize; k++) {
            }
        }
    }
}
