using UnityEngine;

using System;

/// <summary>
/// Holds one active mission per type. All three share one definition index and advance together.
/// </summary>
public class MissionSystem
{
	#region Singleton
	// To avoid multiple threads creating more than 1 instances at the same time, create a 
	// static lock which is going to be used for synchronizing
	private static object syncLock = new object();

	// Volatile : a signal that the object can be modified by other threads. The volatile
	// keyword presents the compiler optimizing the data holder out if we make use of it. 
	private static volatile MissionSystem instance;

	// A private constructor to avoid other classes instantiating the object 
	private MissionSystem() {}

	// Getting and Setting static variable instance which is the instance of this class.
	// If no object was initialized prior, create new with lock construct which is a kind
	// of thread semaphore. 
	public static MissionSystem Instance
	{

        get
        {
            if(instance == null)
            {
                lock (syncLock)
                {
                    // Double checking for the instance.
                    if(instance == null)
                    {
                        instance = new MissionSystem();
                    }
                }
            }
            // If not, directly return the instance
            return instance;
        }
	}
	#endregion


	// Mission system
	private string[] scavengerMissions;
	private string[] survivorMissions;
	private string[] warlordMissions;

	/// <summary>
	/// Index where the lists restart after the last definition. Definitions before it are played
	/// only in the first cycle.
	/// </summary>
	private int subsequentStartPoint;

	private int activeScavengerNumber;
	private int activeSurvivorNumber;
	private int activeWarlordNumber;

	private ScavengerMission activeScavengerMission;
	private SurvivorMission activeSurvivorMission;
	private WarlordMission activeWarlordMission;

	// Flags
	private bool systemInitialized;
	
	// Public methods
	public void Initialize(int subsequentStartPoint, string[] scavengerMissions, string[] survivorMissions, string[] warlordMissions)
	{
		this.subsequentStartPoint = subsequentStartPoint;
		
		this.scavengerMissions = scavengerMissions;
		this.survivorMissions = survivorMissions;
		this.warlordMissions = warlordMissions;

		// Register needed callbacks
		GameManager.OnLevelStarted += OnLevelStarted;
		GameManager.OnLevelFinished += OnLevelFinished;
		MissionManager.OnMissionCompleted += OnMissionCompleted;

		SetupActiveMissions();
		
		// Set after the first SetupActiveMissions, so that first call skips CleanUp on missions
		// that do not exist yet.
		systemInitialized = true;
	}

	/// <summary>
	/// Only unsubscribes. The missions and the initialized flag remain, so a later Initialize
	/// cleans up the old missions before replacing them.
	/// </summary>
	public void Clean()
	{
		GameManager.OnLevelStarted -= OnLevelStarted;
		GameManager.OnLevelFinished -= OnLevelFinished;
		MissionManager.OnMissionCompleted -= OnMissionCompleted;
	}

	public bool AllCompleted
	{
		// Requires Initialize to have run, since the active missions are null before it.
		get { return (activeScavengerMission.Status == Mission.MissionStatus.Completed && activeSurvivorMission.Status == Mission.MissionStatus.Completed && activeWarlordMission.Status == Mission.MissionStatus.Completed); }
	}

	public void AdvanceActiveMissions()
	{
		DebugWrapper.Assert((activeScavengerNumber == activeSurvivorNumber) && (activeScavengerNumber == activeWarlordNumber), "Active mission numbers differ for different types.");
		// Only the scavenger list length is checked; the three lists are assumed to be equally
		// long. Example: with 10 definitions and start point 3, index 9 wraps to 3 and Cycle rises
		// by one, so goals grow by 5%.
		if(activeScavengerNumber != scavengerMissions.Length - 1)
		{
			activeScavengerNumber++;
			activeSurvivorNumber++;
			activeWarlordNumber++;
		}
		else
		{
			// Set new cycle info for all mission types
			activeScavengerNumber = subsequentStartPoint;
			activeSurvivorNumber = subsequentStartPoint;
			activeWarlordNumber = subsequentStartPoint;

			PlayerProgressionKeeper.Instance.MissionProgression.Cycle++;
		}
		// Must be written before SetupActiveMissions, which reads the indices back from
		// MissionProgression.
		PlayerProgressionKeeper.Instance.MissionProgression.ScavengerMission = activeScavengerNumber;
		PlayerProgressionKeeper.Instance.MissionProgression.SurvivorMission = activeSurvivorNumber;
		PlayerProgressionKeeper.Instance.MissionProgression.WarlordMission = activeWarlordNumber;

		SetupActiveMissions();
	}

