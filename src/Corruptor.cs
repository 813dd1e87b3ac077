/*
 * Sets up a boss with regenerating shield whose hitpoints scale linearly with level and whose
 * shield scales geometrically.
 */
using UnityEngine;

public class Corruptor : Boss
{
	protected override void Awake () {
        base.Awake();

        bossType = Warfare.BossType.Corruptor;
	}

    public override void Initialize(int level)
    {
        attackModifier = attackModifierBase;

        maxHitpoint = vitals.maxHitpointBase * level;
        regeneratesHitpoint = false;
        hitpointRegenerationRate = vitals.hitpointRegenerationRateBase;
        hitpointRegenerationDelay = vitals.hitpointRegenerationDelayBase;

        // The shield compounds by 35% per level above the first, so level 1 is the base and level
        // 3 is base × 1.8225.
        maxShield = vitals.maxShieldBase * Mathf.Pow(1.35f, (float)(level - 1));
        regeneratesShield = true;
        // The rate adds 5 per level above the first, so level 3 gets base + 10.
        shieldRegenerationRate = vitals.shieldRegenerationRateBase + ((level - 1) * 5);
        shieldRegenerationDelay = vitals.shieldRegenerationDelayBase;

        bossLevel = level;

        hitpoint = maxHitpoint;
        shield = maxShield;

        previousHitpoint = hitpoint;
        previousShield = shield;
    }
}
