/*
 * Fills the pause screen each time it is enabled. It shows the higher of the saved best score and
 * the current run's score, plus the description, criteria, progress and status of the three active
 * missions, read straight from MissionSystem. The exit button marks the level finished and returns
 * to the main menu.
 */
using UnityEngine;
using System;

public class PauseHUD : MonoBehaviour {
	
	public UILabel highestscore;
	
	public UILabel scavengerDescription;
	public UILabel scavengerCriteria;
	public UILabel scavengerProgress;
	public UILabel scavengerStatus;
	
	public UILabel survivorDescription;
	public UILabel survivorCriteria;
	public UILabel survivorProgress;
	public UILabel survivorStatus;
	
	public UILabel warlordDescription;
	public UILabel warlordCriteria;
	public UILabel warlordProgress;
	public UILabel warlordStatus;
	
	private ScavengerMission scavenger;
	private SurvivorMission survivor;
	private WarlordMission warlord;
	
	private void OnEnable() {
		
		// The score label is optional and is left untouched if it isn't assigned. Showing the
		// larger value means a run that already beats the saved best displays its own score.
		if(highestscore != null) {
			int savedHighestScore = PlayerProgressionKeeper.Instance.Score.HighestScore;
			int currentRunScore = PlayerProgressionKeeper.Instance.LevelScore;
			highestscore.text = (savedHighestScore > currentRunScore) ? savedHighestScore.ToString() : currentRunScore.ToString() ;
		}
		
		scavenger = MissionSystem.Instance.ActiveScavengerMission;
		survivor = MissionSystem.Instance.ActiveSurvivorMission;
		warlord = MissionSystem.Instance.ActiveWarlordMission;
		
		PrepareMissionContent(scavenger, scavengerDescription, scavengerCriteria, scavengerProgress, scavengerStatus);
		PrepareMissionContent(survivor, survivorDescription, survivorCriteria, survivorProgress, survivorStatus);
		PrepareMissionContent(warlord, warlordDescription, warlordCriteria, warlordProgress, warlordStatus);
	}
	
	public void OnExitRunClicked() {
		// Locks UI input before the level-finished and return-to-menu events are raised.
		UIManager.TriggerActivateUI(false);
		
		GameManager.TriggerLevelFinished(true);
		GameManager.TriggerReturnToMainMenu();
	}
	
	private void PrepareMissionContent(Mission mission, UILabel description,  UILabel criteria, UILabel progress, UILabel status) {
		if (mission.TakesArgument) {
			// Missions that take an argument pass their goal into the localized description.
			description.text = UIUtility.NguiLocalize(mission.DescKey, UIUtility.LetterCase.Upper, mission.Goal);
		} else {
			description.text = UIUtility.NguiLocalize(mission.DescKey, UIUtility.LetterCase.Upper);
		}
		criteria.text = UIUtility.NguiLocalize(mission.CriteriaKey, UIUtility.LetterCase.Upper);
		
		// Only Active missions show "tracked / goal" progress and the in-progress status; any
		// other status, standby included, is labelled completed with no progress text.
		if (mission.Status == Mission.MissionStatus.Active) {
			if (mission.ShowProgression) {
				var sb = new System.Text.StringBuilder(3);
				sb.Append(mission.TrackedValue).Append(" / ").Append(mission.Goal);
				progress.text = sb.ToString();
			}
			else {
				progress.text = String.Empty;
			}
			status.text = UIUtility.NguiLocalize("in_progress", UIUtility.LetterCase.Upper);
		} else {
			progress.text = String.Empty;
			status.text = UIUtility.NguiLocalize("completed", UIUtility.LetterCase.Upper);
		}
	}
}
