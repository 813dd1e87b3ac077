/// <summary>
/// An integer grid cell (x, y). Only GridMotionMaster's path list names it.
/// </summary>
public struct VectorInt2
{
    public int x;
    public int y;
}
