using UnityEngine;

/// <summary>
/// Made by TimerUtility on first use, on its own GameObject kept across scene loads; it ticks the
/// timers once a frame.
/// </summary>
public class TimerUtilityDriver : MonoBehaviour
{
	void Update()
	{
		TimerUtility.Instance.Tick(Time.deltaTime);
	}
}
