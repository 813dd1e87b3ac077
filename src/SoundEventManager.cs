/*
 * Use this script to send events for sound about game state and options update events,
 * or if certain gameplay events occur, should trigger sound without any particular
 * scripting requirement.
 */

using UnityEngine;

/// <summary>
/// Static events, so subscribers must unsubscribe themselves; the class holds them alive otherwise.
/// </summary>
public class SoundEventManager : MonoBehaviour {
	
	public delegate void GenericSoundEvent();
	public static event GenericSoundEvent OnMissionProgressBarStart;
	public static event GenericSoundEvent OnMissionProgressBarStop;
	public static event GenericSoundEvent OnRankUp;
	
	public delegate void OnMissionProgressBarReachedCompletionEvent(int missionType);
	public static event OnMissionProgressBarReachedCompletionEvent OnMissionProgressBarReachedCompletion;
	
	public delegate void GenericPercentageEvent(float percentage, float fillAmount);
	public static event GenericPercentageEvent OnMissionProgressBarUpdate;
	
	/// <summary>
	/// Each trigger does nothing when there are no subscribers. A handler that throws stops the
	/// listeners after it from running.
	/// </summary>
	public static void TriggerRankUp()
	{
		if(OnRankUp!=null)
			OnRankUp();
	}
	
	public static void TriggerMissionProgressBarReachedCompletion(int mission)
	{
		if(OnMissionProgressBarReachedCompletion!=null)
			OnMissionProgressBarReachedCompletion(mission);
	}
	
	public static void TriggerMissionProgressBarStart()
	{
		if(OnMissionProgressBarStart!=null)
			OnMissionProgressBarStart();
	}
	
	public static void TriggerMissionProgressBarStop()
	{
		if(OnMissionProgressBarStop!=null)
			OnMissionProgressBarStop();
	}
	
	/// <summary>
	/// Forwards both values unchanged; their ranges are decided by the caller.
	/// </summary>
	public static void TriggerMissionProgressBarUpdate(float percentage, float fillAmount)
	{
		if(OnMissionProgressBarUpdate!=null)
			OnMissionProgressBarUpdate(percentage, fillAmount);
	}
}
