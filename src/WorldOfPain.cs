/*
 * Sets up a boss whose hitpoints and shield are both plain multiples of level, with shield
 * regeneration turned on.
 */
using UnityEngine;

public class WorldOfPain : Boss
{
	protected override void Awake () {
        base.Awake();

        bossType = Warfare.BossType.WorldOfPain;
	}

    public override void Initialize(int level)
    {
        attackModifier = attackModifierBase;

        // Both are plain multiples of level, so level 3 has three times the base hitpoints and
        // three times the base shield.
        maxHitpoint = vitals.maxHitpointBase * level;
        regeneratesHitpoint = false;
        hitpointRegenerationRate = vitals.hitpointRegenerationRateBase;
        hitpointRegenerationDelay = vitals.hitpointRegenerationDelayBase;

        maxShield = vitals.maxShieldBase * level;
        regeneratesShield = true;
        // Adds 10 per level, the first level included, so level 1 already gets base + 10.
        shieldRegenerationRate = vitals.shieldRegenerationRateBase + (level * 10);
        shieldRegenerationDelay = vitals.shieldRegenerationDelayBase;

        bossLevel = level;

        hitpoint = maxHitpoint;
        shield = maxShield;

        previousHitpoint = hitpoint;
        previousShield = shield;
    }
}
