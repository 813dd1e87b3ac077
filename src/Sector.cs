/*
 * Only holds the SectorType enum listing the kinds of sector.
 */
using UnityEngine;
using System;

[Serializable]
public class Sector
{
    public enum SectorType
    {
        TREASURE_HUNT,
        FIGHT,
        OBSTACLE_RUN,
        GAUNTLET,
        BOSS,
        TUTORIAL
    }
}
