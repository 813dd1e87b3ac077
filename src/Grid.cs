/*
 * Serializable 3D grid of bool flags held as one flat list plus its size on each axis; the given
 * list is stored, not copied.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Grid {

    public List<bool> data;
    public int xSize;
    public int ySize;
    public int zSize;

    public Grid(List<bool> data, int xSize, int ySize, int zSize)
    {
        this.data = data;
        this.xSize = xSize;
        this.ySize = ySize;
        this.zSize = zSize;
    }
}
