/*
 * Sets up a boss whose hitpoints and shield both grow linearly with level, with shield
 * regeneration turned on.
 */
using UnityEngine;

public class Bulwark : Boss
{
	protected override void Awake () {
        base.Awake();

        bossType = Warfare.BossType.Bulwark;
	}

    public override void Initialize(int level)
    {
        attackModifier = attackModifierBase;

        // Adds a flat 350 per level above the first: level 1 gives the base, and level 4 adds
        // 1050.
        maxHitpoint = vitals.maxHitpointBase + ((level - 1) * 350);
        regeneratesHitpoint = false;
        hitpointRegenerationRate = vitals.hitpointRegenerationRateBase;
        hitpointRegenerationDelay = vitals.hitpointRegenerationDelayBase;

        maxShield = vitals.maxShieldBase + ((level - 1) * 350);
        regeneratesShield = true;
        // The rate is multiplied by level, so level 3 regenerates at three times the base rate.
        shieldRegenerationRate = vitals.shieldRegenerationRateBase * level;
        shieldRegenerationDelay = vitals.shieldRegenerationDelayBase;

        bossLevel = level;

        hitpoint = maxHitpoint;
        shield = maxShield;

        previousHitpoint = hitpoint;
        previousShield = shield;
    }
}
