using UnityEngine;


/// <summary>
/// Base for the three mission kinds. It keeps status and progress in step with the MissionTrackee
/// of its MissionType, so that progress survives between sessions.
/// </summary>
public abstract class Mission
{
	#region Mission Enums
	public enum Amount
	{
		None,
		XTimes,
		Zero,
		Full
	}

	public enum Criteria
	{
		None,
		WithoutPounderFired,
		WithoutGatlingOverheat
	}

	public enum Lifetime
	{
		Run,
		Cumulative
	}

	public enum MissionStatus
	{
		StandBy,
		Active,
		Completed,
		Failed,
		Skipped
	}

	public enum MissionType
	{
		Scavenger,
		Survivor,
		Warlord
	}

	public enum ObjectiveType
	{
		Collect,
		UseBoost,
		Upgrade,
		Revive,
		Score,
		Runs,
		Survive,
		Reach,
		Replenish,
		Keep,
		Destroy,
		Fire
	}

	public enum Period
	{
		WholeRun,
		FullHull,
		FullShield,
		UnderEffectMagnet,
		UnderEffectWeaponPotency,
		DuringBossFight,
		BeforeMilestone
	}

	public enum Variable
	{
		TotalR1,
		TotalR3,
		CollectedR1,
		CollectedR3,
		EnemyR1,
		EnemyR3,
		BossR1,
		BossR3,
		BoostHeadstart,
		BoostScoreX,
		Revive,
		Upgrade,
		Score,
		Run,
		RunDuration,
		Milestone,
		HullReplenish,
		Boss,
		Enemy,
		BossAny,
		EnemyAny
	}

	public enum Weapon
	{
		Any,
		Gatling,
		Pounder
	}
	#endregion

	protected MissionInfo info;

	protected MissionStatus status;

	protected int trackedValue;
	protected int goal;
	protected int skipPrice;

	protected bool completedInLastRun;

	// To be overriden by the extending mission
	protected abstract void InitializeTypeSpecific(MissionInfo info);
	protected abstract void ActivateTypeSpecific();
	public abstract void CleanUp();

	protected Mission() {}

	public void Initialize(MissionInfo info)
	{
		this.info = info;

		// The goal was already scaled by the current cycle when MissionSystem built this info.
		goal = info.Amount;

		status = MissionStatus.StandBy;
		// The price is fixed when the mission is initialized. A later change to Multiplier only
		// takes effect at the next Initialize.
		skipPrice = DetermineSkipPrice();

        // Get the mission numbers from the MissionTrackee for the corresponding mission type
        MissionTrackee trackee = PlayerProgressionKeeper.Instance.MissionProgression.GetMissionTrackee(info.MissionType);

        // If the mission numbers are equal then use the information inside the MissionTracker
        if (trackee.Mission == this.info.ActiveMission)
        {
            // Saved state is reused only while the trackee still belongs to this mission index.
            // Otherwise the trackee is reset to this mission with zero progress.
            this.status = trackee.Status;
            this.trackedValue = trackee.Tracked;
        }
        // If not, use default values
		else {
			trackedValue = 0;

			trackee.Status = status;
			trackee.Mission = this.info.ActiveMission;
			trackee.Tracked = trackedValue;
		}

		// Runs last so the subclass sees the restored status and tracked value.
		InitializeTypeSpecific(info);
	}

	public void Activate()
	{
		// Only StandBy becomes Active; Completed, Failed and Skipped stay as they are.
		if(status == MissionStatus.StandBy)
		{
			status = MissionStatus.Active;
		}
        MissionTrackee trackee = PlayerProgressionKeeper.Instance.MissionProgression.GetMissionTrackee(info.MissionType);

        // Debug
        DebugWrapper.Assert(trackee.Mission == info.ActiveMission, "Tracked mission number does not match the active mission in Activate()");

        // Reloads the stored value. Save() zeroes it for Run missions, so those start every
        // activation from 0.
        trackedValue = trackee.Tracked;

		ActivateTypeSpecific ();
	}

	public void Save()
	{
		// Reverting to StandBy lets the next Activate pick the mission up again.
		if(status == MissionStatus.Active)
		{
			status = MissionStatus.StandBy;
		}
        MissionTrackee trackee = null;
        switch (info.MissionType)
        {
            case MissionType.Scavenger:
                trackee = PlayerProgressionKeeper.Instance.MissionProgression.ScavengerTrackee;
                break;
            case MissionType.Survivor:
                trackee = PlayerProgressionKeeper.Instance.MissionProgression.SurvivorTrackee;
                break;
            case MissionType.Warlord:
                trackee = PlayerProgressionKeeper.Instance.MissionProgression.WarlordTrackee;
                break;
        }

        trackee.Status = status;
        trackee.Mission = info.ActiveMission;
		// Only Cumulative missions carry progress across runs.
		if(info.LifetimeType == Lifetime.Cumulative)
			trackee.Tracked = trackedValue;
		else
			trackee.Tracked = 0;
	}

	public void Skip()
	{
		// Price check
		bool paid = PlayerProgressionKeeper.Instance.PurchaseWithR3(skipPrice, false);
		if(paid)
		{
			// Play sound
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                SoundSystem.Instance.SoundManager.PlaySound("MenuHack", 1.0f);
			// Complete runs before Save so the completed status is persisted at once, not only at
			// level end.
			Complete();
			Save();
        }
        else
        {
            // A failed purchase leaves status and tracked value untouched.
            MissionManager.TriggerMissionSkipFailed(info.MissionType);
        }
	}

	public void ForceComplete()
	{
		Complete();
	}

	protected void Complete()
	{
		status = MissionStatus.Completed;
		// Cleared again by MissionSystem.ActivateMissions at the next level start.
		completedInLastRun = true;
		MissionManager.TriggerMissionCompleted(info.MissionType);
	}

	/// <summary>
	/// Examples: multiplier 1 gives 100, 10 gives 190, 30 gives 390, and anything above 30 gives
	/// 400. A multiplier of 0 would give 90.
	/// </summary>
	protected int DetermineSkipPrice()
	{
		int mul = PlayerProgressionKeeper.Instance.Progression.Multiplier;
		if(mul <= 30)
			return 100 + (mul-1) * 10;
		else
			return 400;
	}

	// Properties
	public MissionInfo Info
	{
		get { return info; }
	}

	public string DescKey
	{
		get { return info.DescKey; }
	}

	public string CriteriaKey
	{
		get { return info.CriteriaKey; }
	}

	public bool TakesArgument
	{
		get { return info.TakesArgument; }
	}

	public bool ShowProgression
	{
		get { return info.ShowProgression; }
	}

	public Lifetime LifetimeType
	{
		get { return info.LifetimeType; }
	}

	public MissionStatus Status
	{
		get { return status; }
		set { status = value; }
	}
 
	public int TrackedValue
	{
		get { return trackedValue; }
	}

	public int Goal
	{
		get { return goal; }
	}

	public int SkipPrice
	{
		get { return skipPrice; }
	}

	public bool CompletedInLastRun
	{
		get { return completedInLastRun; }
		set { completedInLastRun = value; }
	}
}
