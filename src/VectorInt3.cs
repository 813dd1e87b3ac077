/// <summary>
/// An integer grid cell (x, y, z) for the path finder and the grid movement. Compared and hashed by
/// value, so it can key hash sets and dictionaries.
/// </summary>
public struct VectorInt3
{
    public int x;
    public int y;
    public int z;

    public VectorInt3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static VectorInt3 operator +(VectorInt3 a, VectorInt3 b)
    {
        return new VectorInt3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static VectorInt3 operator -(VectorInt3 a, VectorInt3 b)
    {
        return new VectorInt3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static bool operator ==(VectorInt3 a, VectorInt3 b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(VectorInt3 a, VectorInt3 b)
    {
        return !(a == b);
    }

    /// <summary>
    /// The number of single-axis steps between two cells.
    /// </summary>
    public static int Manhattan(VectorInt3 a, VectorInt3 b)
    {
        return System.Math.Abs(a.x - b.x) + System.Math.Abs(a.y - b.y) + System.Math.Abs(a.z - b.z);
    }

    public override bool Equals(object obj)
    {
        return obj is VectorInt3 && this == (VectorInt3)obj;
    }

    public override int GetHashCode()
    {
        return (x * 397 ^ y) * 397 ^ z;
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ", " + z + ")";
    }
}
