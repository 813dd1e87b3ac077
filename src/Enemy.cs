/*
 * Common base for enemies, built on WarfareEntity. It keeps three Vitals sets, one per tier, for
 * derived classes to read in Initialize. It listens for the enemy-targeted event, and only while
 * it is the targeted enemy does it push shield and hitpoint changes to UIManager. On death, Die
 * records the cause, weapon and attacker set and raises the dying event. NextDyingStage then moves
 * the stage forward, repeating those stored details in the dying event at stage 1 and the killed
 * event at stage 2.
 */
using UnityEngine;
using System.Collections.Generic;

/* Enemy
 * 
 * Sets a common foundation for derived enemies.
 */
public abstract class Enemy : WarfareEntity
{
    /// <summary>
    /// Per-tier base vitals, assigned in the inspector. Only the set that matches the tier given to
    /// Initialize is read.
    /// </summary>
    public Vitals tierOneVitals;
    public Vitals tierTwoVitals;
    public Vitals tierThreeVitals;

    /// <summary>
    /// Filled by derived classes: the type in their Awake, tier and level in Initialize. They are
    /// read only through the properties at the end.
    /// </summary>
    protected Warfare.EnemyType enemyType;
    protected Warfare.Tier enemyTier;
    protected int enemyLevel;

    /// <summary>
    /// True only while the latest enemy-targeted event named this enemy. It is cleared on disable,
    /// so a re-enabled object starts untargeted.
    /// </summary>
    private bool targeted = false;

    /// <summary>
    /// Derived classes set the maximum vitals from the chosen tier's Vitals, then fill current
    /// values to the maximum.
    /// </summary>
    public abstract void Initialize (Warfare.Tier tier, int level);

    protected Enemy () {}

    protected override void Awake () 
    {
        base.Awake ();
        // Runs after base.Awake; derived Awake methods call this first and then set enemyType.
        type = Warfare.EntityType.Enemy;
    }

    protected override void OnEnable ()
    {
        base.OnEnable ();
        // Paired with the unsubscribe in OnDisable, so a disabled enemy receives no targeting
        // events.
        WarfareEventManager.OnEnemyTargeted += OnEnemyTargeted;
    }

    protected override void OnDisable ()
    {
        WarfareEventManager.OnEnemyTargeted -= OnEnemyTargeted;
        targeted = false;
        base.OnDisable ();
    }

    public override void NextDyingStage (int stage)
    {
        // The stage only moves forward. A repeated or lower stage is ignored, so each stage's
        // event fires at most once. A jump straight from 0 to 2 raises only the killed event.
        if (dyingStage < stage)
        {
            dyingStage = stage;

            if (stage == 1 && uTransform != null)
            {
                // Repeats the death details that Die stored, together with the new stage.
                WarfareEventManager.TriggerEnemyDying (this, uTransform.position, uTransform.rotation,
                    stage, causeOfDeath, killingAttacker, killingWeapon, killingAttackers);
            }
            else if (stage == 2)
            {
                WarfareEventManager.TriggerEnemyKilled (this, causeOfDeath, killingAttacker, killingWeapon, killingAttackers);
            }
        }
    }

    /// <summary>
    /// Marks the entity dying with zero hitpoints. For continuous damage it picks the attacker
    /// dictionary of the killing weapon, so a laser kill passes laserAttackers. Impact or crash
    /// deaths, and any other weapon, pass null.
    /// </summary>
    protected override void Die (Warfare.CauseOfDeath cod, float damage, Warfare.WeaponType weapon = Warfare.WeaponType.Gatling_Normal, WarfareEntity attacker = null)
    {
        state = Warfare.State.Dying;
        hitpoint = 0.0f;

        Dictionary<WarfareEntity, float> attackers = null;

        if (cod == Warfare.CauseOfDeath.Continuous_Damage)
        {
            switch (weapon)
            {
                case Warfare.WeaponType.Gatling_Normal:
                    attackers = gatlingAttackers;
                    break;
                case Warfare.WeaponType.Ion_Cannon:
                    attackers = ionAttackers;
                    break;
                case Warfare.WeaponType.Laser:
                    attackers = laserAttackers;
                    break;
            }
        }

        // Stored in fields so that later NextDyingStage calls can send the same details.
        causeOfDeath = cod;
        killingAttacker = attacker;
        killingWeapon = weapon;
        killingAttackers = attackers;

        if (uTransform != null)
        {
            // Passes the current dyingStage without advancing it.
            WarfareEventManager.TriggerEnemyDying (this, uTransform.position, uTransform.rotation, dyingStage, cod, attacker, weapon, attackers);
        }
    }

    protected override void SignalVitalsMessages ()
    {
        if (targeted)
        {
            // Shield messages are skipped for shieldless enemies. Approximately comparisons absorb
            // float noise, so shield is reported depleted, full or partial only after it really
            // changes.
            if (maxShield > 0.0f && !Mathf.Approximately (previousShield, shield))
            {
                if (Mathf.Approximately (shield, 0.0f))
                {
                    UIManager.TriggerShieldDepleted (this);
                }
                else if (Mathf.Approximately (shield, maxShield))
                {
                    UIManager.TriggerShieldFull (this);
                }
                else
                {
                    UIManager.TriggerShieldPartial (this, MathUtility.Percentage01 (shield, maxShield));
                }
            }
            if (!Mathf.Approximately (previousHitpoint, hitpoint))
            {
                if (Mathf.Approximately (hitpoint, 0.0f))
                {
                    UIManager.TriggerHitpointDepleted (this);
                }
                else if (Mathf.Approximately (hitpoint, maxHitpoint))
                {
                    UIManager.TriggerHitpointFull (this);
                }
                else
                {
                    UIManager.TriggerHitpointPartial (this, MathUtility.Percentage01 (hitpoint, maxHitpoint));
                }
            }
        }
    }

    /// <summary>
    /// Every enabled enemy receives this broadcast. Only the named one becomes targeted and sends
    /// its current state, and all the others clear their flag, so at most one of them is targeted.
    /// </summary>
    private void OnEnemyTargeted (Enemy enemy)
    {
        if (enemy == this)
        {
            targeted = true;

            bool visibleShield = maxShield > 0.0f;
            // A shieldless enemy sends 0 instead of asking Percentage01 for a share of a zero
            // maximum.
            UIManager.TriggerEnemyTargeted (this, MathUtility.Percentage01 (hitpoint, maxHitpoint), visibleShield,
                visibleShield ? MathUtility.Percentage01 (shield, maxShield) : 0.0f);
        }
        else
        {
            targeted = false;
        }
    }

    public Warfare.EnemyType EnemyType { get { return enemyType; } }
    public Warfare.Tier EnemyTier { get { return enemyTier; } }
    public int EnemyLevel { get { return enemyLevel; } }
}
