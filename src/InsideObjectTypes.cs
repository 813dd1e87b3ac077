/*
 * Nests the enums that classify placed parts; SectorPooler switches on ObstacleType and
 * CosmeticType to choose how a reused instance is reset before being handed out.
 */
using UnityEngine;

public class InsideObjectTypes
{
    public enum TriggerActivationType
    {
        TRIGGERONCREATION,
        TRIGGERONPLAYER
    }

    public enum ObstacleType
    {
        STATIC,
        EXTENDABLE,
        DESTROYABLE,
        ANIMATOR,
        ANIMATION
    }

    public enum CosmeticType
    {
        STATIC,
        PARTICLE_SYSTEM,
        PARTICLE_EMITTER,
        ANIMATOR,
        ANIMATION
    }

    public enum Themes
    {
        ALL,
        LAVA,
        ICE,
        TECH
    }
}
