/*
 * Tracks survival missions by counting score gains, runs started, milestones reached, hull
 * refills, or an amount of uninterrupted time. Count-type Variables add through
 * UpdateAndAssessTrackedValue and complete at the goal. RunDuration registers a countdown with
 * TimerUtility for the time still missing, restarts it when the hull or shield turns full again or
 * the player is revived, and stops it on damage or death. Timer callbacks are matched against
 * lastTimerId and timerOn, so that only the most recent running timer writes progress or completes
 * the mission.
 */
using UnityEngine;
using System.Collections.Generic;

public class SurvivorMission : Mission
{
    /// <summary>
    /// Id of the most recently registered timer; callbacks that carry any other id are ignored,
    /// which leaves a timer abandoned by DeactivateTimer without effect.
    /// </summary>
    private string lastTimerId = null;
    private bool timerOn = false;
    /// <summary>
    /// Time still missing when the current timer was registered; OnTimerPercentage scales only this
    /// part by the timer's progress.
    /// </summary>
    private float remainingTotalTime = 0f;
    private float completedTimeInOneGo = 0f;

    public SurvivorMission() : base()
    {
    }

    public SurvivorMission(Mission mission) : base()
    {
        info = mission.Info;
        status = mission.Status;
        trackedValue = mission.TrackedValue;
        goal = mission.Goal;
        skipPrice = mission.SkipPrice;
        completedInLastRun = mission.CompletedInLastRun;
    }

    protected override void InitializeTypeSpecific(MissionInfo  info)
    {
        timerOn = false;
        lastTimerId = null;

        if (info.Variable == Variable.Score)
        {
            UIManager.OnScoreChanged += OnScoreChanged;
        }
        else if (info.Variable == Variable.Run)
        {
        }
        else if (info.Variable == Variable.RunDuration)
        {
            // FullHull and FullShield count time only while that bar is full; any other period
            // counts time until the player dies and resumes after a revive.
            if (info.PeriodType == Period.FullHull)
            {
                UIManager.OnHitpointFull += OnHullFull;
                UIManager.OnHitpointDepleted += OnHullDepleted;
                UIManager.OnHitpointPartial += OnHullPartial;
            }
            else if (info.PeriodType == Period.FullShield)
            {
                UIManager.OnShieldFull += OnShieldFull;
                UIManager.OnShieldDepleted += OnShieldDepleted;
                UIManager.OnShieldPartial += OnShieldPartial;
            }
            else
            {
                WarfareEventManager.OnPlayerDying += OnPlayerDying;
                GameManager.OnPlayerRevived += OnPlayerRevived;
            }
        }
        else if (info.Variable == Variable.Milestone)
        {
            GamePlayEventManager.OnPlayerEntersMilestone += OnMilestoneChanged;
        }
        else if (info.Variable == Variable.HullReplenish)
        {
            UIManager.OnHitpointFull += OnHullFullCounter;
        }
        else
        {
            throw new System.ArgumentException();
        }
    }

    protected override void ActivateTypeSpecific()
    {
        timerOn = false;
        lastTimerId = null;

        // Run missions count one per activation, and nothing is subscribed for them.
        if (info.Variable == Variable.Run)
        {
            UpdateAndAssessTrackedValue(1);
        }
        else if (info.Variable == Variable.RunDuration)
        {
            // With goal 60 and trackedValue 20, the timer runs for 40 and remainingTotalTime is
            // 40. It starts at once, even for FullHull or FullShield periods, before any full
            // event arrives.
            remainingTotalTime = goal - trackedValue;
            completedTimeInOneGo = 0f;
            lastTimerId = TimerUtility.Instance.RegisterTimer((goal - trackedValue), CountdownScope.Level, s => OnTimerEnded(s), (s, f) => OnTimerPercentage(s, f));
            timerOn = true;
        }
    }

