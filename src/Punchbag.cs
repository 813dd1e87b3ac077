/*
 * Sets up a boss with hitpoints that scale with level, no shield capacity and regeneration
 * switched off for both.
 */
using UnityEngine;

public class Punchbag : Boss
{
	protected override void Awake () {
        base.Awake();

        bossType = Warfare.BossType.Punchbag;
	}

    public override void Initialize(int level)
    {
        attackModifier = attackModifierBase;

        // The curve is 0.8 + 0.2 × level, so level 1 equals the base and level 5 gives base × 1.8.
        maxHitpoint = vitals.maxHitpointBase * (0.8f + (level * 0.2f));
        regeneratesHitpoint = false;
        hitpointRegenerationRate = vitals.hitpointRegenerationRateBase;
        hitpointRegenerationDelay = vitals.hitpointRegenerationDelayBase;

        maxShield = 0f;
        regeneratesShield = false;
        // The rate scales with level, but while maxShield stays zero there is no shield for it to
        // refill.
        shieldRegenerationRate = vitals.shieldRegenerationRateBase * level;
        shieldRegenerationDelay = vitals.shieldRegenerationDelayBase;

        bossLevel = level;

        hitpoint = maxHitpoint;
        shield = maxShield;

        previousHitpoint = hitpoint;
        previousShield = shield;
    }
}
