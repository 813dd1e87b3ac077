/*
 * Counts collection, boost, revive and upgrade progress toward a mission goal by subscribing to
 * one game event chosen by the mission's Variable. InitializeTypeSpecific adds that handler and
 * CleanUp removes the same one. Every handler passes its amount to UpdateAndAssessTrackedValue,
 * which adds only while the mission is Active and, for UnderEffectMagnet missions, only while the
 * magnet boost is on, then calls Complete once the goal is reached. Magnet missions also listen to
 * boost start and end events to keep the magnetOn flag current.
 */
using UnityEngine;

public class ScavengerMission : Mission
{
    /// <summary>
    /// Set by the magnet boost start and end events, and read only when the period is
    /// UnderEffectMagnet.
    /// </summary>
    private bool magnetOn = false;

    public ScavengerMission() : base()
    {
    }

    /// <summary>
    /// Copies the persisted state of a generic Mission into this type; magnetOn stays false until a
    /// boost start event arrives.
    /// </summary>
    public ScavengerMission(Mission mission) : base()
    {
        info = mission.Info;
        status = mission.Status;
        trackedValue = mission.TrackedValue;
        goal = mission.Goal;
        skipPrice = mission.SkipPrice;
        completedInLastRun = mission.CompletedInLastRun;
    }

    /// <summary>
    /// Each Variable maps to one subscription here, and CleanUp must remove the same one, or the
    /// handler stays attached to a singleton or static event and keeps being invoked after the
    /// mission is cleaned up.
    /// </summary>
    protected override void InitializeTypeSpecific(MissionInfo info)
    {
        // Reset so that a flag set before initialization cannot count progress before a new boost
        // start event.
        magnetOn = false;

        if (info.PeriodType == Period.UnderEffectMagnet)
        {
            Booster.Instance.OnMagnetBoostStart += OnMagnetBoostStart;
            Booster.Instance.OnMagnetBoostEnd += OnMagnetBoostEnd;
        }

        if (info.Variable == Variable.BoostHeadstart)
        {
            // Not possible to monitor
        }
        else if (info.Variable == Variable.BoostScoreX)
        {
            UIManager.OnScoreMultiplierActivated += OnScoreMultiplierActivated;
        }
        else if (info.Variable == Variable.CollectedR1)
        {
            PlayerProgressionKeeper.Instance.OnR1Collection += OnR1Collection;
        }
        else if (info.Variable == Variable.CollectedR3)
        {
            PlayerProgressionKeeper.Instance.OnR3Collection += OnR3Collection;
        }
        else if (info.Variable == Variable.BossR1)
        {
            PlayerProgressionKeeper.Instance.OnR1BossCollection += OnR1BossCollection;
        }
        else if (info.Variable == Variable.BossR3)
        {
            PlayerProgressionKeeper.Instance.OnR3BossCollection += OnR3BossCollection;
        }
        else if (info.Variable == Variable.EnemyR1)
        {
            PlayerProgressionKeeper.Instance.OnR1EnemyCollection += OnR1EnemyCollection;
        }
        else if (info.Variable == Variable.EnemyR3)
        {
            PlayerProgressionKeeper.Instance.OnR3EnemyCollection += OnR3EnemyCollection;
        }
        else if (info.Variable == Variable.Revive)
        {
            GameManager.OnPlayerRevived += OnReviveUsed;
        }
        else if (info.Variable == Variable.TotalR1)
        {
            UIManager.OnR1AmountChangedEvent += OnR1TotalCollection;
        }
        else if (info.Variable == Variable.TotalR3)
        {
            UIManager.OnR3AmountChangedEvent += OnR3TotalCollection;
        }
        else if (info.Variable == Variable.Upgrade)
        {
            // Not tracked upon initialization
        }
        else
        {
            // Variables not listed above are rejected, so a new Variable needs a branch here and a
            // matching one in CleanUp.
            throw new System.ArgumentException();
        }
    }

    protected override void ActivateTypeSpecific()
    {
        magnetOn = false;

        // Only Run-lifetime Upgrade missions read a value at activation, which is the current
        // upgrade level added to the tracked value. With trackedValue 0 and goal 3, an upgrade
        // already at level 3 completes the mission at once. For UnderEffectMagnet missions the
        // level is not added, because magnetOn was just reset to false.
        if (info.LifetimeType == Lifetime.Run)
        {
            if (info.Variable == Variable.Upgrade)
            {
                Upgrade upgrade = PlayerProgressionKeeper.Instance.Progression.GetUpgrade(info.UpgradeType);
                UpdateAndAssessTrackedValue(upgrade.Level);
            }
        }
    }

