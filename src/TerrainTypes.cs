/*
 * Groups two enums, BlockPosition and Themes. Themes.ALL has value zero, so it is the default.
 */
using UnityEngine;
using System;

[Serializable]
public class TerrainTypes
{
    public enum BlockPosition
    {
        LEFT,
        MID,
        MISC,
        RIGHT,
    }

    public enum Themes
    {
        ALL,
        LAVA,
        ICE,
        TECH,
    }
}
