/// <summary>
/// Static event hub. Triggers do nothing while no handler is subscribed.
/// </summary>
public class MissionManager
{
	// Public events
	public delegate void MissionCompletedEvent(Mission.MissionType missionType);
	/// <summary>
	/// Raised by ForceComplete and by a paid Skip as well as by normal completion.
	/// </summary>
	public static event MissionCompletedEvent OnMissionCompleted;
    public static event MissionCompletedEvent OnMissionSkipFailed;

	// Trigger methods
	public static void TriggerMissionCompleted(Mission.MissionType missionType)
	{
		if(OnMissionCompleted != null)
			OnMissionCompleted(missionType);
	}

    public static void TriggerMissionSkipFailed(Mission.MissionType type)
    {
        if (OnMissionSkipFailed != null)
            OnMissionSkipFailed(type);
    }
}
