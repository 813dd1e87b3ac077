/// <summary>
/// Describes one parsed mission definition. Fields that the chosen constructor does not set keep
/// their enum zero value.
/// </summary>
public class MissionInfo
{
	/// <summary>
	/// Index into the definition arrays. It is compared with MissionTrackee.Mission to decide
	/// whether saved progress belongs to this mission.
	/// </summary>
	private int activeMission;
	
	private Mission.MissionType missionType;

	private string descKey;
	private string criteriaKey;

	private bool takesArgument;
	private bool showProgression;

	private Mission.ObjectiveType objectiveType;
	private Mission.Lifetime lifetimeType;
	private Mission.Period periodType;
	private Mission.Amount amountType;

	/// <summary>
	/// Already multiplied by the cycle factor in MissionSystem.DetermineGoalAmount.
	/// </summary>
	private int amount;
	
	private Mission.Variable variable;
	private Upgrade.UpgradeType upgradeType;
	
	private Mission.Criteria criteria;

	private Mission.Weapon weaponType;
	private Warfare.BossType bossType;
	private Warfare.EnemyType enemyType;

	/// <summary>
	/// Base form used by Survivor missions and by Scavenger missions whose variable is not Upgrade.
	/// Upgrade, criteria, weapon, boss and enemy stay at zero values, which are Criteria.None and
	/// Weapon.Any.
	/// </summary>
	public MissionInfo(int activeMission, Mission.MissionType type, string descKey, string criteriaKey, bool takesArgument, bool showProgression, Mission.ObjectiveType objectiveType, Mission.Lifetime lifetimeType, Mission.Period periodType, Mission.Amount amountType, int amount, Mission.Variable variable)
	{
		this.activeMission = activeMission;
		this.missionType = type;
		this.descKey = descKey;
		this.criteriaKey = criteriaKey;
		this.takesArgument = takesArgument;
		this.showProgression = showProgression;
		this.objectiveType = objectiveType;
		this.lifetimeType = lifetimeType;
		this.periodType = periodType;
		this.amountType = amountType;
		this.amount = amount;
		this.variable = variable;
	}

	/// <summary>
	/// Used when the Scavenger variable is Upgrade. The upgrade type comes from field 11 of the
	/// definition.
	/// </summary>
	public MissionInfo(int activeMission, Mission.MissionType type, string descKey, string criteriaKey, bool takesArgument, bool showProgression, Mission.ObjectiveType objectiveType, Mission.Lifetime lifetimeType, Mission.Period periodType, Mission.Amount amountType, int amount, Mission.Variable variable, Upgrade.UpgradeType upgradeType)
	{
		this.activeMission = activeMission;
		this.missionType = type;
		this.descKey = descKey;
		this.criteriaKey = criteriaKey;
		this.takesArgument = takesArgument;
		this.showProgression = showProgression;
		this.objectiveType = objectiveType;
		this.lifetimeType = lifetimeType;
		this.periodType = periodType;
		this.amountType = amountType;
		this.amount = amount;
		this.variable = variable;
		this.upgradeType = upgradeType;
	}

	/// <summary>
	/// Warlord missions whose variable is neither Boss nor Enemy.
	/// </summary>
	public MissionInfo(int activeMission, Mission.MissionType type, string descKey, string criteriaKey, bool takesArgument, bool showProgression, Mission.ObjectiveType objectiveType, Mission.Lifetime lifetimeType, Mission.Period periodType, Mission.Amount amountType, int amount, Mission.Variable variable, Mission.Criteria criteria, Mission.Weapon weaponType)
	{
		this.activeMission = activeMission;
		this.missionType = type;
		this.descKey = descKey;
		this.criteriaKey = criteriaKey;
		this.takesArgument = takesArgument;
		this.showProgression = showProgression;
		this.objectiveType = objectiveType;
		this.lifetimeType = lifetimeType;
		this.periodType = periodType;
		this.amountType = amountType;
		this.amount = amount;
		this.variable = variable;
		this.criteria = criteria;
		this.weaponType = weaponType;
	}

	/// <summary>
	/// Warlord missions whose variable is Boss. EnemyType stays at its zero value.
	/// </summary>
	public MissionInfo(int activeMission, Mission.MissionType type, string descKey, string criteriaKey, bool takesArgument, bool showProgression, Mission.ObjectiveType objectiveType, Mission.Lifetime lifetimeType, Mission.Period periodType, Mission.Amount amountType, int amount, Mission.Variable variable, Mission.Criteria criteria, Mission.Weapon weaponType, Warfare.BossType bossType)
	{
		this.activeMission = activeMission;
		this.missionType = type;
		this.descKey = descKey;
		this.criteriaKey = criteriaKey;
		this.takesArgument = takesArgument;
		this.showProgression = showProgression;
		this.objectiveType = objectiveType;
		this.lifetimeType = lifetimeType;
		this.periodType = periodType;
		this.amountType = amountType;
		this.amount = amount;
		this.variable = variable;
		this.criteria = criteria;
		this.weaponType = weaponType;
		this.bossType = bossType;
	}

	/// <summary>
	/// Warlord missions whose variable is Enemy. BossType stays at its zero value.
	/// </summary>
	public MissionInfo(int activeMission, Mission.MissionType type, string descKey, string criteriaKey, bool takesArgument, bool showProgression, Mission.ObjectiveType objectiveType, Mission.Lifetime lifetimeType, Mission.Period periodType, Mission.Amount amountType, int amount, Mission.Variable variable, Mission.Criteria criteria, Mission.Weapon weaponType, Warfare.EnemyType enemyType)
	{
		this.activeMission = activeMission;
		this.missionType = type;
		this.descKey = descKey;
		this.criteriaKey = criteriaKey;
		this.takesArgument = takesArgument;
		this.showProgression = showProgression;
		this.objectiveType = objectiveType;
		this.lifetimeType = lifetimeType;
		this.periodType = periodType;
		this.amountType = amountType;
		this.amount = amount;
		this.variable = variable;
		this.criteria = criteria;
		this.weaponType = weaponType;
		this.enemyType = enemyType;
	}

	// Properties
	public int ActiveMission
	{
		get { return activeMission; }
	}

	public Mission.MissionType MissionType
	{
		get { return missionType; }
	}

	public string DescKey
	{
		get { return descKey; }
	}
	
	public string CriteriaKey
	{
		get { return criteriaKey; }
	}
	
	public bool TakesArgument
	{
		get { return takesArgument; }
	}

	public bool ShowProgression
	{
		get { return showProgression; }
	}

	public Mission.ObjectiveType ObjectiveType
	{
		get { return objectiveType; }
	}

	public Mission.Lifetime LifetimeType
	{
		get { return lifetimeType; }
	}

	public Mission.Period PeriodType
	{
		get { return periodType; }
	}

	public Mission.Amount AmountType
	{
		get { return amountType; }
	}
	
	public int Amount
	{
		get { return amount; }
	}

	public Mission.Variable Variable
	{
		get { return variable; }
	}

	public Upgrade.UpgradeType UpgradeType
	{
		get { return upgradeType; }
	}

	public Mission.Criteria Criteria
	{
		get { return criteria; }
	}

	public Mission.Weapon WeaponType
	{
		get { return weaponType; }
	}
	
	public Warfare.BossType BossType
	{
		get { return bossType; }
	}

	public Warfare.EnemyType EnemyType
	{
		get { return enemyType; }
	}
}
