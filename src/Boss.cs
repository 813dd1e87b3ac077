/*
 * Shared base for bosses. It listens for the targeting event while enabled and raises entering and
 * dying stage events only when the stage number moves forward. On death it records the cause, the
 * weapon and the killers so that later stage events can resend them. Each vitals check runs only
 * while this boss is the targeted one. That check turns hitpoint changes into Healthy, Wounded or
 * NearDeath events by threshold and sends shield and hitpoint messages to the UI. Subclasses tag
 * their boss type in Awake and must fill all vitals in Initialize.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Boss : WarfareEntity
{
    public Vitals vitals;
    public float attackModifierBase = 1f;
    /// <summary>
    /// These are fractions of max hitpoints, compared against Percentage01 of hitpoint over
    /// maxHitpoint. The Wounded band exists only while woundedStateThreshold is above
    /// nearDeathStateThreshold.
    /// </summary>
    public float woundedStateThreshold = 0.6f;
    public float nearDeathStateThreshold = 0.2f;


    protected Warfare.BossType bossType;
    protected int bossLevel;
    protected float attackModifier;
    protected int enteringStage;
    protected Warfare.HealthState healthState;

    /// <summary>
    /// Set only by OnBossTargeted. It gates every vitals message and health state event, so only
    /// the currently targeted boss drives them.
    /// </summary>
    private bool targeted;


	protected Boss()
	{
        
	}

    protected override void Awake()
    {
        base.Awake();

        type = Warfare.EntityType.Boss;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Reset on each enable, so a re-enabled boss starts Healthy and can raise entering stages
        // from 1 again.
        healthState = Warfare.HealthState.Healthy;
        enteringStage = 0;

        // Removed again in OnDisable, so handlers do not pile up across enable cycles.
        WarfareEventManager.OnBossTargeted += OnBossTargeted;
    }

    protected override void OnDisable()
    {
        // Cleared so a boss that is enabled again sends nothing until it is targeted anew.
        targeted = false;

        WarfareEventManager.OnBossTargeted -= OnBossTargeted;

        base.OnDisable();
    }

    public override void NextDyingStage(int stage)
    {
        // Stages only move forward, and a repeated or lower stage is ignored. Stage 1 raises the
        // dying event and stage 2 the killed event. Any other stage is only recorded.
        if (dyingStage < stage)
        {
            dyingStage = stage;
            if (stage == 1)
            {
                WarfareEventManager.TriggerBossDying(this, uTransform.position, uTransform.rotation,
                    stage, causeOfDeath, killingAttacker, killingWeapon, killingAttackers);
            }
            else if (stage == 2)
            {
                WarfareEventManager.TriggerBossKilled(this, causeOfDeath, killingAttacker, killingWeapon, killingAttackers);
            }
        }
    }

    public void NextEnteringStage(int stage)
    {
        // Forward-only like NextDyingStage. Stages 1 and 2 raise the entering event, stage 3
        // raises the entered event, and larger numbers are stored silently.
        if (enteringStage < stage)
        {
            enteringStage = stage;
            if (stage < 3)
            {
                WarfareEventManager.TriggerBossEntering(this, stage);
            }
            else if (stage == 3)
            {
                WarfareEventManager.TriggerBossEntered(this);
            }
        }
    }

    protected override void Die(Warfare.CauseOfDeath cod, float damage, Warfare.WeaponType weapon = default(Warfare.WeaponType), WarfareEntity attacker = null)
    {
        // Marks the boss as dying and announces the current dyingStage without advancing it.
        state = Warfare.State.Dying;

        //May have overkilled
        hitpoint = 0;

        Dictionary<WarfareEntity, float> attackers = null;

        // For continuous damage from the gatling, ion cannon or laser, the whole attacker table of
        // that weapon is passed on. Any other cause or weapon leaves it null.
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

        // Stored so that a later NextDyingStage call sends the same death details with its dying
        // or killed event.
        causeOfDeath = cod;
        killingAttacker = attacker;
        killingWeapon = weapon;
        killingAttackers = attackers;

        WarfareEventManager.TriggerBossDying(this, uTransform.position, uTransform.rotation,
            dyingStage, cod, attacker, weapon, attackers);
    }

    protected override void SignalVitalsMessages()
    {
        if (!targeted) return;

        // A shieldless boss sends no shield messages. Approximate comparison keeps tiny float
        // drift from counting as a change.
        if (maxShield > 0 && !Mathf.Approximately(previousShield, shield))
        {
            if (Mathf.Approximately(shield, 0f))
            {
                UIManager.TriggerShieldDepleted(this);
            }
            else if (Mathf.Approximately(shield, maxShield))
            {
                UIManager.TriggerShieldFull(this);
            }
            else
            {
                UIManager.TriggerShieldPartial(this, MathUtility.Percentage01(shield, maxShield));
            }
        }

        if (!Mathf.Approximately(previousHitpoint, hitpoint))
        {
            // Example with the defaults 0.6 and 0.2: at 45% hitpoints the first test fails and the
            // second passes. If the boss is not already Wounded, it becomes Wounded and one event
            // fires. Each branch checks the current state, so events fire only on a change.
            if (MathUtility.Percentage01(hitpoint, maxHitpoint) > woundedStateThreshold
                && healthState != Warfare.HealthState.Healthy)
            {
                healthState = Warfare.HealthState.Healthy;
                WarfareEventManager.TriggerBossHealthStateChanged(this, healthState);
            }
            else if (MathUtility.Percentage01(hitpoint, maxHitpoint) > nearDeathStateThreshold 
                && MathUtility.Percentage01(hitpoint, maxHitpoint) <= woundedStateThreshold && healthState != Warfare.HealthState.Wounded)
            {
                healthState = Warfare.HealthState.Wounded;
                WarfareEventManager.TriggerBossHealthStateChanged(this, healthState);
            }
            else if (MathUtility.Percentage01(hitpoint, maxHitpoint) <= nearDeathStateThreshold && healthState != Warfare.HealthState.NearDeath)
            {
                healthState = Warfare.HealthState.NearDeath;
                WarfareEventManager.TriggerBossHealthStateChanged(this, healthState);
            }
            
            // Empty and full hitpoints each get their own UI message, and anything in between
            // sends the fraction.
            if (Mathf.Approximately(hitpoint, 0f))
            {
                UIManager.TriggerHitpointDepleted(this);
            }
            else if (Mathf.Approximately(hitpoint, maxHitpoint))
            {
                UIManager.TriggerHitpointFull(this);
            }
            else
            {
                UIManager.TriggerHitpointPartial(this, MathUtility.Percentage01(hitpoint, maxHitpoint));
            }
        }

    }

    private void OnBossTargeted(Boss boss)
    {
        if (boss == this)
        {
            targeted = true;
            // This local flag hides the shield field, hence this.shield below. A shieldless boss
            // reports a shield fraction of 0.
            bool shield = (this.maxShield > 0f);
            UIManager.TriggerEnemyTargeted(this, MathUtility.Percentage01(hitpoint, maxHitpoint), shield, shield ? MathUtility.Percentage01(this.shield, maxShield) : 0f);
        }
        else
        {
            // Targeting any other boss clears this flag, so at most one subscribed boss holds it.
            targeted = false;
        }
    }

    /// <summary>
    /// Implementations set all vitals, hitpoint and shield, then copy them into the previous
    /// values, so the first vitals check sees no change.
    /// </summary>
    public abstract void Initialize(int level);

    #region Properties

    public Warfare.BossType BossType
    {
        get { return bossType; }
    }

    public int BossLevel
    {
        get { return bossLevel; }
    }

    public float AttackModifier
    {
        get { return attackModifier; }
    }

    public bool Immune
    {
        get { return immune; }
        set { immune = value; }
    }

    #endregion
}
