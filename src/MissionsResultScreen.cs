/*
 * Shows the three active missions (scavenger, survivor, warlord) once the gunship explosion
 * animation ends, then fills their progress bars one after another. The explosion event snapshots
 * each active mission into a MissionResult, fills the labels and resets the bars, then plays the
 * panel tween forward; the forward tween end starts the chain. Each bar is driven by a timer: its
 * percentage callback fills the bar, and its end callback marks completion and starts the next
 * qualifying mission, always in scavenger, survivor, warlord order. The completion tween end
 * handlers show the rank-up window, and the click handler tweens out and hands over to the run
 * results screen.
 */
using UnityEngine;
using System;

public class MissionsResultScreen : MonoBehaviour {
	
	public GameObject panel;
	public GameObject newRankWindow;
	public UILabel newRank;
	
	public UILabel scavengerDescription;
	public UILabel scavengerCriteria;
	public UILabel scavengerProgress;
	
	public GameObject scavengerCompleteStatus;
	public GameObject scavengerActiveStatus;
	public UIProgressBar scavengerProgressBar;
	
	public UILabel survivorDescription;
	public UILabel survivorCriteria;
	public UILabel survivorProgress;
	
	public GameObject survivorCompleteStatus;
	public GameObject survivorActiveStatus;
	public UIProgressBar survivorProgressBar;
	
	public UILabel warlordDescription;
	public UILabel warlordCriteria;
	public UILabel warlordProgress;
	
	public GameObject warlordCompleteStatus;
	public GameObject warlordActiveStatus;
	public UIProgressBar warlordProgressBar;
	
	/// <summary>
	/// Timer length for a full bar; an unfinished mission gets a proportional share, e.g. 2 with 30
	/// of 60 tracked gives 2 × 0.5 = 1.
	/// </summary>
	public float fullProgressBarFillDuration = 2f;
	
	/// <summary>
	/// Snapshots built in PrepareMissionContents; every later step reads these rather than
	/// MissionSystem directly.
	/// </summary>
	private MissionResult scavenger;
	private MissionResult survivor;
	private MissionResult warlord;
	
	/// <summary>
	/// Set true by Activate and false by Deactivate so OnTweenEnd can tell a forward end from a
	/// reverse end.
	/// </summary>
	private bool isActive;
	private UITweener tween;
	
	private void Awake() {
		tween = panel.GetComponent<UITweener>();
	}
	
	private void OnEnable() {
		// Subscribed only while enabled and removed in OnDisable, so a disabled screen ignores the
		// explosion event.
		UIManager.OnGunshipExplosionAnimationEnded += OnGunshipExplosionAnimationEnded;
	}
	
	private void OnDisable() {
		UIManager.OnGunshipExplosionAnimationEnded -= OnGunshipExplosionAnimationEnded;
	}
	
	/// <summary>
	/// Stops the bar sound and reverses the tween, then raises the event that ResultsScreen listens
	/// to in order to show the run results.
	/// </summary>
	public void OnClickToRunResults() {
		Deactivate();
		UIManager.TriggerShowRunResults();
	}
	