	public void SaveMissions()
	{
		activeScavengerMission.Save();
		activeSurvivorMission.Save();
		activeWarlordMission.Save();
	}

	public void RefreshForTest()
	{
		SetupActiveMissions();
	}

	// Callbacks
	private void OnLevelStarted()
	{
		// Handles the completion of triple mission
		if(activeScavengerMission.Status == Mission.MissionStatus.Completed && activeSurvivorMission.Status == Mission.MissionStatus.Completed && activeWarlordMission.Status == Mission.MissionStatus.Completed)
		{
			// Catches a triple completion reached by Skip outside a level. Skip completes and
			// saves but does not advance.
			AdvanceActiveMissions();
        }
        ActivateMissions();
	}
	
	private void OnLevelFinished(bool forced)
	{	
		if(activeScavengerMission.Status == Mission.MissionStatus.Completed && activeSurvivorMission.Status == Mission.MissionStatus.Completed && activeWarlordMission.Status == Mission.MissionStatus.Completed)
		{
			// Advancing before saving means the new missions' trackees are the ones persisted.
			AdvanceActiveMissions();
		}
		
		SaveMissions();
	}

	private void OnMissionCompleted(Mission.MissionType type)
	{
		if(activeScavengerMission.Status == Mission.MissionStatus.Completed && activeSurvivorMission.Status == Mission.MissionStatus.Completed && activeWarlordMission.Status == Mission.MissionStatus.Completed)
		{
			// Raises the multiplier when the completion event leaves all three missions completed,
			// which also raises later skip prices.
			PlayerProgressionKeeper.Instance.Progression.Multiplier++;
		}
	}
	
	private void OnMissionSkipClicked(Mission.MissionType type)
	{
		Mission mission = GetMission(type);
	}

	// Private methods
	private void SetupActiveMissions()
	{
		if(systemInitialized) CleanUpMissions();

		// Indices come from the saved progression, not from the in-memory fields.
		activeScavengerNumber = PlayerProgressionKeeper.Instance.MissionProgression.ScavengerMission;
		activeSurvivorNumber = PlayerProgressionKeeper.Instance.MissionProgression.SurvivorMission;
		activeWarlordNumber = PlayerProgressionKeeper.Instance.MissionProgression.WarlordMission;
		DebugWrapper.Assert((activeScavengerNumber == activeSurvivorNumber) && (activeScavengerNumber == activeWarlordNumber), "Active mission numbers differ for different types.");

		activeScavengerMission = new ScavengerMission();
		activeSurvivorMission = new SurvivorMission();
		activeWarlordMission = new WarlordMission();

		// Initialize restores saved progress only if the trackee's mission number equals this
		// index.
		activeScavengerMission.Initialize(GenerateScavengerMissionInfo(scavengerMissions[activeScavengerNumber]));
		activeSurvivorMission.Initialize(GenerateSurvivorMissionInfo(survivorMissions[activeSurvivorNumber]));
		activeWarlordMission.Initialize(GenerateWarlordMissionInfo(warlordMissions[activeWarlordNumber]));
	}

