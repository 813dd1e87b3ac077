/*
 * Holds a minimum and a maximum, both kept as strings, which JsonFx reads from and writes to the
 * JSON keys "min" and "max".
 */
using Pathfinding.Serialization.JsonFx;

public class AgeRange
{
    private string min;
    private string max;

    [JsonName("min")]
    public string Min
    {
        get
        {
            return min;
        }
        set
        {
            min = value;
        }
    }

    [JsonName("max")]
    public string Max
    {
        get
        {
            return max;
        }
        set
        {
            max = value;
        }
    }
}