    public override void CleanUp()
    {
        // Must mirror InitializeTypeSpecific so that every subscribed handler is removed.
        switch (info.Variable)
        {
            case Variable.Score:
                UIManager.OnScoreChanged -= OnScoreChanged;
                break;
            case Variable.Run:
                break;
            case Variable.RunDuration:
                if (info.PeriodType == Period.FullHull)
                {
                    UIManager.OnHitpointFull -= OnHullFull;
                    UIManager.OnHitpointDepleted -= OnHullDepleted;
                    UIManager.OnHitpointPartial -= OnHullPartial;
                }
                else if (info.PeriodType == Period.FullShield)
                {
                    UIManager.OnShieldFull -= OnShieldFull;
                    UIManager.OnShieldDepleted -= OnShieldDepleted;
                    UIManager.OnShieldPartial -= OnShieldPartial;
                }
                else
                {
                    WarfareEventManager.OnPlayerDying -= OnPlayerDying;
                    GameManager.OnPlayerRevived -= OnPlayerRevived;
                }
                break;
            case Variable.Milestone:
                GamePlayEventManager.OnPlayerEntersMilestone -= OnMilestoneChanged;
                break;
            case Variable.HullReplenish:
                UIManager.OnHitpointFull -= OnHullFullCounter;
                break;
            default:
                throw new System.ArgumentException();
        }
    }

    private void OnScoreChanged(int diff)
    {
        UpdateAndAssessTrackedValue(diff);
    }

    private void OnMilestoneChanged(int milestone)
    {
        if (status == MissionStatus.Active)
        {
            // Overwrites instead of adding, so progress is the milestone just entered, not a count
            // of milestones.
            trackedValue = milestone;

            if (trackedValue >= (float)goal)
            {
                Complete();
            }
        }    
    }

    private void OnHullFullCounter()
    {
        UpdateAndAssessTrackedValue(1);
    }

    private void OnHullFull()
    {
        ActivateTimer();
    }

    private void OnHullDepleted()
    {
        DeactivateTimer();
    }

    private void OnHullPartial(float perc)
    {
        DeactivateTimer();
    }

    private void OnShieldFull()
    {
        ActivateTimer();
    }

    private void OnShieldDepleted()
    {
        DeactivateTimer();
    }

    private void OnShieldPartial(float perc)
    {
        DeactivateTimer();
    }

    private void OnPlayerDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
    {
        // Only stage 0 of the dying event stops the timer.
        if (stage == 0)
        {
            DeactivateTimer();
        }
    }

    private void OnPlayerRevived(bool revived)
    {
        if (revived)
        {
            ActivateTimer();
        }
    }

    /// <summary>
    /// Completes only if this is the latest timer and it was not stopped; a timer that runs out
    /// after DeactivateTimer does nothing.
    /// </summary>
    private void OnTimerEnded(string id)
    {
        if (lastTimerId.Equals(id) && timerOn)
        {
            timerOn = false;
            Complete();
        }
    }

    private void OnTimerPercentage(string id, float perc)
    {
        if (lastTimerId.Equals(id) && timerOn)
        {
            // With goal 60, remainingTotalTime 40 and perc 0.5, this gives 20 + 20 = 40, so
            // trackedValue becomes 40. FloorToInt means fractional time never rounds up.
            completedTimeInOneGo = (goal - remainingTotalTime) + (remainingTotalTime * perc);
            trackedValue = Mathf.FloorToInt(completedTimeInOneGo);
        }
    }

    private void UpdateAndAssessTrackedValue(int amount)
    {
        if (status == MissionStatus.Active)
        {
            trackedValue += amount;

            if (trackedValue >= (float)goal)
            {
                Complete();
            }
        }
    }

    private void ActivateTimer()
    {
        // Because trackedValue holds the time already earned, a restart covers only the rest: a
        // timer stopped at 40 of 60 is replaced by one that runs for 20. The !timerOn check keeps
        // repeated full events from replacing a running timer.
        if (status == MissionStatus.Active && !timerOn)
        {
            remainingTotalTime = goal - trackedValue;
            completedTimeInOneGo = trackedValue;
            lastTimerId = TimerUtility.Instance.RegisterTimer((goal - trackedValue), CountdownScope.Level, s => OnTimerEnded(s), (s, f) => OnTimerPercentage(s, f));
            timerOn = true;
        }
    }

    private void DeactivateTimer()
    {
        // Only the flag is cleared and the registered timer is not cancelled here. Its callbacks
        // fail the timerOn check, and they fail the id check once ActivateTimer registers a new
        // timer.
        if (status == MissionStatus.Active && timerOn)
        {
            timerOn = false;
        }
    }
}
