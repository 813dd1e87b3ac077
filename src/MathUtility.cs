using UnityEngine;

/// <summary>
/// Number helpers. Random numbers come from UnityEngine.Random, so they follow its seed and runs
/// repeat.
/// </summary>
public static class MathUtility
{
    /// <summary>
    /// value as a fraction of max, clamped to 0..1 (e.g. hitpoint / maxHitpoint for the HUD bars).
    /// A max of 0 gives 0.
    /// </summary>
    public static float Percentage01(float value, float max)
    {
        if (max == 0f)
        {
            return 0f;
        }
        return Mathf.Clamp01(value / max);
    }

    /// <summary>
    /// A random integer from min up to, but not including, max (callers index arrays of length max
    /// with it).
    /// </summary>
    public static int NextRandom(int min, int max)
    {
        return Random.Range(min, max);
    }

    /// <summary>
    /// A random number from 0 to 1 inclusive, in steps of 1 / resolution (100 gives 0.00, 0.01 ... 1.00).
    /// </summary>
    public static float NextRandomZeroOne(int resolution)
    {
        return Random.Range(0, resolution + 1) / (float)resolution;
    }

    /// <summary>
    /// A random number from -1 to 1 inclusive, in steps of 1 / resolution.
    /// </summary>
    public static float NextRandomMinusPlusOne(int resolution)
    {
        return Random.Range(-resolution, resolution + 1) / (float)resolution;
    }

    public static float Clamp(float value, float min, float max)
    {
        return Mathf.Clamp(value, min, max);
    }
}
