/*
 * Holds movement enums and fixed offset tables for positioning on a grid, plus helpers that test
 * and clamp cells against a jagged CellState grid indexed [x][y][z]. PositionInGrid checks bounds
 * against either the grid's own size or caller-given active y and z extents. RepositionInGrid
 * clamps an out-of-range cell to the nearest valid one under those extents.
 */
using UnityEngine;

public class Movement
{
    public enum Intent
    {
        StayClose,
        StayAway,

        FollowY0Z2,
        FollowY0Z3,

        FollowY0Z4,
        FollowY1Z3,
        FollowY1Z4,
        
        LaserTargeting,
        
        StaticX0Y0Z1,
        StaticX0Y0Z3,
        StaticX0Y0Z4,
        StaticX0Y1Z2,
        
        StaticX0Y1Z3,
        StaticX0Y1Z4,
        StaticX0Y2Z4,
        StaticX1Y0Z1,
        
        StaticX1Y0Z3,
        StaticX1Y0Z4,
        StaticX1Y1Z2,
        StaticX1Y1Z3,
        
        StaticX1Y1Z4,
        StaticX_1Y0Z1,
        StaticX_1Y0Z3,
        StaticX_1Y0Z4,
        
        StaticX_1Y1Z2,
        StaticX_1Y1Z3,
        StaticX_1Y1Z4
    }

    /// <summary>
    /// The explicit values 1 to 5 let an agility also be used as a number.
    /// </summary>
    public enum Agility
    {
        VerySlow = 1, 
        Slow = 2, 
        Medium = 3, 
        Fast = 4,
        VeryFast = 5,
    }

    public enum DestinationType
    {
        Absolute,
        Relative,
    }

    public enum CellState
    {
        Free,
        PartiallyEnemy,
        Enemy,
        Obstacle,
        Unsafe
    }

    /// <summary>
    /// Starts with the zero offset, followed by 17 neighbours whose z is 0 or -1, never +1. They
    /// run from the five face offsets to edges, then corners.
    /// </summary>
    public static VectorInt3[] stayIntentMatrix = new VectorInt3[]
    {
        new VectorInt3(0, 0, 0),

        new VectorInt3(-1, 0, 0),
        new VectorInt3(1, 0, 0),
        new VectorInt3(0, -1, 0),
        new VectorInt3(0, 1, 0),
        new VectorInt3(0, 0, -1),
        new VectorInt3(-1, -1, 0),
        new VectorInt3(-1, 1, 0),
        new VectorInt3(1, -1, 0),
        new VectorInt3(1, 1, 0),
        new VectorInt3(-1, 0, -1),
        new VectorInt3(1, 0, -1),
        new VectorInt3(0, -1, -1),
        new VectorInt3(0, 1, -1),
        new VectorInt3(-1, -1, -1),
        new VectorInt3(-1, 1, -1),
        new VectorInt3(1, -1, -1),
        new VectorInt3(1, 1, -1)
    };

    /// <summary>
    /// Seven offsets: the cell itself, one and two steps either way along x, and one step either
    /// way along z. The y value never changes.
    /// </summary>
    public static VectorInt3[] PounderTargetingIntentMatrix = new VectorInt3[]
    {
        new VectorInt3(0, 0, 0),
        new VectorInt3(-1, 0, 0),
        new VectorInt3(1, 0, 0),
        new VectorInt3(-2, 0, 0),
        new VectorInt3(2, 0, 0),
        new VectorInt3(0, 0, -1),
        new VectorInt3(0, 0, 1)
    };

    /// <summary>
    /// Offsets in the y = 0 plane: the cell, steps along x, and one step back along z.
    /// </summary>
    public static VectorInt3[] LaserTargetingIntentMatrix = new VectorInt3[]
    {
        new VectorInt3(0, 0, 0),
        new VectorInt3(-1, 0, 0),
        new VectorInt3(1, 0, 0),
        new VectorInt3(1, 0, 0),
        new VectorInt3(0, 0, -1)
    };

    /// <summary>
    /// All 26 offsets of a 3x3x3 block except its centre: 6 face, 12 edge and 8 corner offsets.
    /// </summary>
    public static VectorInt3[] neighborMatrix = new VectorInt3[]
    {
        new VectorInt3(-1, 0, 0),
        new VectorInt3(1, 0, 0),
        new VectorInt3(0, -1, 0),
        new VectorInt3(0, 1, 0),
        new VectorInt3(0, 0, -1),
        new VectorInt3(0, 0, 1),
        new VectorInt3(-1, -1, 0),
        new VectorInt3(-1, 1, 0),
        new VectorInt3(1, -1, 0),
        new VectorInt3(1, 1, 0),
        new VectorInt3(-1, 0, -1),
        new VectorInt3(-1, 0, 1),
        new VectorInt3(1, 0, -1),
        new VectorInt3(1, 0, 1),
        new VectorInt3(0, -1, -1),
        new VectorInt3(0, -1, 1),
        new VectorInt3(0, 1, -1),
        new VectorInt3(0, 1, 1),
        new VectorInt3(-1, -1, -1),
        new VectorInt3(-1, -1, 1),
        new VectorInt3(-1, 1, -1),
        new VectorInt3(-1, 1, 1),
        new VectorInt3(1, -1, -1),
        new VectorInt3(1, -1, 1),
        new VectorInt3(1, 1, -1),
        new VectorInt3(1, 1, 1),
    };

    /// <summary>
    /// The six unit axis directions as float vectors, with the negative direction of each axis
    /// first.
    /// </summary>
    public static Vector3[] evasionMatrix = new Vector3[]
    {
        new Vector3(-1, 0, 0),
        new Vector3(1, 0, 0),
        new Vector3(0, -1, 0),
        new Vector3(0, 1, 0),
        new Vector3(0, 0, -1),
        new Vector3(0, 0, 1),
    };

    public static bool PositionInGrid(VectorInt3 c, CellState[][][] grid)
    {
        // Sizes come from grid, grid[0] and grid[0][0], so every sub-array is taken to match the
        // first. Because the checks short-circuit, x is tested before grid[0] is indexed. Example:
        // a 4x3x2 grid accepts (3,2,1) but rejects (4,0,0).
        return  0 <= c.x && c.x < grid.GetLength(0) &&
                0 <= c.y && c.y < grid[0].GetLength(0) &&
                0 <= c.z && c.z < grid[0][0].GetLength(0);
    }

    /// <summary>
    /// The same test, but y and z are limited by the caller's active counts instead of the array
    /// sizes. Those counts are not checked against the grid.
    /// </summary>
    public static bool PositionInGrid(VectorInt3 c, CellState[][][] grid, int yActive, int zActive) 
    {
        return  0 <= c.x && c.x < grid.GetLength(0) &&
                0 <= c.y && c.y < yActive &&
                0 <= c.z && c.z < zActive;
    }

    /// <summary>
    /// Each axis is clamped into 0..limit-1. For example, with 4 x-cells, yActive 3 and zActive 2,
    /// the cell (-2,5,1) becomes (0,2,1).
    /// </summary>
    public static VectorInt3 RepositionInGrid(VectorInt3 c, CellState[][][] grid, int yActive, int zActive)
    {
        int x = Mathf.Clamp(c.x, 0, grid.GetLength(0) - 1);
        int y = Mathf.Clamp(c.y, 0, yActive - 1);
        int z = Mathf.Clamp(c.z, 0, zActive - 1);
        return new VectorInt3(x, y, z);
    }
}