	/// <summary>
	/// Comma-separated fields: 0 type, 1 description key, 2 criteria key, 3 and 4 booleans, 5
	/// objective, 6 lifetime, 7 period, 8 amount type, 9 base goal and 10 variable. Field 11 is the
	/// upgrade type, read only for Upgrade. Fields cannot contain commas, and bool.Parse and
	/// int.Parse throw on malformed text.
	/// </summary>
	private MissionInfo GenerateScavengerMissionInfo(string def)
	{
		string[] defs = def.Split(',');

		Mission.MissionType type = LanverenUtility.ParseEnum<Mission.MissionType>(defs[0]);
		string descKey = defs[1];
		string criteriaKey = defs[2];
		bool takesArgument = bool.Parse(defs[3]);
		bool showProgression = bool.Parse(defs[4]);
		Mission.ObjectiveType objectiveType = LanverenUtility.ParseEnum<Mission.ObjectiveType>(defs[5]);
		Mission.Lifetime lifetimeType = LanverenUtility.ParseEnum<Mission.Lifetime>(defs[6]);
		Mission.Period periodType = LanverenUtility.ParseEnum<Mission.Period>(defs[7]);
		Mission.Amount amountType = LanverenUtility.ParseEnum<Mission.Amount>(defs[8]);
		// The base goal is scaled by the current cycle.
		int amount = DetermineGoalAmount(int.Parse(defs[9]));
		Mission.Variable variable = LanverenUtility.ParseEnum<Mission.Variable>(defs[10]);

		if(variable == Mission.Variable.Upgrade)
		{
			Upgrade.UpgradeType upgradeType = LanverenUtility.ParseEnum<Upgrade.UpgradeType>(defs[11]);
			
			return new MissionInfo(activeScavengerNumber, type, descKey, criteriaKey, takesArgument, showProgression, objectiveType, lifetimeType, periodType, amountType, amount, variable, upgradeType);
		}
		else
			return new MissionInfo(activeScavengerNumber, type, descKey, criteriaKey, takesArgument, showProgression, objectiveType, lifetimeType, periodType, amountType, amount, variable);
	}

	/// <summary>
	/// Reads the same first eleven fields and ignores any extra ones.
	/// </summary>
	private MissionInfo GenerateSurvivorMissionInfo(string def)
	{
		string[] defs = def.Split(',');
		
		Mission.MissionType type = LanverenUtility.ParseEnum<Mission.MissionType>(defs[0]);
		string descKey = defs[1];
		string criteriaKey = defs[2];
		bool takesArgument = bool.Parse(defs[3]);
		bool showProgression = bool.Parse(defs[4]);
		Mission.ObjectiveType objectiveType = LanverenUtility.ParseEnum<Mission.ObjectiveType>(defs[5]);
		Mission.Lifetime lifetimeType = LanverenUtility.ParseEnum<Mission.Lifetime>(defs[6]);
		Mission.Period periodType = LanverenUtility.ParseEnum<Mission.Period>(defs[7]);
		Mission.Amount amountType = LanverenUtility.ParseEnum<Mission.Amount>(defs[8]);
		int amount = DetermineGoalAmount(int.Parse(defs[9]));
		Mission.Variable variable = LanverenUtility.ParseEnum<Mission.Variable>(defs[10]);

		return new MissionInfo(activeSurvivorNumber, type, descKey, criteriaKey, takesArgument, showProgression, objectiveType, lifetimeType, periodType, amountType, amount, variable);
	}

