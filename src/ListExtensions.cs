using System.Collections.Generic;
using System.Text;

/// <summary>
/// Hash input for lists held in saved data.
/// </summary>
public static class ListExtensions
{
    /// <summary>
    /// The boss names appended in list order with no separator, in the style of the other
    /// HashData methods. The list must not be null.
    /// </summary>
    public static string HashData(this List<Warfare.BossType> list)
    {
        StringBuilder builder = new StringBuilder();
        foreach (Warfare.BossType boss in list)
        {
            builder.Append(boss.ToString());
        }
        return builder.ToString();
    }
}
