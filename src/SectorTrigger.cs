using UnityEngine;
using System;

/// <summary>
/// A trigger placed in a road block; Engineer throws it through GamePlayEventManager.TriggerTrigger.
/// </summary>
[Serializable]
public class SectorTrigger
{
    /// <summary>
    /// IMEDIATE fires as the block is created; POSITIONAL fires once the moving anchor passes the
    /// trigger's position. Values are stored by position, so add new ones only at the end.
    /// </summary>
    public enum Activation
    {
        IMEDIATE,
        POSITIONAL
    }

    public Activation activation;
    public Vector3 localPosition;
    public GameConstants.TriggerType triggerType;
    public string[] parameters;

    public SectorTrigger()
    {
        // EnemyGenerator drops a trigger whose parameters are null, even an ENEMY_RETREAT that
        // needs none, so a trigger starts with an empty array.
        parameters = new string[0];
    }

    /// <summary>
    /// The copy shares the parameters array, which nothing writes after placement.
    /// </summary>
    public SectorTrigger Clone()
    {
        return MemberwiseClone() as SectorTrigger;
    }
}