    /// <summary>
    /// Mirrors InitializeTypeSpecific branch for branch; BoostHeadstart and Upgrade subscribed to
    /// nothing, so they fall through without removing anything.
    /// </summary>
    public override void CleanUp()
    {
        if (info.PeriodType == Period.UnderEffectMagnet)
        {
            Booster.Instance.OnMagnetBoostStart -= OnMagnetBoostStart;
            Booster.Instance.OnMagnetBoostEnd -= OnMagnetBoostEnd;
        }

        if (info.Variable == Variable.BoostHeadstart)
        {
            // Not possible to monitor
        }
        else if (info.Variable == Variable.BoostScoreX)
        {
            UIManager.OnScoreMultiplierActivated -= OnScoreMultiplierActivated;
        }
        else if (info.Variable == Variable.CollectedR1)
        {
            PlayerProgressionKeeper.Instance.OnR1Collection -= OnR1Collection;
        }
        else if (info.Variable == Variable.CollectedR3)
        {
            PlayerProgressionKeeper.Instance.OnR3Collection -= OnR3Collection;
        }
        else if (info.Variable == Variable.BossR1)
        {
            PlayerProgressionKeeper.Instance.OnR1BossCollection -= OnR1BossCollection;
        }
        else if (info.Variable == Variable.BossR3)
        {
            PlayerProgressionKeeper.Instance.OnR3BossCollection -= OnR3BossCollection;
        }
        else if (info.Variable == Variable.EnemyR1)
        {
            PlayerProgressionKeeper.Instance.OnR1EnemyCollection -= OnR1EnemyCollection;
        }
        else if (info.Variable == Variable.EnemyR3)
        {
            PlayerProgressionKeeper.Instance.OnR3EnemyCollection -= OnR3EnemyCollection;
        }
        else if (info.Variable == Variable.Revive)
        {
            GameManager.OnPlayerRevived -= OnReviveUsed;
        }
        else if (info.Variable == Variable.TotalR1)
        {
            UIManager.OnR1AmountChangedEvent -= OnR1TotalCollection;
        }
        else if (info.Variable == Variable.TotalR3)
        {
            UIManager.OnR3AmountChangedEvent -= OnR3TotalCollection;
        }
    }

    private void OnScoreMultiplierActivated()
    {
        UpdateAndAssessTrackedValue(1);
    }

    /// <summary>
    /// The first argument is ignored and only the second amount counts toward the goal; the other
    /// collection handlers below follow the same rule.
    /// </summary>
    private void OnR1Collection(int baseR1, int r1)
    {
        UpdateAndAssessTrackedValue(r1);
    }

    private void OnR3Collection(int baseR3, int r3)
    {
        UpdateAndAssessTrackedValue(r3);
    }

    private void OnR1EnemyCollection(int baseR1, int r1)
    {
        UpdateAndAssessTrackedValue(r1);
    }

    private void OnR3EnemyCollection(int baseR3, int r3)
    {
        UpdateAndAssessTrackedValue(r3);
    }

    private void OnR1BossCollection(int baseR1, int r1)
    {
        UpdateAndAssessTrackedValue(r1);
    }

    private void OnR3BossCollection(int baseR3, int r3)
    {
        UpdateAndAssessTrackedValue(r3);
    }

    private void OnMagnetBoostStart(float enhancement)
    {
        magnetOn = true;
    }

    private void OnMagnetBoostEnd(float enhancement)
    {
        magnetOn = false;
    }

    private void OnMultiplierBoostUsed()
    {
        UpdateAndAssessTrackedValue(1);
    }

    private void OnReviveUsed(bool revived)
    {
        if (revived)
        {
            UpdateAndAssessTrackedValue(1);
        }
    }

    /// <summary>
    /// Only positive changes count, so a negative change in the total is ignored instead of
    /// lowering progress.
    /// </summary>
    private void OnR1TotalCollection(int amount)
    {
        if (amount > 0)
        {
            UpdateAndAssessTrackedValue(amount);
        }
    }

    private void OnR3TotalCollection(int amount)
    {
        if (amount > 0)
        {
            UpdateAndAssessTrackedValue(amount);
        }
    }

    /// <summary>
    /// For an UnderEffectMagnet mission with goal 50 and trackedValue 45, collecting 10 while
    /// magnetOn raises the value to 55, which reaches 50, so Complete is called. Collecting with
    /// the magnet off adds nothing, although the goal check still runs.
    /// </summary>
    private void UpdateAndAssessTrackedValue(int amount)
    {
        // Events that arrive while the status is anything other than Active change nothing.
        if (status == MissionStatus.Active)
        {
            if (info.PeriodType != Period.UnderEffectMagnet || magnetOn)
            {
                trackedValue += amount;
            }

            if (trackedValue >= (float)goal)
            {
                Complete();
            }
        }
    }
}
