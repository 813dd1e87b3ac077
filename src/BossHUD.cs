/*
 * Drives the boss banners during a level: a warning, an incoming-boss label, the boss name and,
 * after a kill, a reward text followed by reward amounts. WarfareEventManager's boss-entering and
 * boss-killed events start these sequences, and each element then moves on through its public
 * tween-end handler and level-scoped timers from TimerUtility. The incoming, name, reward-text and
 * rewards elements each keep an active flag that tells a forward tween end, which schedules a hide
 * timer, from a reverse end, which hides the object. Once the incoming-boss label hides, lastBoss
 * is moved to the stage after warningStage, so OnBossEntering must have run first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BossHUD : BaseHUD {	
	public UILabel bossName;
	public UILabel incomingBoss;
	public UILabel bossRewardText;
	public GameObject bossRewards;
	public UILabel bossWarning;

	public UILabel r1Amount;
	public UILabel r3Amount;
	
	/// <summary>
	/// Flicker rule in OnFlickerTimer: even calls hide the warning and odd calls show it, ending
	/// once halfFlickerIntervalCount / 2 exceeds warningFlickerCount - 1; with 5, the 11th call
	/// (count 10) hides it for good and advances the boss.
	/// </summary>
	public int warningFlickerCount = 5;
	public float warningFlickerInterval = 0.2f;
	public float incomingBossWarningDuration = 2.0f;
	/// <summary>
	/// Stage numbers compared against those passed to OnBossEntering; any other stage only records
	/// the boss.
	/// </summary>
	public int warningStage = 0;
	public int nameStage = 2;
	public float showNameDuration = 2.0f;
	public float showRewardDuration = 5.0f;
	public float delayBeforeRewardAmount = 1.0f;
	
	private int halfFlickerIntervalCount = 0;
	private Boss lastBoss = null;
	private UITweener bossNameTween;
	private UITweener incomingBossColorTween;
	private UITweener incomingBossScaleTween;
	private UITweener bossWarningTween;
	private UITweener bossRewardTextTween;
	private UITweener bossRewardsTween;
	private bool incomingBossActive = false;
	private bool bossNameActive = false;
	private bool bossRewardTextActive = false;
	private bool bossRewardsActive = false;
	
	private GameObject bossNameGo;
	private GameObject incomingBossGo;	
	private GameObject bossWarningGo;
	private GameObject bossRewardTextGo;

	private void Awake() {
		bossNameGo = bossName.gameObject;
		incomingBossGo = incomingBoss.gameObject;
		bossRewardTextGo = bossRewardText.gameObject;
		bossWarningGo = bossWarning.gameObject;
		
		bossNameTween = bossNameGo.GetComponent<UITweener>();
		incomingBossColorTween = incomingBossGo.GetComponent<TweenColor>();
		incomingBossScaleTween = incomingBossGo.GetComponent<TweenScale>();
		bossWarningTween = bossWarningGo.GetComponent<UITweener>();
		bossRewardTextTween = bossRewardTextGo.GetComponent<UITweener>();
		bossRewardsTween = bossRewards.GetComponent<UITweener>();	
	}
	
	protected override void InitializeStartValues() {
		// Hides every banner and clears the flags and flicker count, so a level never starts
		// partway through a sequence left over from the previous one.
		bossNameGo.SetActive(false);
		incomingBossGo.SetActive(false);
		bossRewardTextGo.SetActive(false);
		bossRewards.SetActive(false);
		bossWarningGo.SetActive(false);
		
		incomingBossActive = false;
		bossNameActive = false;
		bossRewardTextActive = false;
		bossRewardsActive = false;
		halfFlickerIntervalCount = 0;
		
		lastBoss = null;
	}
	
	protected override void RegisterLevelEventHandlers() {
		WarfareEventManager.OnBossEntering += OnBossEntering;
		WarfareEventManager.OnBossKilled += OnBossKilled;
	}
	
	protected override void DeregisterLevelEventHandlers() {
		WarfareEventManager.OnBossEntering -= OnBossEntering;
		WarfareEventManager.OnBossKilled -= OnBossKilled;
	}
	
	public void OnTweenEndBossWarning() {
		bossWarningGo.SetActive(false);
		incomingBossGo.SetActive(true);
		// Scale is rewound before playing, so each appearance starts from its initial size.
		incomingBossScaleTween.ResetToBeginning();		
		incomingBossColorTween.PlayForward();
		incomingBossScaleTween.PlayForward();
		incomingBossActive = true;
	}
	
	public void OnTweenEndIncomingBoss() {
		// The flag is false only after OnIncomingBossTimer has reversed the color tween, so this
		// branch handles the end of the fade-out and the other handles the end of the fade-in.
		if (!incomingBossActive) {
			incomingBossGo.SetActive(false);
			
			// Proceed to boss entering with text and sound fx.
			lastBoss.NextEnteringStage(warningStage + 1);
		} else {
			// Keeps the label up for incomingBossWarningDuration before OnIncomingBossTimer starts
			// the fade.
			TimerUtility.Instance.RegisterTimer(incomingBossWarningDuration, CountdownScope.Level, s => OnIncomingBossTimer(s));
		}
	}
	
	public void OnTweenEndBossName() {
		if (bossNameActive) {
			TimerUtility.Instance.RegisterTimer(showNameDuration, CountdownScope.Level, s => OnNameTimer(s));	
		} else {
			bossNameGo.SetActive(false);
		}
	}
	
	public void OnTweenEndBossRewardText() {
		if (bossRewardTextActive) {
			// Reward amounts appear only after delayBeforeRewardAmount; OnRewardDelayEnded then
			// shows and tweens the rewards group.
			TimerUtility.Instance.RegisterTimer(delayBeforeRewardAmount, CountdownScope.Level, s => OnRewardDelayEnded(s));				
		} else {
			bossRewardTextGo.SetActive(false);
		}
	}
	
	public void OnTweenEndBossRewards() {
		if (bossRewardsActive) {
			TimerUtility.Instance.RegisterTimer(showRewardDuration, CountdownScope.Level, s => OnRewardTimer(s));				
		} else {
			bossRewards.SetActive(false);
		}
	}
	
	/// <summary>
	/// This is the handler method that is to be called as soon as a boss of any type
	/// enters the game. Depending on the stage it displays the boss warning or the boss name.
	/// </summary>
	private void OnBossEntering(WarfareEntity entity, int stage) {
		Boss boss = entity as Boss;
		
		lastBoss = boss;
		
		if (stage == warningStage) {
			bossWarningGo.SetActive(true);
			bossWarningTween.ResetToBeginning();
			bossWarningTween.PlayForward();
		} else if (stage == nameStage) {
			bossNameGo.SetActive(true);

			string bossNameLocZ = null;
			// Maps each boss type to a localization key; a type not listed throws
			// ArgumentException, so a new boss type needs a case here.
			switch (boss.BossType) {
			case Warfare.BossType.BlackSpear:
				bossNameLocZ = "boss_name_blackspear";
				break;
			case Warfare.BossType.Bulwark:
				bossNameLocZ = "boss_name_bulwark";
				break;
			case Warfare.BossType.Corruptor:
				bossNameLocZ = "boss_name_corruptor";
				break;
			case Warfare.BossType.GiantHornet:
				bossNameLocZ = "boss_name_giant_hornet";
				break;
			case Warfare.BossType.Punchbag:
				bossNameLocZ = "boss_name_punchbag";
				break;
			case Warfare.BossType.WorldOfPain:
				bossNameLocZ = "boss_name_wop";
				break;
			default:
				throw new System.ArgumentException("Boss name not found.");
			}
			bossName.text = UIUtility.NguiLocalize(bossNameLocZ, UIUtility.LetterCase.Upper);
			bossNameTween.PlayForward();
			// Setting the flag makes OnTweenEndBossName start the showNameDuration timer instead
			// of hiding the label.
			bossNameActive = true;
		}
	}
	
    private void OnBossKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker,
        Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers) {
        bossRewardTextGo.SetActive(true);
		bossRewardTextTween.PlayForward();
		bossRewardTextActive = true;
	}
	
	private void OnFlickerTimer(string timer) {
		if (halfFlickerIntervalCount / 2 > warningFlickerCount - 1) {
			halfFlickerIntervalCount = 0;
			// Flickering is over		
			bossWarningGo.SetActive(false);
			
			// Proceed to boss entering with text and sound fx.
			lastBoss.NextEnteringStage(warningStage + 1);
		} else if (halfFlickerIntervalCount % 2 == 0) {
			bossWarningGo.SetActive(false);
			halfFlickerIntervalCount++;
		} else {
			bossWarningGo.SetActive(true);
			halfFlickerIntervalCount++;
		}
	}
	
	private void OnIncomingBossTimer(string timer) {
		incomingBossColorTween.PlayReverse();
		incomingBossActive = false;
	}
	
	private void OnNameTimer(string timer) {
		bossNameTween.PlayReverse();
		bossNameActive = false;
	}
	
	private void OnRewardDelayEnded(string timer) {
		bossRewards.SetActive(true);
		// Amounts are read when the delay ends, after the kill, from PlayerProgressionKeeper's
		// last boss yields.
		r1Amount.text = PlayerProgressionKeeper.Instance.LastBossR1Yield.ToString();
		r3Amount.text = PlayerProgressionKeeper.Instance.LastBossR3Yield.ToString();
		bossRewardsTween.PlayForward();
		bossRewardsActive = true;
	}
	
	private void OnRewardTimer(string timer) {
		// Both reward tweens reverse together; clearing their flags makes the tween-end handlers
		// hide the objects instead of rescheduling timers.
		bossRewardTextTween.PlayReverse();
		bossRewardTextActive = false;
		bossRewardsTween.PlayReverse();	
		bossRewardsActive = false;
	}	
}
