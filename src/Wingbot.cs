/*
 * Wingbot enemy that marks its type in Awake and sizes its vitals in Initialize. Maximum hitpoints
 * come from the chosen tier's base, scaled by level and capped at 1.3 times that base.
 * Regeneration settings and the maximum shield are copied from that tier. Hitpoints never
 * regenerate, and the shield regenerates only at tiers 2 and 3. Current values are then filled to
 * the maximum, with the previous values synced.
 */
using UnityEngine;

/* Wingbot
 * 
 * Handles how its vitals are scaled across its tier and level.
 */
public class Wingbot : Enemy 
{
    public Wingbot () {}

    protected override void Awake ()
    {
        base.Awake ();
        enemyType = Warfare.EnemyType.Wingbot;
    }

    public override void Initialize (Warfare.Tier tier, int level)
    {
        switch (tier)
        {
            case Warfare.Tier.Tier1:
                // With a base of 100, level 1 gives 60 and level 2 gives 80. Level 4 gives 90 + 20
                // = 110, and the cap of 130 is reached at level 8 (90 + 40). Levels 0 and below
                // use the default formula.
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
                // At tier 1 the shield does not regenerate, so any shield lost stays lost.
                regeneratesShield = false;
                shieldRegenerationRate = tierOneVitals.shieldRegenerationRateBase;
                shieldRegenerationDelay = tierOneVitals.shieldRegenerationDelayBase;
                break;

            case Warfare.Tier.Tier2:
                // With a base of 100, level 3 gives 95 + 15 = 110, and the cap of 130 is reached
                // at level 7 (95 + 35).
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

                maxShield = tierThreeVitals.maxShieldBase;
                regeneratesShield = true;
                shieldRegenerationRate = tierThreeVitals.shieldRegenerationRateBase;
                shieldRegenerationDelay = tierThreeVitals.shieldRegenerationDelayBase;
                break;
        }

        // Read back through the EnemyTier and EnemyLevel properties.
        enemyTier = tier;
        enemyLevel = level;

        // Start at full hitpoints and shield.
        hitpoint = maxHitpoint;
        shield = maxShield;

        // Synced so the first vitals check detects no change.
        previousHitpoint = hitpoint;
        previousShield = shield;
    }
}
