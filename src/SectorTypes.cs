using System;

/// <summary>
/// Loop markers and loop conditions that Architect reads from the road blocks of a sector.
/// Values are stored by position when serialized, so add new ones only at the end.
/// </summary>
[Serializable]
public class SectorTypes
{
    /// <summary>
    /// None makes no loop; REPEAT runs the loop the number of passes in the block's parameter;
    /// UNTIL runs it until the block's stock condition is raised.
    /// </summary>
    public enum ConditionalOrderType
    {
        None,
        REPEAT,
        UNTIL
    }

    /// <summary>
    /// START and END mark the first and last block of a named loop; most blocks are None.
    /// </summary>
    public enum LoopContentType
    {
        None,
        START,
        END
    }
}
