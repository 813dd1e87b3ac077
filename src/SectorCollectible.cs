using UnityEngine;
using System;

/// <summary>
/// A collectible spot in a road block. A POWERUP spot picks its power-up from the four chances
/// when it is placed; their sum should not pass 1, and what is left over places nothing.
/// </summary>
[Serializable]
public class SectorCollectible
{
    public TreasureMaster.CollectPrefabType prefabType;
    public Vector3 localPosition;
    // Nothing shows a default; identity is the plainest rotation that works.
    public Quaternion localRotation = Quaternion.identity;

    public float magnetPossibility;
    public float repairPossibility;
    public float twoFoldPossibility;
    public float weaponPotencyPossibility;
}