	public void OnTweenEnd() {
		
		// Indicate to the rest of the UI that this UI is either deactivating or activating
		UIManager.TriggerActivateUI(true);
		
		// The panel is hidden only after the reverse tween ends, so the fade-out stays visible
		// until it finishes.
		if (isActive) {
			// if we're entering this screen, run the progression animations
			AnimateMissionProgressions();
		}
		else {
			// Both the input manager and ngui controllers require disabled UI elements to be active for some reason
			panel.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// The rank window is shown here only if neither later mission completed in this run, because
	/// that later mission's handler would show it; this way it opens once, from the last completion
	/// tween to play.
	/// </summary>
	public void OnTweenEndScavengerComplete() {
		scavengerActiveStatus.SetActive(false);
		
		if (MissionSystem.Instance.AllCompleted && !survivor.CompletedInLastRun && !warlord.CompletedInLastRun) {
			ShowNewRankWindow();
		}
	}
	
	public void OnTweenEndSurvivorComplete() {
		survivorActiveStatus.SetActive(false);
		
		if (MissionSystem.Instance.AllCompleted && !warlord.CompletedInLastRun) {
			ShowNewRankWindow();
		}
	}
	
	public void OnTweenEndWarlordComplete() {
		warlordActiveStatus.SetActive(false);
		
		if (MissionSystem.Instance.AllCompleted) {
			ShowNewRankWindow();
		}
	}
	
	
	// Events
	//----
	
	private void OnGunshipExplosionAnimationEnded() {
		
		// its the best place to prepair mission contents
		// because mission system has finished checking and updating missions
		PrepareMissionContents();
		
		Activate();
	}
	
	// Scavenger Callbacks
	//--
	private void OnTimerEndScavengerProgress(string timer) {
		
		// Marks scavenger complete if it is, then starts the next mission that passes the same
		// test as AnimateMissionProgressions, skipping survivor if it doesn't qualify; if neither
		// qualifies the chain ends here.
		OnTimerEndMissionProgress(scavenger, scavengerProgressBar, scavengerActiveStatus, scavengerCompleteStatus);
		
		if ((survivor.Status == Mission.MissionStatus.Completed && survivor.CompletedInLastRun) ||
		    (survivor.Status == Mission.MissionStatus.Active && survivor.ShowProgression)
		) {
			AnimateMissionProgression(survivor, survivorProgressBar,
			                          s => OnTimerEndSurvivorProgress(s),
			                          (s, f) => OnTimerPercentageSurvivorProgress(s, f)
			                          );
		}
		else if	((warlord.Status == Mission.MissionStatus.Completed && warlord.CompletedInLastRun) ||
		         (warlord.Status == Mission.MissionStatus.Active && warlord.ShowProgression)
		) {
			AnimateMissionProgression(warlord, warlordProgressBar,
			                          s => OnTimerEndWarlordProgress(s),
			                          (s, f) => OnTimerPercentageWarlordProgress(s, f)
			                          );
		}
	}
	
	private void OnTimerPercentageScavengerProgress(string timer, float perc) {
		OnTimerPercentageMissionProgress(scavenger, scavengerProgressBar, perc);
	}
	

	// Survivor Callbacks
	//--
	private void OnTimerEndSurvivorProgress(string timer) {
		
		// Same hand-off as the scavenger callback, but warlord is the only possible successor.
		OnTimerEndMissionProgress(survivor, survivorProgressBar, survivorActiveStatus, survivorCompleteStatus);
		
		if ((warlord.Status == Mission.MissionStatus.Completed && warlord.CompletedInLastRun) ||
		    (warlord.Status == Mission.MissionStatus.Active && warlord.ShowProgression)
		) {
			AnimateMissionProgression(warlord, warlordProgressBar,
			                          s => OnTimerEndWarlordProgress(s),
			                          (s, f) => OnTimerPercentageWarlordProgress(s, f)
			                          );
		}
	}
	
	private void OnTimerPercentageSurvivorProgress(string timer, float perc) {
		OnTimerPercentageMissionProgress(survivor, survivorProgressBar, perc);
	}
	
	
	// Warlord Callbacks
	//--
	private void OnTimerEndWarlordProgress(string timer) {
		
		// Warlord is last in the chain, so nothing is started after it.
		OnTimerEndMissionProgress(warlord, warlordProgressBar, warlordActiveStatus, warlordCompleteStatus);
	}
	
	private void OnTimerPercentageWarlordProgress(string timer, float perc) {
		OnTimerPercentageMissionProgress(warlord, warlordProgressBar, perc);
	}
	
	
	// Internals
	//----
	
	private void Activate() {
		// Input is locked here and released by OnTweenEnd when the tween finishes.
		UIManager.TriggerActivateUI(false);
		isActive = true;
		panel.SetActive(true);
		tween.PlayForward();
		
		// Saved after the snapshots are taken, so the snapshots keep this run's completion flags.
		MissionSystem.Instance.SaveMissions();
	}
	
	private void Deactivate() {
		// Stops any bar-fill sound still playing before the screen tweens out.
		SoundEventManager.TriggerMissionProgressBarStop();
		isActive = false;
		tween.PlayReverse();
	}
	
	private void ShowNewRankWindow() {
		// The new rank shown is the player's progression multiplier.
		newRank.text = PlayerProgressionKeeper.Instance.Progression.Multiplier.ToString();
		newRankWindow.SetActive(true);
		
		SoundEventManager.TriggerRankUp();
		
		// Active missions are advanced first and the snapshots rebuilt afterwards, so the labels
		// show the new missions.
		MissionSystem.Instance.AdvanceActiveMissions();
		PrepareMissionContents();
	}
	
	private void AnimateMissionProgressions() {
		
		// A mission animates if it completed in this run, or if it is still active and shows
		// progression; missions finished earlier are skipped. Only the first qualifying mission
		// starts here, and the others follow through the timer end callbacks.
		if (( scavenger.Status == Mission.MissionStatus.Completed && scavenger.CompletedInLastRun ) ||
		    ( scavenger.Status == Mission.MissionStatus.Active && scavenger.ShowProgression )
		) {
			
			AnimateMissionProgression(scavenger, scavengerProgressBar,
				                      s => OnTimerEndScavengerProgress(s),
				                      (s, f) => OnTimerPercentageScavengerProgress(s, f)
				                      );
		}
		else if (( survivor.Status == Mission.MissionStatus.Completed && survivor.CompletedInLastRun ) ||
		 		 ( survivor.Status == Mission.MissionStatus.Active && survivor.ShowProgression )
		) {

			AnimateMissionProgression(survivor, survivorProgressBar,
				                      s => OnTimerEndSurvivorProgress(s),
				                      (s, f) => OnTimerPercentageSurvivorProgress(s, f)
				                      );
		}
		else if (( warlord.Status == Mission.MissionStatus.Completed && warlord.CompletedInLastRun ) ||
		   	 	 ( warlord.Status == Mission.MissionStatus.Active && warlord.ShowProgression )
		) {

			AnimateMissionProgression(warlord, warlordProgressBar,
				                      s => OnTimerEndWarlordProgress(s),
				                      (s, f) => OnTimerPercentageWarlordProgress(s, f)
				                      );
		}
		
	}
	
	/// <summary>
	/// A completed mission fills the whole bar over the full duration; otherwise the time is cut by
	/// tracked/goal, e.g. duration 2 with 3 of 4 tracked gives 1.5. The timer is level-scoped, and
	/// the caller uses the end callback to chain to the next mission.
	/// </summary>
	private void AnimateMissionProgression(MissionResult mission, UIProgressBar progressBar, System.Action<string> timerEndCallback, System.Action<string, float> timerPercentageCallback) {
		
		float timerEnd;
		
		if (mission.Status == Mission.MissionStatus.Completed) {
			timerEnd = fullProgressBarFillDuration;
		}
		else {
			timerEnd = fullProgressBarFillDuration * ((float)mission.TrackedValue / (float)mission.Goal);
		}
		
		TimerUtility.Instance.RegisterTimer(
			timerEnd, CountdownScope.Level,
			timerEndCallback,
			timerPercentageCallback
			);
	}
	
	
	private void PrepareMissionContents() {
		// Rebuilt on each explosion event and again after a rank-up.
		scavenger = new MissionResult( MissionSystem.Instance.ActiveScavengerMission );
		survivor = new MissionResult( MissionSystem.Instance.ActiveSurvivorMission );
		warlord = new MissionResult( MissionSystem.Instance.ActiveWarlordMission );
		
		PrepareMissionContent(scavenger, scavengerDescription, scavengerCriteria, scavengerProgress, scavengerCompleteStatus, scavengerActiveStatus, scavengerProgressBar);
		PrepareMissionContent(survivor, survivorDescription, survivorCriteria, survivorProgress, survivorCompleteStatus, survivorActiveStatus, survivorProgressBar);
		PrepareMissionContent(warlord, warlordDescription, warlordCriteria, warlordProgress, warlordCompleteStatus, warlordActiveStatus, warlordProgressBar);
	}
	
	private void PrepareMissionContent(MissionResult mission, UILabel description,  UILabel criteria, UILabel progress, GameObject completeStatus, GameObject activeStatus, UIProgressBar progressBar) {
		// Missions that take an argument pass their goal into the localized description.
		if (mission.TakesArgument) {
			description.text = UIUtility.NguiLocalize(mission.DescKey, UIUtility.LetterCase.Upper, mission.Goal);
		} else {
			description.text = UIUtility.NguiLocalize(mission.DescKey, UIUtility.LetterCase.Upper);
		}
		criteria.text = UIUtility.NguiLocalize(mission.CriteriaKey, UIUtility.LetterCase.Upper);
		if ( mission.ShowProgression ) {
			// Builds text such as "3 / 4" from the tracked value and the goal.
			var sb = new System.Text.StringBuilder(3);
			sb.Append( mission.TrackedValue ).Append(" / ").Append( mission.Goal );
			progress.text = sb.ToString();
		}
		else {
			progress.text = String.Empty;
		}
		
		// Active and standby missions start from an empty bar with the active status shown. A
		// mission completed in this run does too, so the animation can fill the bar and play the
		// completion tweens. A mission completed earlier is shown full and complete straight away.
		if (mission.Status == Mission.MissionStatus.Active || mission.Status == Mission.MissionStatus.StandBy) {
			completeStatus.SetActive(false);
			activeStatus.SetActive(true);
			progressBar.value = 0;
		} else if (mission.CompletedInLastRun) {
			completeStatus.SetActive(false);
			activeStatus.SetActive(true);
			progressBar.value = 0;
		} else {
			completeStatus.SetActive(true);
			activeStatus.SetActive(false);
			progressBar.value = 1;
		}
	}
	
	
	/// <summary>
	/// Acts only on completed missions. It pins the bar at 1, plays the active status tween
	/// forward, and reveals and tweens in the complete status. An unfinished mission keeps its
	/// partial bar value.
	/// </summary>
	private void OnTimerEndMissionProgress(MissionResult mission, UIProgressBar progressBar, GameObject activeStatus, GameObject completeStatus) {
		
		if (mission.Status == Mission.MissionStatus.Completed)
		{
			progressBar.value = 1;
			
			UITweener activeTweener = activeStatus.GetComponent<UITweener>();
			activeTweener.PlayForward();
			
			completeStatus.SetActive(true);
			UITweener completeTween = completeStatus.GetComponent<UITweener>();
			completeTween.PlayForward();
		}
	}
	
	/// <summary>
	/// The bar value is the target multiplied by the timer percentage, with a target of 1 for
	/// completed missions and tracked/goal otherwise; e.g. 3 of 4 at perc 0.5 gives 0.375. Mode
	/// numbers the mission (1 scavenger, 2 survivor, 3 warlord) for the completion sound, which
	/// plays only when perc equals 1.
	/// </summary>
	private void OnTimerPercentageMissionProgress(MissionResult mission, UIProgressBar progressBar, float perc) {
		
		float val;
		
		if (mission.Status == Mission.MissionStatus.Completed)
		{
			val = 1;
			
			int mode = 0;
			if(mission == warlord) {
				mode = 3;
			}
			if(mission == survivor) {
				mode = 2;
			}
			if(mission == scavenger) {
				mode = 1;
			}
			if (perc == 1) {
				SoundEventManager.TriggerMissionProgressBarReachedCompletion (mode);
			}
		} else {
			val = (float)mission.TrackedValue / (float)mission.Goal;
		}
		progressBar.value = val * perc;
		
		SoundEventManager.TriggerMissionProgressBarUpdate(perc, progressBar.value);
	}
}
