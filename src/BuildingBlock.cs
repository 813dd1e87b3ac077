using UnityEngine;
using System;

/// <summary>
/// One terrain part placed inside a terrain block, relative to the block's TerrainRoot.
/// </summary>
[Serializable]
public class BuildingBlock
{
    public TerrainPart terrainPart;
    public Vector3 relativePosition;
    // Nothing shows a default; identity is the plainest rotation that works.
    public Quaternion relativeOrientation = Quaternion.identity;
}
