/*
 * Shows a localized, fading label when the player enters a new milestone, from the second one on,
 * or the last sector of a milestone. It hides the label on level start, at the first stage of
 * player death, and when the fade finishes. It derives from MonoBehaviour and subscribes directly
 * in OnEnable and OnDisable.
 */
using UnityEngine;

public class MilestoneHUD : MonoBehaviour 
{
	// openly accessible references
	public UILabel milestoneLabel;
	
	// private variables
	private GameObject milestoneLabelGo;
	private UITweener milestoneLabelTween;

	void Awake()
	{
		milestoneLabelGo = milestoneLabel.gameObject;
		// The label's TweenAlpha is cached once and rewound on each show.
		milestoneLabelTween = milestoneLabelGo.GetComponent<TweenAlpha>();
	}
	
	void OnEnable()
	{	
		GameManager.OnLevelStarted += OnLevelStarted;
		WarfareEventManager.OnPlayerDying += OnPlayerDying;
		GamePlayEventManager.OnPlayerEntersMilestone += OnPlayerEntersMilestone;
		GamePlayEventManager.OnPlayerEntersLastSectorOfMilestone += OnPlayerEntersLastSectorOfMilestone;
	}
	
	void OnDisable()
	{
		GameManager.OnLevelStarted -= OnLevelStarted;
		WarfareEventManager.OnPlayerDying -= OnPlayerDying;
		GamePlayEventManager.OnPlayerEntersMilestone -= OnPlayerEntersMilestone;
		GamePlayEventManager.OnPlayerEntersLastSectorOfMilestone -= OnPlayerEntersLastSectorOfMilestone;
	}
	
	// level setup
	private void OnLevelStarted()
	{
		milestoneLabelGo.SetActive(false);
	}
	
	// player events
	private void OnPlayerDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
	{
		if(stage == 0)
		{
			milestoneLabelGo.SetActive(false);
		}
	}
	
	// milestone events
	private void OnPlayerEntersMilestone(int milestone)
	{
		// Milestone 1 shows no warning; from 2 on, the number is passed into the localized text.
		if (milestone > 1)
		{
			milestoneLabelGo.SetActive(true);
			milestoneLabel.text = UIUtility.NguiLocalize("new_milestone_warning", UIUtility.LetterCase.Upper, milestone);
			
			milestoneLabelTween.ResetToBeginning();
			milestoneLabelTween.PlayForward();
		}
	}
	
	private void OnPlayerEntersLastSectorOfMilestone(int milestone)
	{
		milestoneLabelGo.SetActive(true);
		// Shown for every milestone, with no number in the text.
		milestoneLabel.text = UIUtility.NguiLocalize("danger_zone", UIUtility.LetterCase.Upper);
		
		milestoneLabelTween.ResetToBeginning();
		milestoneLabelTween.PlayForward();
	}
	
	// respond to tween events
	public void OnTweenEnd()
	{
		milestoneLabelGo.SetActive(false);
	}
}
