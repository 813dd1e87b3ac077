/// <summary>
/// Snapshot taken at construction. Later changes to the mission do not reach it.
/// </summary>
public class MissionResult
{
	private string descKey;
	private string criteriaKey;
	private bool takesArgument;
	private bool showProgression;
	private Mission.MissionStatus status;
	private int trackedValue;
	private int goal;
	private bool completedInLastRun;
	

	public MissionResult(Mission mission)
	{
		this.descKey = mission.Info.DescKey;
		this.criteriaKey = mission.Info.CriteriaKey;
		this.takesArgument = mission.Info.TakesArgument;
		this.showProgression = mission.Info.ShowProgression;
		this.status = mission.Status;
		this.trackedValue = mission.TrackedValue;
		this.goal = mission.Goal;
		// Copied as it stood. ActivateMissions resets the mission's flag at the next level start,
		// not this copy.
		this.completedInLastRun = mission.CompletedInLastRun;
	}

	// Properties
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

	public Mission.MissionStatus Status
	{
		get { return status; }
	}
	
	public int TrackedValue
	{
		get { return trackedValue; }
	}

	public int Goal
	{
		get { return goal; }
	}

	public bool CompletedInLastRun
	{
		get { return completedInLastRun; }
	}
}
