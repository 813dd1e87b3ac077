/*
 * Keeps a debug overlay in a label showing the sector name, the elapsed distance and a queue of
 * recent messages, fed by LanveRenLevelUtility.Debug events and two milestone events. A new
 * message is shown at once and starts the countdown if it is idle. Each time the countdown runs
 * out, the oldest message is dropped and the countdown restarts, until the queue is empty.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using static LanveRenLevelUtility;

public class OnScreenDebug : MonoBehaviour {
	public UILabel debugLabel;
	public float displayTime;
	
	private List<string> debugQueue;
	private CountdownTimer cdTimer;
	private StringBuilder stringBuilder;
	private bool isTimerOn;
	private string currentSectorName;
	private float elapsedDistance;
	
	void OnEnable() {
		LanveRenLevelUtility.Debug.OnLog += OnLog;
		LanveRenLevelUtility.Debug.OnLogSector +=OnLogSectorName;
		LanveRenLevelUtility.Debug.OnLogDistance += OnPlayerDistanceUpdate;
		
		GamePlayEventManager.OnPlayerEntersLastSectorOfMilestone += OnPlayerEntersLastSectorOfMilestone;
		GamePlayEventManager.OnPlayerEntersMilestone += OnPlayerEntersMilestone;
		
		debugQueue = new List<string>();
		stringBuilder = new StringBuilder();
		// Not started here; StartTimer arms it on the first logged message, with OnTimer as its
		// callback.
		cdTimer = new CountdownTimer(LanverenUtility.GenerateId(), displayTime, CountdownScope.Game, false, OnTimer);
	}
	
	private void OnPlayerDistanceUpdate(float newDistance) {
		elapsedDistance = newDistance;
		UpdateDisplay();
	}
	
	private void OnPlayerEntersMilestone(int newMilestone) {
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("Enter Milestone {0}", newMilestone);
		OnLog(sb.ToString());
	}
	
	private void OnPlayerEntersLastSectorOfMilestone(int newMilestone) {
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("Last of Milestone {0}", newMilestone);
		OnLog(sb.ToString());
	}
	
	private void StartTimer() {
		isTimerOn = true;
		cdTimer.Obsolete = false;
		cdTimer.Remaining = displayTime;
		TimerUtility.Instance.RegisterTimer(cdTimer);
	}
	
	/// <summary>
	/// Rebuilds the whole text on each call; the distance line appears only when the distance is
	/// above zero, and nothing is written outside debug builds.
	/// </summary>
	private void UpdateDisplay() {
		if (debugLabel != null && debugQueue != null && stringBuilder != null) {
			if (UnityEngine.Debug.isDebugBuild) {
				stringBuilder = new StringBuilder();
				stringBuilder.AppendLine(currentSectorName);
				if (elapsedDistance > 0) {
					stringBuilder.AppendLine(string.Format("Elapsed Distance: {0}", elapsedDistance.ToString()));
				}
				for (int i = 0; i < debugQueue.Count; i++) {
					stringBuilder.AppendLine(debugQueue[i]);
				}
				debugLabel.text = stringBuilder.ToString();	
			}
		}
	}
	
	/// <summary>
	/// With displayTime 2 and three messages logged together, they vanish at 2, 4 and 6 seconds;
	/// the firing at 8 finds the queue empty and clears isTimerOn, so the next OnLog restarts the
	/// cycle.
	/// </summary>
	private void OnTimer(string s) {
		if (debugQueue != null) {
			if (debugQueue.Count > 0) {
				debugQueue.RemoveAt(0);
				UpdateDisplay();
				StartTimer();	
			} else {
				isTimerOn = false;	
			}
		}
	}
	
	private void OnLogSectorName(string sectorName) {
		currentSectorName = sectorName;
		UpdateDisplay();
	}
	
	/// <summary>
	/// Only string messages are queued; other objects are ignored, as is any call made after
	/// OnDisable has nulled the queue.
	/// </summary>
	private void OnLog(object logMessage) {
		if (logMessage != null && debugQueue != null) {
			string s = logMessage as string;
			if (s != null) {
				debugQueue.Add(s.ToString());
				UpdateDisplay();
				if (!isTimerOn) {
					StartTimer();	
				}
			}
		}
	}
	
	void OnDisable() {
		LanveRenLevelUtility.Debug.OnLog -= OnLog;
		LanveRenLevelUtility.Debug.OnLogSector -= OnLogSectorName;
		LanveRenLevelUtility.Debug.OnLogDistance -= OnPlayerDistanceUpdate;
		
		GamePlayEventManager.OnPlayerEntersLastSectorOfMilestone -= OnPlayerEntersLastSectorOfMilestone;
		GamePlayEventManager.OnPlayerEntersMilestone -= OnPlayerEntersMilestone;
				
		// Queued lines are dropped here; OnEnable starts again with an empty queue and a new
		// timer.
		cdTimer = null;
		debugQueue = null;
	}
}
