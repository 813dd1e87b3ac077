/*
 * Picks an enemy's active weapons from a fixed set of inspector slots, configures them from
 * per-tier stat sets, and switches them on and off as commands arrive. Initialize builds
 * weaponList for one layout, hides every slot, copies level-scaled tier stats into the chosen
 * weapons and only then shows them. Use starts, stops or alternates those weapons, and
 * DeInitialize tears them down, either when called or when the player-revive event reports false.
 * Paired gatlings or lasers can take turns through a 0.1 second poll that reschedules itself until
 * a later Use call sets the shared weaponReset flag. The three tier stat sets round-trip to a text
 * file as three JSON lines through the WeaponStats, GatlingStats and LaserStats classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Use and Pause do nothing to weapons until Initialize has filled weaponList, and they do nothing
/// again after DeInitialize sets it back to null.
/// </summary>
public class EnemyWeaponController : MonoBehaviour
{
    #region WEAPON_OBJECTS
    
    /// <summary>
    /// Each layout in Initialize draws on its own slots: the single slots for one weapon, the
    /// double slots for a matched pair, the gl slots for Gatling_Laser and the g2l slots for
    /// Gatling_Laser2. A slot left empty in the inspector is skipped when Initialize hides slots.
    /// </summary>
    public EnemyGatling singleGatling;

    public EnemyPounder singlePounder;

    public EnemyLaser singleLaser;

    /// <summary>
    /// The alternation loop reads doubleGatling1 and doubleGatling2 directly, not through
    /// weaponList, so these two slots drive gatling alternation whichever layout is active.
    /// </summary>
    public EnemyGatling doubleGatling1;

    public EnemyGatling doubleGatling2;

    /// <summary>
    /// As with the gatling pair, the laser alternation loop reads these two slots directly.
    /// </summary>
    public EnemyLaser doubleLaser1;

    public EnemyLaser doubleLaser2;

    public EnemyGatling glGatling;

    public EnemyLaser glLaser;

    /// <summary>
    /// The g2l slots form the three-weapon Gatling_Laser2 layout, the largest list Initialize
    /// builds.
    /// </summary>
    public EnemyGatling g2lGatling;

    public EnemyLaser g2lLaser1;

    public EnemyLaser g2lLaser2;

    #endregion

    #region WEAPON_STATS

    /// <summary>
    /// One stat set per tier. SetWeaponParameters picks one by Warfare.Tier, and DeSerialize
    /// replaces them from file. Weapons already configured keep their old values until Initialize
    /// runs again.
    /// </summary>
    public WeaponStats weaponBaseStatsTier1;

    public WeaponStats weaponBaseStatsTier2;

    public WeaponStats weaponBaseStatsTier3;
    
    #endregion

    #region INTERNAL_VARIABLES

    /// <summary>
    /// Holds the weapons for the current layout in the order Initialize added them. Use relies on
    /// that order, because its alternation checks fire only at the last index.
    /// </summary>
    private List< EnemyWeaponBase > weaponList;

    /// <summary>
    /// Set true by the first alternating gatling Use and never cleared in this class, so every
    /// later alternation loop also runs the gatling block.
    /// </summary>
    private bool gatlingAlternate = false;

    /// <summary>
    /// Track which weapon of the pair currently holds the turn. Both false means neither has taken
    /// a turn yet, so whichever weapon first reports RELOADING hands over to its partner.
    /// </summary>
    private bool gatling1Enabled, gatling2Enabled;

    /// <summary>
    /// Like gatlingAlternate, this is only ever set to true, so later loops started for the
    /// gatlings also run the laser block.
    /// </summary>
    private bool laserAlternate = false;

    private bool laser1Enabled, laser2Enabled;

    /// <summary>
    /// Acts as the stop signal for the alternation poll. Use sets it true on entry, and only the
    /// alternating branches set it false again before starting a new poll.
    /// </summary>
    private bool weaponReset = false;

    /// <summary>
    /// Guards DeInitialize so a second call, such as one from the revive event after a manual
    /// teardown, finds isOnline false and does nothing.
    /// </summary>
    private bool isOnline;

    #endregion


    /// <summary>
    /// Commands accepted by Use. Each value is applied to every weapon in weaponList.
    /// </summary>
    public enum WeaponTypes
    {
        CEASE_FIRE,

        /// <summary>
        /// Leaves every weapon as it is. Because Use still sets weaponReset, this command also
        /// halts any running alternation poll.
        /// </summary>
        CONTINUE,

        GATLING,

        LASER,

        POUNDER,

        /// <summary>
        /// In Use this takes the same per-weapon steps as CEASE_FIRE.
        /// </summary>
        ALL
    }

    /// <summary>
    /// Must run before Use or Pause. Calling it again builds a fresh list and re-hides every slot,
    /// so only the weapons of the newest layout end up active.
    /// </summary>
    public void Initialize(Warfare.WeaponLayout weapons, Warfare.Tier weaponTier, int level)
    {
        isOnline = true;
        // A new list each call means weapons from a previous layout are dropped from weaponList,
        // though their objects are only hidden by the steps below, not destroyed.
        weaponList = new List< EnemyWeaponBase >();

        // Clearing the turn flags lets an alternation started after this call begin with neither
        // weapon holding the turn.
        gatling1Enabled = false;
        gatling2Enabled = false;

        laser1Enabled = false;
        laser2Enabled = false;

        // A layout without a case here leaves weaponList empty. The later loops then do nothing,
        // and every slot stays hidden.
        switch (weapons)
        {
            case Warfare.WeaponLayout.Gatling:
                weaponList.Add(singleGatling);
                break;
            case Warfare.WeaponLayout.Laser:
                weaponList.Add(singleLaser);
                break;
            case Warfare.WeaponLayout.Pounder:
                weaponList.Add(singlePounder);
                break;
            case Warfare.WeaponLayout.Gatling2:
                weaponList.Add(doubleGatling1);
                weaponList.Add(doubleGatling2);
                break;
            case Warfare.WeaponLayout.Laser2:
                weaponList.Add(doubleLaser1);
                weaponList.Add(doubleLaser2);
                break;
            case Warfare.WeaponLayout.Gatling_Laser:
                weaponList.Add(glGatling);
                weaponList.Add(glLaser);
                break;
            case Warfare.WeaponLayout.Gatling_Laser2:
                weaponList.Add(g2lGatling);
                weaponList.Add(g2lLaser1);
                weaponList.Add(g2lLaser2);
                break;
        }

        // Hides all twelve slots, including those just added to the list, so slots from an earlier
        // layout do not stay visible. The listed ones are switched back on at the end.
        if (singleGatling != null)
        {
            singleGatling.gameObject.SetActive(false);
        }

        if (singlePounder != null)
        {
            singlePounder.gameObject.SetActive(false);
        }

        if (singleLaser != null)
        {
            singleLaser.gameObject.SetActive(false);
        }

        if (doubleGatling1 != null)
        {
            doubleGatling1.gameObject.SetActive(false);
        }

        if (doubleGatling2 != null)
        {
            doubleGatling2.gameObject.SetActive(false);
        }

        if (doubleLaser1 != null)
        {
            doubleLaser1.gameObject.SetActive(false);
        }

        if (doubleLaser2 != null)
        {
            doubleLaser2.gameObject.SetActive(false);
        }

        if (glGatling != null)
        {
            glGatling.gameObject.SetActive(false);
        }

        if (glLaser != null)
        {
            glLaser.gameObject.SetActive(false);
        }

        if (g2lGatling != null)
        {
            g2lGatling.gameObject.SetActive(false);
        }

        if (g2lLaser1 != null)
        {
            g2lLaser1.gameObject.SetActive(false);
        }

        if (g2lLaser2 != null)
        {
            g2lLaser2.gameObject.SetActive(false);
        }

        // Stats are written while the chosen objects are still inactive, and the objects are
        // switched on only afterwards.
        SetWeaponParameters(weaponTier, level);

        for (int i = 0; i < weaponList.Count; ++i)
        {
            weaponList[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// For each listed weapon, calls Die and then Destroy on its GameObject. Unity carries out
    /// Destroy at the end of the frame, so the objects remain reachable during the current frame.
    /// </summary>
    public void DeInitialize()
    {
        if (isOnline)
        {
            for (int i = 0; i < weaponList.Count; ++i)
            {
                EnemyWeaponBase differentWeapon = weaponList[i];

                differentWeapon.Die();

                Destroy(differentWeapon.gameObject);
            }

            // Nulling the list makes Pause and Use skip their loops until Initialize runs again.
            weaponList = null;

            isOnline = false;
        }
    }

    /// <summary>
    /// Forwards the pause state to every listed weapon. A null list, before Initialize or after
    /// DeInitialize, makes this do nothing.
    /// </summary>
    public void Pause(bool state)
    {
        if (weaponList != null)
        {
            for (int i = 0; i < weaponList.Count; ++i)
            {
                EnemyWeaponBase differentWeapon = weaponList[i];

                // Unity's overloaded null test also treats destroyed objects as null, so entries
                // destroyed by DeInitialize are skipped here.
                if (differentWeapon != null)
                {
                    differentWeapon.Pause(state);
                }
            }
        }
    }

    /// <summary>
    /// This subscription is paired with the one removed in OnDisable, so a disabled or destroyed
    /// controller no longer receives revive events.
    /// </summary>
    void OnEnable()
    {
        GameManager.OnPlayerRevived += OnPlayerRevived;
    }

    /// <summary>
    /// Only a false argument triggers teardown. A true argument leaves the weapons untouched.
    /// </summary>
    void OnPlayerRevived(bool b)
    {
        if (!b)
        {
            DeInitialize();
        }
    }

    void OnDisable()
    {
        GameManager.OnPlayerRevived -= OnPlayerRevived;
    }

    /// <summary>
    /// Copies one tier's base stats onto each listed weapon. Only the block that matches the
    /// weapon's concrete type runs. Damage is the base value multiplied by a WeaponFormulas
    /// multiplier that takes the level and the tier number 1, 2 or 3. A tier outside these three
    /// cases sets nothing. The chosen tier's stats object and its gatling, laser or pounder
    /// sub-object must be non-null for any weapon of that kind.
    /// </summary>
    private void SetWeaponParameters(Warfare.Tier wTier, int level)
    {
        for (int i = 0; i < weaponList.Count; ++i)
        {
            EnemyWeaponBase differentWeapon = weaponList[i];

            // Each cast yields null unless the weapon has that type, so at most one of the three
            // blocks below acts on a given weapon.
            EnemyGatling tempG = differentWeapon as EnemyGatling;

            EnemyLaser tempL = differentWeapon as EnemyLaser;

            EnemyPounder tempP = differentWeapon as EnemyPounder;

            switch (wTier)
            {
                case Warfare.Tier.Tier1:
                    if (tempG != null)
                    {
                        // raycastUpdateRate and gatlingDamageRate both take gatlingFireRate, so
                        // the two stay equal on every gatling.
                        tempG.raycastUpdateRate = weaponBaseStatsTier1.gatlingBaseStats.gatlingFireRate;

                        tempG.gatlingDamageRate = weaponBaseStatsTier1.gatlingBaseStats.gatlingFireRate;

                        tempG.range = weaponBaseStatsTier1.gatlingBaseStats.range;

                        tempG.burstSize = weaponBaseStatsTier1.gatlingBaseStats.burstSize;

                        tempG.clipSize = weaponBaseStatsTier1.gatlingBaseStats.clipSize;

                        // Worked example: with damagePerShot 10 and a multiplier result of 1.5 for
                        // this level and tier 1, gatlingDamage becomes 15. Every other gatling
                        // field is copied unscaled.
                        tempG.gatlingDamage = weaponBaseStatsTier1.gatlingBaseStats.damagePerShot * WeaponFormulas.GatlingDamageLevelMultiplier(level, 1);

                        tempG.gatlingReloadTime = weaponBaseStatsTier1.gatlingBaseStats.reloadTime;

                        tempG.timeBetweenBursts = weaponBaseStatsTier1.gatlingBaseStats.timeBetweenBursts;

                        tempG.maxVerticalAccuracyLossOnBurst = weaponBaseStatsTier1.gatlingBaseStats.maxVerticalAccuracyLossOnBurst;

                        tempG.maxHorizontalAccuracyLossOnBurst = weaponBaseStatsTier1.gatlingBaseStats.maxHorizontalAccuracyLossOnBurst;

                        tempG.accuracyLossWithEachShot = weaponBaseStatsTier1.gatlingBaseStats.accuracyLossWithEachShot;

                        tempG.horizontalSpreadAngle = weaponBaseStatsTier1.gatlingBaseStats.maxHorizontalReachAngle;

                        tempG.verticalSpreadAngle = weaponBaseStatsTier1.gatlingBaseStats.maxVerticalReachAngle;

                        tempG.targettingDelay = weaponBaseStatsTier1.gatlingBaseStats.targettingDelay;
                    }

                    if (tempL != null)
                    {
                        tempL.laserDamageRate = weaponBaseStatsTier1.laserBaseStats.laserDamageRate;

                        // The laser's raycastUpdateRate takes laserDamageRate, the same value as
                        // the line above.
                        tempL.raycastUpdateRate = weaponBaseStatsTier1.laserBaseStats.laserDamageRate;

                        tempL.range = weaponBaseStatsTier1.laserBaseStats.range;

                        tempL.laserDamage = weaponBaseStatsTier1.laserBaseStats.laserDamagePerTick * WeaponFormulas.LaserDamageLevelMultiplier(level, 1);

                        tempL.laserBatteriesLastFor = weaponBaseStatsTier1.laserBaseStats.laserBatteriesLastFor;

                        tempL.laserBatteriesRechargesIn = weaponBaseStatsTier1.laserBaseStats.laserBatteriesRechargesIn;

                        tempL.horizontalSpreadAngle = weaponBaseStatsTier1.laserBaseStats.maxHorizontalReachAngle;

                        tempL.verticalSpreadAngle = weaponBaseStatsTier1.laserBaseStats.maxVerticalReachAngle;

                        tempL.targettingDelay = weaponBaseStatsTier1.laserBaseStats.targettingDelay;
                    }

                    if (tempP != null)
                    {
                        tempP.range = weaponBaseStatsTier1.pounderBaseStats.range;

                        // Only bulletDamage is scaled by level. Salvo size, timings and angles
                        // come straight from the tier stats.
                        tempP.bulletDamage = weaponBaseStatsTier1.pounderBaseStats.bulletDamage * WeaponFormulas.PounderDamageLevelMultiplier(level, 1);

                        tempP.bulletCountAtOneSalvo = weaponBaseStatsTier1.pounderBaseStats.bulletCountAtOneSalvo;

                        tempP.chargeTime = weaponBaseStatsTier1.pounderBaseStats.chargeDurationBeforeShot;

                        tempP.waitTimeInterBulletLaunch = weaponBaseStatsTier1.pounderBaseStats.delayBetweenBullets;

                        tempP.reloadDuration = weaponBaseStatsTier1.pounderBaseStats.reloadDuration;

                        tempP.horizontalSpreadAngle = weaponBaseStatsTier1.pounderBaseStats.maxHorizontalReachAngle;

                        tempP.verticalSpreadAngle = weaponBaseStatsTier1.pounderBaseStats.maxVerticalReachAngle;

                        tempP.targettingDelay = weaponBaseStatsTier1.pounderBaseStats.targettingDelay;
                    }
                    break;
                // The Tier2 and Tier3 blocks repeat Tier1 with only the stats object and the tier
                // number passed to the multipliers changed. A new stat field must be added to all
                // three blocks.
                case Warfare.Tier.Tier2:
                    if (tempG != null)
                    {
                        tempG.raycastUpdateRate = weaponBaseStatsTier2.gatlingBaseStats.gatlingFireRate;

                        tempG.gatlingDamageRate = weaponBaseStatsTier2.gatlingBaseStats.gatlingFireRate;

                        tempG.range = weaponBaseStatsTier2.gatlingBaseStats.range;

                        tempG.burstSize = weaponBaseStatsTier2.gatlingBaseStats.burstSize;

                        tempG.clipSize = weaponBaseStatsTier2.gatlingBaseStats.clipSize;

                        tempG.gatlingDamage = weaponBaseStatsTier2.gatlingBaseStats.damagePerShot * WeaponFormulas.GatlingDamageLevelMultiplier(level, 2);

                        tempG.gatlingReloadTime = weaponBaseStatsTier2.gatlingBaseStats.reloadTime;

                        tempG.timeBetweenBursts = weaponBaseStatsTier2.gatlingBaseStats.timeBetweenBursts;

                        tempG.maxVerticalAccuracyLossOnBurst = weaponBaseStatsTier2.gatlingBaseStats.maxVerticalAccuracyLossOnBurst;

                        tempG.maxHorizontalAccuracyLossOnBurst = weaponBaseStatsTier2.gatlingBaseStats.maxHorizontalAccuracyLossOnBurst;

                        tempG.accuracyLossWithEachShot = weaponBaseStatsTier2.gatlingBaseStats.accuracyLossWithEachShot;

                        tempG.horizontalSpreadAngle = weaponBaseStatsTier2.gatlingBaseStats.maxHorizontalReachAngle;

                        tempG.verticalSpreadAngle = weaponBaseStatsTier2.gatlingBaseStats.maxVerticalReachAngle;

                        tempG.targettingDelay = weaponBaseStatsTier2.gatlingBaseStats.targettingDelay;

                    }

                    if (tempL != null)
                    {
                        tempL.laserDamageRate = weaponBaseStatsTier2.laserBaseStats.laserDamageRate;

                        tempL.range = weaponBaseStatsTier2.laserBaseStats.range;

                        // The order of these assignments differs from Tier1 but writes the same
                        // fields, so the result is the same.
                        tempL.raycastUpdateRate = weaponBaseStatsTier2.laserBaseStats.laserDamageRate;

                        tempL.laserDamage = weaponBaseStatsTier2.laserBaseStats.laserDamagePerTick * WeaponFormulas.LaserDamageLevelMultiplier(level, 2);

                        tempL.laserBatteriesLastFor = weaponBaseStatsTier2.laserBaseStats.laserBatteriesLastFor;

                        tempL.laserBatteriesRechargesIn = weaponBaseStatsTier2.laserBaseStats.laserBatteriesRechargesIn;

                        tempL.horizontalSpreadAngle = weaponBaseStatsTier2.laserBaseStats.maxHorizontalReachAngle;

                        tempL.verticalSpreadAngle = weaponBaseStatsTier2.laserBaseStats.maxVerticalReachAngle;

                        tempL.targettingDelay = weaponBaseStatsTier2.laserBaseStats.targettingDelay;
                    }

                    if (tempP != null)
                    {
                        tempP.range = weaponBaseStatsTier2.pounderBaseStats.range;

                        tempP.bulletDamage = weaponBaseStatsTier2.pounderBaseStats.bulletDamage * WeaponFormulas.PounderDamageLevelMultiplier(level, 2);

                        tempP.bulletCountAtOneSalvo = weaponBaseStatsTier2.pounderBaseStats.bulletCountAtOneSalvo;

                        tempP.chargeTime = weaponBaseStatsTier2.pounderBaseStats.chargeDurationBeforeShot;

                        tempP.waitTimeInterBulletLaunch = weaponBaseStatsTier2.pounderBaseStats.delayBetweenBullets;

                        tempP.reloadDuration = weaponBaseStatsTier2.pounderBaseStats.reloadDuration;

                        tempP.horizontalSpreadAngle = weaponBaseStatsTier2.pounderBaseStats.maxHorizontalReachAngle;

                        tempP.verticalSpreadAngle = weaponBaseStatsTier2.pounderBaseStats.maxVerticalReachAngle;

                        tempP.targettingDelay = weaponBaseStatsTier2.pounderBaseStats.targettingDelay;
                    }
                    break;
                case Warfare.Tier.Tier3:
                    if (tempG != null)
                    {
                        tempG.raycastUpdateRate = weaponBaseStatsTier3.gatlingBaseStats.gatlingFireRate;

                        tempG.gatlingDamageRate = weaponBaseStatsTier3.gatlingBaseStats.gatlingFireRate;

                        tempG.range = weaponBaseStatsTier3.gatlingBaseStats.range;

                        tempG.burstSize = weaponBaseStatsTier3.gatlingBaseStats.burstSize;

                        tempG.clipSize = weaponBaseStatsTier3.gatlingBaseStats.clipSize;

                        tempG.gatlingDamage = weaponBaseStatsTier3.gatlingBaseStats.damagePerShot * WeaponFormulas.GatlingDamageLevelMultiplier(level, 3);

                        tempG.gatlingReloadTime = weaponBaseStatsTier3.gatlingBaseStats.reloadTime;

                        tempG.timeBetweenBursts = weaponBaseStatsTier3.gatlingBaseStats.timeBetweenBursts;

                        tempG.maxVerticalAccuracyLossOnBurst = weaponBaseStatsTier3.gatlingBaseStats.maxVerticalAccuracyLossOnBurst;

                        tempG.maxHorizontalAccuracyLossOnBurst = weaponBaseStatsTier3.gatlingBaseStats.maxHorizontalAccuracyLossOnBurst;

                        tempG.accuracyLossWithEachShot = weaponBaseStatsTier3.gatlingBaseStats.accuracyLossWithEachShot;

                        tempG.horizontalSpreadAngle = weaponBaseStatsTier3.gatlingBaseStats.maxHorizontalReachAngle;

                        tempG.verticalSpreadAngle = weaponBaseStatsTier3.gatlingBaseStats.maxVerticalReachAngle;

                        tempG.targettingDelay = weaponBaseStatsTier3.gatlingBaseStats.targettingDelay;
                    }

                    if (tempL != null)
                    {
                        tempL.laserDamageRate = weaponBaseStatsTier3.laserBaseStats.laserDamageRate;

                        tempL.range = weaponBaseStatsTier3.laserBaseStats.range;

                        tempL.raycastUpdateRate = weaponBaseStatsTier3.laserBaseStats.laserDamageRate;

                        tempL.laserDamage = weaponBaseStatsTier3.laserBaseStats.laserDamagePerTick * WeaponFormulas.LaserDamageLevelMultiplier(level, 3);

                        tempL.laserBatteriesLastFor = weaponBaseStatsTier3.laserBaseStats.laserBatteriesLastFor;

                        tempL.laserBatteriesRechargesIn = weaponBaseStatsTier3.laserBaseStats.laserBatteriesRechargesIn;

                        tempL.horizontalSpreadAngle = weaponBaseStatsTier3.laserBaseStats.maxHorizontalReachAngle;

                        tempL.verticalSpreadAngle = weaponBaseStatsTier3.laserBaseStats.maxVerticalReachAngle;

                        tempL.targettingDelay = weaponBaseStatsTier3.laserBaseStats.targettingDelay;
                    }

                    if (tempP != null)
                    {
                        tempP.range = weaponBaseStatsTier3.pounderBaseStats.range;

                        tempP.bulletDamage = weaponBaseStatsTier3.pounderBaseStats.bulletDamage * WeaponFormulas.PounderDamageLevelMultiplier(level, 3);

                        tempP.bulletCountAtOneSalvo = weaponBaseStatsTier3.pounderBaseStats.bulletCountAtOneSalvo;

                        tempP.chargeTime = weaponBaseStatsTier3.pounderBaseStats.chargeDurationBeforeShot;

                        tempP.waitTimeInterBulletLaunch = weaponBaseStatsTier3.pounderBaseStats.delayBetweenBullets;

                        tempP.reloadDuration = weaponBaseStatsTier3.pounderBaseStats.reloadDuration;

                        tempP.horizontalSpreadAngle = weaponBaseStatsTier3.pounderBaseStats.maxHorizontalReachAngle;

                        tempP.verticalSpreadAngle = weaponBaseStatsTier3.pounderBaseStats.maxVerticalReachAngle;

                        tempP.targettingDelay = weaponBaseStatsTier3.pounderBaseStats.targettingDelay;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Polls the paired weapons every 0.1 seconds while weaponReset is false. Whichever weapon of a
    /// pair reports RELOADING is deactivated, its partner is initialized, and the flags record the
    /// new holder. Trace: gatling1 holds the turn (gatling1Enabled true). When it reports
    /// RELOADING, the second block deactivates it, starts gatling2 and flips the flags. On a later
    /// poll, the first block hands back once gatling2 reloads.
    /// </summary>
    void AlternateWeaponControl(string s)
    {
        if (!weaponReset)
        {
            if (gatlingAlternate)
            {
                // The gatling checks test gatling2's state before gatling1's. Both run on every
                // poll, so with both flags false either direction can fire.
                if (!gatling1Enabled)
                {
                    if (doubleGatling2.gatlingState == EnemyGatling.GatlingStates.RELOADING)
                    {
                        doubleGatling2.DeActivate();

                        doubleGatling1.Initialize();

                        gatling1Enabled = true;

                        gatling2Enabled = false;
                    }
                }

                if (!gatling2Enabled)
                {
                    if (doubleGatling1.gatlingState == EnemyGatling.GatlingStates.RELOADING)
                    {
                        doubleGatling1.DeActivate();

                        doubleGatling2.Initialize();

                        gatling2Enabled = true;

                        gatling1Enabled = false;
                    }
                }
            }

            // The laser checks test doubleLaser1 first and doubleLaser2 second, the reverse of the
            // gatling order.
            if (laserAlternate)
            {
                if (!laser2Enabled)
                {
                    if (doubleLaser1.laserState == EnemyLaser.LaserStates.RELOADING)
                    {
                        doubleLaser1.DeActivate();

                        doubleLaser2.Initialize();

                        laser2Enabled = true;

                        laser1Enabled = false;
                    }
                }

                if (!laser1Enabled)
                {
                    if (doubleLaser2.laserState == EnemyLaser.LaserStates.RELOADING)
                    {
                        doubleLaser2.DeActivate();

                        doubleLaser1.Initialize();

                        laser1Enabled = true;

                        laser2Enabled = false;
                    }
                }
            }
            // Re-registers itself for another poll in 0.1 seconds under CountdownScope.Level. The
            // chain continues only while weaponReset stays false.
            TimerUtility.Instance.RegisterTimer(0.1f, CountdownScope.Level, k =>
            {
                AlternateWeaponControl(k);
            }, null);
        }
        else
        {
            // Reached on the first poll after Use sets weaponReset. No timer is registered here,
            // so the chain ends, and clearing the flags lets the next alternation start fresh.
            gatling1Enabled = false;
            gatling2Enabled = false;

            laser1Enabled = false;
            laser2Enabled = false;
        }
    }

    /// <summary>
    /// Controls which weapon out of gatling, laser or pounder gets used in how.
    /// </summary>
    public void Use(WeaponTypes wt, bool alternateFiring)
    {
        // Set before anything else, so every call, including CONTINUE or a call with a null list,
        // stops any running alternation poll on its next tick.
        weaponReset = true;

        if (weaponList != null)
        {
            for (int i = 0; i < weaponList.Count; ++i)
            {
                EnemyWeaponBase differentWeapon = weaponList[i];

                EnemyGatling tempG = differentWeapon as EnemyGatling;

                EnemyLaser tempL = differentWeapon as EnemyLaser;

                EnemyPounder tempP = differentWeapon as EnemyPounder;

                switch (wt)
                {
                    case WeaponTypes.CONTINUE:
                        break;
                    // Every weapon is deactivated whatever its type, so no branch below needs to
                    // know the layout.
                    case WeaponTypes.CEASE_FIRE:

                        if (tempG != null)
                        {
                            tempG.DeActivate();
                        }

                        if (tempL != null)
                        {
                            tempL.DeActivate();
                        }

                        if (tempP != null)
                        {
                            tempP.DeActivate();
                        }

                        break;
                    // Gatlings start and every other weapon is stopped. With alternateFiring, the
                    // pair is then reduced to doubleGatling1 firing alone until the poll hands the
                    // turn over.
                    case WeaponTypes.GATLING:

                        if (tempG != null)
                        {
                            tempG.Initialize();
                        }

                        if (tempL != null)
                        {
                            tempL.DeActivate();
                        }

                        if (tempP != null)
                        {
                            tempP.DeActivate();
                        }

                        // This check sits inside the per-weapon loop but acts only on the last
                        // weapon in the list, so alternation starts once per call, after every
                        // gatling in the list has been started.
                        if (alternateFiring && i == weaponList.Count - 1 && doubleGatling1 != null && doubleGatling2 != null)
                        {
                            doubleGatling2.DeActivate();

                            doubleGatling1.Initialize();

                            // Both flags are cleared rather than marking gatling1 as holder, so
                            // the first RELOADING report from either gun triggers a swap.
                            gatling1Enabled = false;

                            gatling2Enabled = false;

                            gatlingAlternate = true;

                            // Must be cleared before the call below. Otherwise
                            // AlternateWeaponControl would take its stop branch at once.
                            weaponReset = false;

                            AlternateWeaponControl(string.Empty);
                        }

                        break;
                    // Lasers start and every other weapon is stopped.
                    case WeaponTypes.LASER:

                        if (tempG != null)
                        {
                            tempG.DeActivate();
                        }

                        if (tempL != null)
                        {
                            tempL.Initialize();
                        }

                        if (tempP != null)
                        {
                            tempP.DeActivate();
                        }

                        // Unlike the gatling branch, doubleLaser1 is not started here. It relies
                        // on the Initialize call above, which ran for it as it passed through the
                        // list. As with the gatling, alternation starts once, at the last weapon.
                        if (alternateFiring && i == weaponList.Count - 1 && doubleLaser1 != null && doubleLaser2 != null)
                        {
                            doubleLaser2.DeActivate();

                            laser1Enabled = false;

                            laser2Enabled = false;

                            laserAlternate = true;

                            weaponReset = false;

                            AlternateWeaponControl(string.Empty);
                        }

                        break;
                    // Pounders have no alternation path. Any running alternation stops because
                    // weaponReset stays true.
                    case WeaponTypes.POUNDER:

                        if (tempG != null)
                        {
                            tempG.DeActivate();
                        }

                        if (tempL != null)
                        {
                            tempL.DeActivate();
                        }

                        if (tempP != null)
                        {
                            tempP.Initialize();
                        }

                        break;
                    case WeaponTypes.ALL:

                        if (tempG != null)
                        {
                            tempG.DeActivate();
                        }

                        if (tempL != null)
                        {
                            tempL.DeActivate();
                        }

                        if (tempP != null)
                        {
                            tempP.DeActivate();
                        }

                        break;
                }
            }
        }
    }

    #region JSON handlers

    /// <summary>
    /// Writes the three tier stat sets as JSON, in tier order 1, 2, 3, one per WriteLine call.
    /// DeSerialize reads them back by line position.
    /// </summary>
    public void Serialize(string exportPath)
    {
        string tW1 = Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(weaponBaseStatsTier1);

        string tW2 = Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(weaponBaseStatsTier2);

        string tW3 = Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(weaponBaseStatsTier3);

        // A null path writes nothing and only logs a warning. The JSON strings above are still
        // built.
        if (exportPath != null)
        {
            // StreamWriter with a path creates the file or overwrites it, so any earlier contents
            // are lost.
            using (StreamWriter writer = new StreamWriter(exportPath))
            {
                writer.WriteLine(tW1);

                writer.WriteLine(tW2);

                writer.WriteLine(tW3);
            }

			DebugWrapper.Log("Operation completed successifully.");
        }
        else
        {
			DebugWrapper.LogWarning("Operation canceled.");
        }
    }

    public void DeSerialize(string path)
    {
        var srcText = new List<string>();

        if (path != null)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    srcText.Add(line);
                }
            }
        }

        // At least three lines are needed. With two or fewer, no tier is changed.
        if (srcText.Count > 2)
        {
            object w1 = Pathfinding.Serialization.JsonFx.JsonReader.Deserialize(srcText[0], typeof(WeaponStats));

            object w2 = Pathfinding.Serialization.JsonFx.JsonReader.Deserialize(srcText[1], typeof(WeaponStats));

            object w3 = Pathfinding.Serialization.JsonFx.JsonReader.Deserialize(srcText[2], typeof(WeaponStats));

            // A null parse result keeps that tier's previous stats and logs a warning. The other
            // tiers are still applied, so a partly bad file can update only some tiers.
            if (w1 != null)
            {
                weaponBaseStatsTier1 = w1 as WeaponStats;
				DebugWrapper.Log("Weapon Stats1 updated.");
            }
            else
            {
				DebugWrapper.LogWarning("Cannot read stats1!");
            }

            if (w2 != null)
            {
                weaponBaseStatsTier2 = w2 as WeaponStats;
				DebugWrapper.Log("Weapon Stats2 updated.");
            }
            else
            {
				DebugWrapper.LogWarning("Cannot read stats2!");
            }

            if (w3 != null)
            {
                weaponBaseStatsTier3 = w3 as WeaponStats;
				DebugWrapper.Log("Weapon Stats3 updated.");
            }
            else
            {
				DebugWrapper.LogWarning("Cannot read stats3!");
            }
        }
        else
        {
			DebugWrapper.LogWarning("Read error. Wrong or Corrupt file?");
        }
    }


    #endregion
}

#region WEAPON_STATS_CLASS

/// <summary>
/// The JsonName attributes fix the JSON keys, so renaming a C# field keeps files written earlier
/// readable.
/// </summary>
[Serializable]
public class WeaponStats
{
    [Pathfinding.Serialization.JsonFx.JsonName("gatlingBaseStats")]
    public GatlingStats gatlingBaseStats;

    [Pathfinding.Serialization.JsonFx.JsonName("laserBaseStats")]
    public LaserStats laserBaseStats;

    [Pathfinding.Serialization.JsonFx.JsonName("pounderBaseStats")]
    public PounderStats pounderBaseStats;

    /// <summary>
    /// The empty constructor lets the JSON reader and Unity create an instance before filling its
    /// fields.
    /// </summary>
    public WeaponStats()
    {

    }

    public WeaponStats(GatlingStats gatlingBaseStats, LaserStats laserBaseStats, PounderStats pounderBaseStats)
    {
        this.gatlingBaseStats = gatlingBaseStats;

        this.laserBaseStats = laserBaseStats;

        this.pounderBaseStats = pounderBaseStats;
    }
}

/// <summary>
/// Field initializers run in the empty constructor. If the reader builds the object that way, a key
/// missing from the file keeps the default shown here.
/// </summary>
[Serializable]
public class GatlingStats
{
    [Pathfinding.Serialization.JsonFx.JsonName("gatlingFireRate")]
    public float gatlingFireRate;

    [Pathfinding.Serialization.JsonFx.JsonName("range")]
    public float range;

    /// <summary>
    /// Defaults of 30 for burstSize and clipSize and 3.0 for reloadTime. The other fields default
    /// to zero.
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("burstSize")]
    public int burstSize = 30;

    [Pathfinding.Serialization.JsonFx.JsonName("clipSize")]
    public int clipSize = 30;

    [Pathfinding.Serialization.JsonFx.JsonName("damagePerShot")]
    public float damagePerShot;

    [Pathfinding.Serialization.JsonFx.JsonName("reloadTime")]
    public float reloadTime = 3.0f;

    [Pathfinding.Serialization.JsonFx.JsonName("timeBetweenBursts")]
    public float timeBetweenBursts;

    [Pathfinding.Serialization.JsonFx.JsonName("maxVerticalAccuracyLossOnBurst")]
    public float maxVerticalAccuracyLossOnBurst;

    [Pathfinding.Serialization.JsonFx.JsonName("maxHorizontalAccuracyLossOnBurst")]
    public float maxHorizontalAccuracyLossOnBurst;

    [Pathfinding.Serialization.JsonFx.JsonName("accuracyLossWithEachShot")]
    public float accuracyLossWithEachShot;

    [Pathfinding.Serialization.JsonFx.JsonName("maxHorizontalReachAngle")]
    public float maxHorizontalReachAngle;

    [Pathfinding.Serialization.JsonFx.JsonName("maxVerticalReachAngle")]
    public float maxVerticalReachAngle;

    [Pathfinding.Serialization.JsonFx.JsonName("targettingDelay")]
    public float targettingDelay;

    public GatlingStats()
    {

    }

    /// <summary>
    /// Parameters follow the field declaration order, so positional callers must pass fire rate
    /// first and targetting delay last.
    /// </summary>
    public GatlingStats(float gatlingFireRate, float range, int burstSize, int clipSize, float damagePerShot, float reloadTime, float timeBetweenBursts, float maxVerticalAccuracyLossOnBurst, float maxHorizontalAccuracyLossOnBurst, float accuracyLossWithEachShot, float maxHorizontalReachAngle, float maxVerticalReachAngle, float targettingDelay)
    {
        this.gatlingFireRate = gatlingFireRate;
        this.range = range;
        this.burstSize = burstSize;
        this.clipSize = clipSize;
        this.damagePerShot = damagePerShot;
        this.reloadTime = reloadTime;
        this.timeBetweenBursts = timeBetweenBursts;
        this.maxVerticalAccuracyLossOnBurst = maxVerticalAccuracyLossOnBurst;
        this.maxHorizontalAccuracyLossOnBurst = maxHorizontalAccuracyLossOnBurst;
        this.accuracyLossWithEachShot = accuracyLossWithEachShot;
        this.maxHorizontalReachAngle = maxHorizontalReachAngle;
        this.maxVerticalReachAngle = maxVerticalReachAngle;
        this.targettingDelay = targettingDelay;
    }
}

/// <summary>
/// Serialized with the same JsonName convention as GatlingStats, so each key matches its field
/// name.
/// </summary>
[Serializable]
public class LaserStats
{
    [Pathfinding.Serialization.JsonFx.JsonName("laserDamageRate")]
    public float laserDamageRate;

    [Pathfinding.Serialization.JsonFx.JsonName("range")]
    public float range;

    [Pathfinding.Serialization.JsonFx.JsonName("laserDamagePerTick")]
    public float laserDamagePerTick;

    [Pathfinding.Serialization.JsonFx.JsonName("laserBatteriesLastFor")]
    public float laserBatteriesLastFor;

    [Pathfinding.Serialization.JsonFx.JsonName("laserBatteriesRechargesIn")]
    public float laserBatteriesRechargesIn;

    [Pathfinding.Serialization.JsonFx.JsonName("maxHorizontalReachAngle")]
    public float maxHorizontalReachAngle;

    [Pathfinding.Serialization.JsonFx.JsonName("maxVerticalReachAngle")]
    public float maxVerticalReachAngle;

    [Pathfinding.Serialization.JsonFx.JsonName("targettingDelay")]
    public float targettingDelay;

    public LaserStats()
    {

    }

    /// <summary>
    /// This constructor takes range before laserDamageRate, the reverse of the field order.
    /// Positional callers must follow the parameter list, not the field list.
    /// </summary>
    public LaserStats(float range, float laserDamageRate, float laserDamagePerTick, float laserBatteriesLastFor, float laserBatteriesRechargesIn, float maxHorizontalReachAngle, float maxVerticalReachAngle, float targettingDelay)
    {
        this.range = range;
        this.laserDamageRate = laserDamageRate;
        this.laserDamagePerTick = laserDamagePerTick;
        this.laserBatteriesLastFor = laserBatteriesLastFor;
        this.laserBatteriesRechargesIn = laserBatteriesRechargesIn;
        this.maxHorizontalReachAngle = maxHorizontalReachAngle;
        this.maxVerticalReachAngle = maxVerticalReachAngle;
        this.targettingDelay = targettingDelay;
    }
}

#endregion
