using UnityEngine;

/// <summary>
/// Conversions between rotations and Euler angles, in degrees, callable statically or as
/// extension methods.
/// </summary>
public static class QuaternionTransformations
{
    /// <summary>
    /// The Euler angles of the rotation, each in 0..360 as Quaternion.eulerAngles gives them: the
    /// callers clamp with tests such as "above 180 is the negative side" and "360 - spread / 2".
    /// </summary>
    public static Vector3 ToEuler(this Quaternion rotation)
    {
        return rotation.eulerAngles;
    }

    /// <summary>
    /// The rotation for the Euler angles (z, then x, then y). Any angle is accepted, so 350 and
    /// -10 give the same rotation.
    /// </summary>
    public static Quaternion ToQuaternion(this Vector3 euler)
    {
        return Quaternion.Euler(euler);
    }
}
