/*
 * Sets up a boss variant whose hitpoints scale with level and which has no shield. Awake tags the
 * boss type, and Initialize fills every vitals field from the shared base values.
 */
using UnityEngine;

public class BlackSpear : Boss
{
    protected override void Awake()
    {
        base.Awake();

        bossType = Warfare.BossType.BlackSpear;
    }

    public override void Initialize(int level)
    {
        attackModifier = attackModifierBase;

        // Level 1 gives exactly the base, and each further level adds 20% of it, so level 3 yields
        // base × 1.4.
        maxHitpoint = vitals.maxHitpointBase * (0.8f + (level * 0.2f));
        regeneratesHitpoint = false;
        hitpointRegenerationRate = vitals.hitpointRegenerationRateBase;
        hitpointRegenerationDelay = vitals.hitpointRegenerationDelayBase;

        maxShield = 0f;
        regeneratesShield = false;
        shieldRegenerationRate = vitals.shieldRegenerationRateBase;
        shieldRegenerationDelay = vitals.shieldRegenerationDelayBase;

        bossLevel = level;

        hitpoint = maxHitpoint;
        shield = maxShield;

        previousHitpoint = hitpoint;
        previousShield = shield;
    }
}
