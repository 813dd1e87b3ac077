using System;

/// <summary>
/// Small helpers shared across the game: unique ids and enum parsing.
/// </summary>
public static class LanverenUtility
{
    /// <summary>
    /// A new unique id. Used for every CountdownTimer id, WarfareEntity and sound loop ids, and
    /// InsideObjectBase's serialized id, so it must stay unique across sessions; a Guid string is
    /// the plainest such value.
    /// </summary>
    public static string GenerateId()
    {
        return Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Parses the name of a member of the enum T, as written in the definition files and product
    /// ids. The name is case-sensitive; an unknown name throws.
    /// </summary>
    public static T ParseEnum<T>(string value)
    {
        return (T)Enum.Parse(typeof(T), value);
    }
}