	/// <summary>
	/// Adds 11 criteria and 12 weapon, plus 13 boss or enemy type when the variable is Boss or
	/// Enemy.
	/// </summary>
	private MissionInfo GenerateWarlordMissionInfo(string def)
	{
		string[] defs = def.Split(',');
		
		Mission.MissionType type = LanverenUtility.ParseEnum<Mission.MissionType>(defs[0]);
		string descKey = defs[1];
		string criteriaKey = defs[2];
		bool takesArgument = bool.Parse(defs[3]);
		bool showProgression = bool.Parse(defs[4]);
		Mission.ObjectiveType objectiveType = LanverenUtility.ParseEnum<Mission.ObjectiveType>(defs[5]);
		Mission.Lifetime lifetimeType = LanverenUtility.ParseEnum<Mission.Lifetime>(defs[6]);
		Mission.Period periodType = LanverenUtility.ParseEnum<Mission.Period>(defs[7]);
		Mission.Amount amountType = LanverenUtility.ParseEnum<Mission.Amount>(defs[8]);
		int amount = DetermineGoalAmount(int.Parse(defs[9]));
		Mission.Variable variable = LanverenUtility.ParseEnum<Mission.Variable>(defs[10]);
		Mission.Criteria criteriaType = LanverenUtility.ParseEnum<Mission.Criteria>(defs[11]);
		Mission.Weapon weapon = LanverenUtility.ParseEnum<Mission.Weapon>(defs[12]);
		
		if(variable != Mission.Variable.Boss && variable != Mission.Variable.Enemy)
			return new MissionInfo(activeWarlordNumber, type, descKey, criteriaKey, takesArgument, showProgression, objectiveType, lifetimeType, periodType, amountType, amount, variable, criteriaType, weapon);
		else
		{
			if(variable == Mission.Variable.Boss)
			{
				Warfare.BossType boss = LanverenUtility.ParseEnum<Warfare.BossType>(defs[13]);
				
				return new MissionInfo(activeWarlordNumber, type, descKey, criteriaKey, takesArgument, showProgression, objectiveType, lifetimeType, periodType, amountType, amount, variable, criteriaType, weapon, boss);
			}
			else
			{
				Warfare.EnemyType enemy = LanverenUtility.ParseEnum<Warfare.EnemyType>(defs[13]);
				
				return new MissionInfo(activeWarlordNumber, type, descKey, criteriaKey, takesArgument, showProgression, objectiveType, lifetimeType, periodType, amountType, amount, variable, criteriaType, weapon, enemy);
			}
		}
	}

	private void ActivateMissions()
	{
		// Set completedInLastRun for all missions
		activeScavengerMission.CompletedInLastRun = false;
		activeSurvivorMission.CompletedInLastRun = false;
		activeWarlordMission.CompletedInLastRun = false;

		// Missions already Completed, Failed or Skipped are left as they are.
		if(activeScavengerMission.Status == Mission.MissionStatus.StandBy)
			activeScavengerMission.Activate();
		if(activeSurvivorMission.Status == Mission.MissionStatus.StandBy)
			activeSurvivorMission.Activate();
		if(activeWarlordMission.Status == Mission.MissionStatus.StandBy)
			activeWarlordMission.Activate();
	}

	private void CleanUpMissions()
	{
		if(activeScavengerMission != null)
			activeScavengerMission.CleanUp();
		if(activeSurvivorMission != null)
			activeSurvivorMission.CleanUp();
		if(activeWarlordMission != null)
			activeWarlordMission.CleanUp();
	}

    private int DetermineGoalAmount(int goalBase)
    {
        // The factor is 0.95 + 0.05 × cycle: 1.0 at cycle 1 and 1.1 at cycle 3, so base 40 gives
        // 44. The result is floored, so float rounding can leave it one below the exact product.
        return Mathf.FloorToInt((0.95f + 0.05f * PlayerProgressionKeeper.Instance.MissionProgression.Cycle) * goalBase);
    }

	// Properties
	public int SubsequentStartPoint
	{
		get { return subsequentStartPoint; }
	}

	public int MissionsDefLength
	{
		// Uses the scavenger list only; the other lists are assumed to match its length.
		get { return scavengerMissions.Length; }
	}

	public ScavengerMission ActiveScavengerMission
	{
		get { return activeScavengerMission; }
	}

	public SurvivorMission ActiveSurvivorMission
	{
		get { return activeSurvivorMission; }
	}

	public WarlordMission ActiveWarlordMission
	{
		get { return activeWarlordMission; }
	}

	// Getter methods
	public Mission GetMission(Mission.MissionType type)
	{
		// Stays null for a value outside the three types.
		Mission mission = null;

		switch(type)
		{
		case Mission.MissionType.Scavenger:
			mission = activeScavengerMission;
			break;
		case Mission.MissionType.Survivor:
			mission = activeSurvivorMission;
			break;
		case Mission.MissionType.Warlord:
			mission = activeWarlordMission;
			break;
		}

		return mission;
	}
}
