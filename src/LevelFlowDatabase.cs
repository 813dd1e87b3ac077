using System;

/// <summary>
/// Holds the level flow a run uses. A plain serialized class held by SectorPooler and
/// LevelCreationProfile; nothing asks it for a component.
/// </summary>
[Serializable]
public class LevelFlowDatabase
{
    public LevelFlow currentLevelFlow;

    public LevelFlowDatabase()
    {
        // Director writes to the flow without a null check, as Unity never leaves a serialized
        // field of this kind null.
        currentLevelFlow = new LevelFlow();
    }
}
