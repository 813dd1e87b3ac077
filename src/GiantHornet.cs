/*
 * Sets up a boss with hitpoints that scale with level and a shield capacity of zero.
 */
using UnityEngine;

public class GiantHornet : Boss
{
	protected override void Awake () {
        base.Awake();

        bossType = Warfare.BossType.GiantHornet;
	}

    public override void Initialize(int level)
    {
        attackModifier = attackModifierBase;

        // Level 1 gives the base hitpoints and each extra level adds 20% of base, so level 2 is
        // base × 1.2.
        maxHitpoint = vitals.maxHitpointBase * (0.8f + (level * 0.2f));
        regeneratesHitpoint = false;
        hitpointRegenerationRate = vitals.hitpointRegenerationRateBase;
        hitpointRegenerationDelay = vitals.hitpointRegenerationDelayBase;

        // With maxShield at zero, Boss skips every shield message and the targeting message
        // reports no shield.
        maxShield = 0f;
        regeneratesShield = true;
        shieldRegenerationRate = vitals.shieldRegenerationRateBase * level;
        shieldRegenerationDelay = vitals.shieldRegenerationDelayBase;

        bossLevel = level;

        hitpoint = maxHitpoint;
        shield = maxShield;

        previousHitpoint = hitpoint;
        previousShield = shield;
    }
}
