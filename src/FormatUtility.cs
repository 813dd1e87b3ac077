/// <summary>
/// String helpers used when building texts and hash input.
/// </summary>
public static class FormatUtility
{
    public static bool IsNullOrEmptyString(string value)
    {
        return string.IsNullOrEmpty(value);
    }

    /// <summary>
    /// The value, or "" when it is null, so optional fields append nothing.
    /// </summary>
    public static string ReturnEmptyStringIfNull(string value)
    {
        return value == null ? string.Empty : value;
    }
}
