/*
 * Fatbird enemy that marks its type in Awake and sizes its vitals in Initialize. Maximum hitpoints
 * come from the chosen tier's base, scaled by level and capped at 1.3 times that base.
 * Regeneration rates, delays and the maximum shield are copied from the same tier. Hitpoints never
 * regenerate and the shield regenerates at every tier. Current values end at the maximum, with the
 * previous values synced to match.
 */
using UnityEngine;

/* Fatbird
 * 
 * Handles how its vitals are scaled across its tier and level.
 */
public class Fatbird : Enemy 
{
    public Fatbird () {}

    protected override void Awake ()
    {
        base.Awake ();
        enemyType = Warfare.EnemyType.Fatbird;
    }

    public override void Initialize (Warfare.Tier tier, int level)
    {
        switch (tier)
        {
            case Warfare.Tier.Tier1:
                // With a base of 50, level 1 gives 30 and level 2 gives 40. Level 3 gives 45 + 7.5
                // = 52.5, and the cap of 65 is reached at level 8 (45 + 20). Level 0 or below also
                // takes the default path, so level 0 gives 45.
                switch (level)
                {
                    case 1:
                        maxHitpoint = tierOneVitals.maxHitpointBase * 0.6f;
                        break;
                    case 2:
                        maxHitpoint = tierOneVitals.maxHitpointBase * 0.8f;
                        break;
                    default:
                        maxHitpoint = Mathf.Min (tierOneVitals.maxHitpointBase * 0.9f + tierOneVitals.maxHitpointBase * 0.05f * level, 
                            tierOneVitals.maxHitpointBase * 1.3f);
                        break;
                }
                regeneratesHitpoint = false;
                hitpointRegenerationRate = tierOneVitals.hitpointRegenerationRateBase;
                hitpointRegenerationDelay = tierOneVitals.hitpointRegenerationDelayBase;

                maxShield = tierOneVitals.maxShieldBase;
                regeneratesShield = true;
                shieldRegenerationRate = tierOneVitals.shieldRegenerationRateBase;
                shieldRegenerationDelay = tierOneVitals.shieldRegenerationDelayBase;
                break;

            case Warfare.Tier.Tier2:
                // With a base of 50, level 1 gives 47.5 + 2.5 = 50, and the cap of 65 is reached
                // at level 7 (47.5 + 17.5).
                maxHitpoint = Mathf.Min (tierTwoVitals.maxHitpointBase * 0.95f + tierTwoVitals.maxHitpointBase * 0.05f * level,
                    tierTwoVitals.maxHitpointBase * 1.3f);
                regeneratesHitpoint = false;
                hitpointRegenerationRate = tierTwoVitals.hitpointRegenerationRateBase;
                hitpointRegenerationDelay = tierTwoVitals.hitpointRegenerationDelayBase;

                maxShield = tierTwoVitals.maxShieldBase;
                regeneratesShield = true;
                shieldRegenerationRate = tierTwoVitals.shieldRegenerationRateBase;
                shieldRegenerationDelay = tierTwoVitals.shieldRegenerationDelayBase;
                break;

            case Warfare.Tier.Tier3:
                // As tier 2: base times 0.95 plus 0.05 per level, capped at 1.3 times base.
                maxHitpoint = Mathf.Min (tierThreeVitals.maxHitpointBase * 0.95f + tierThreeVitals.maxHitpointBase * 0.05f * level,
                    tierThreeVitals.maxHitpointBase * 1.3f);
                regeneratesHitpoint = false;
                hitpointRegenerationRate = tierThreeVitals.hitpointRegenerationRateBase;
                hitpointRegenerationDelay = tierThreeVitals.hitpointRegenerationDelayBase;

                // Shield is not level-scaled at any tier; it is the tier's base value.
                maxShield = tierThreeVitals.maxShieldBase;
                regeneratesShield = true;
                shieldRegenerationRate = tierThreeVitals.shieldRegenerationRateBase;
                shieldRegenerationDelay = tierThreeVitals.shieldRegenerationDelayBase;
                break;
        }

        // Stored for the EnemyTier and EnemyLevel properties.
        enemyTier = tier;
        enemyLevel = level;

        // A fresh enemy starts at full hitpoints and full shield.
        hitpoint = maxHitpoint;
        shield = maxShield;

        // Matching previous to current means the first SignalVitalsMessages call sees no change
        // and sends no UI update.
        previousHitpoint = hitpoint;
        previousShield = shield;
    }
}
