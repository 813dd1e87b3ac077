/*
 * Static event hub between game code and the UI: callers use a Trigger method, which raises the
 * matching static event if anything is subscribed and otherwise does nothing. The events are
 * declared with the event keyword, so code outside this class can only add and remove handlers.
 * The Trigger methods are therefore the only way to raise them, and each event has exactly one.
 * Player and enemy variants share Trigger names and differ by overload; the WarfareEntity versions
 * raise the separate OnEnemy events.
 */
using UnityEngine;
using System;

/// <summary>
/// This is a plain class with only static members, not a MonoBehaviour, so it needs no scene
/// object. Static events last for the whole run, so handlers stay attached across scene loads until
/// their owners remove them.
/// </summary>
public class UIManager {

	#region Delegate
	/// <summary>
	/// Carries one flag, forwarded unchanged: TriggerActivateUI passes activate and
	/// TriggerChangeBatteryMode passes save.
	/// </summary>
	public delegate void OnToggleEvent(bool toggleSwitch);
	/// <summary>
	/// Names the enemy plus one value, and is used for enemy shield and hitpoint partial updates.
	/// </summary>
	public delegate void OnEnemyFloatEvent(WarfareEntity enemy, float percentage);
	public delegate void OnEnemyTrackingEvent(WarfareEntity enemy);
	/// <summary>
	/// Gives listeners a targeted enemy's hitpoint value, its shield flag and its shield value in a
	/// single call.
	/// </summary>
	public delegate void OnEnemyVitalEvent(WarfareEntity enemy, float hitpointPercentage, bool hasShield, float shieldPercentage);
	public delegate void OnFloatEvent(float f);
	public delegate void OnMissionNotificationEvent(Mission.MissionType type);
	/// <summary>
	/// Amounts are plain ints passed through without checks, so zero and negative values reach
	/// listeners as given.
	/// </summary>
	public delegate void OnResourceAmountChangedEvent(int changeAmount);
	/// <summary>
	/// Also used by OnNewHighscore, where TriggerNewHighscore puts the score itself in the
	/// changeAmount slot.
	/// </summary>
	public delegate void OnScoreChangedEvent(int changeAmount);
	public delegate void OnVolumeChangedEvent(bool on, float val);
	/// <summary>
	/// Has no payload and is used by every parameterless notification below.
	/// </summary>
	public delegate void OnTrackingEvent();
	#endregion
	
	#region Event
	/// <summary>
	/// Each event is static, so there is one shared handler list per event for the whole program.
	/// </summary>
	public static event OnToggleEvent OnActivateUI;
	public static event OnToggleEvent OnBatterySaveChange;
	public static event OnScoreChangedEvent OnScoreChanged;
	public static event OnScoreChangedEvent OnNewHighscore;
	public static event OnResourceAmountChangedEvent OnR1AmountChangedEvent;
	public static event OnResourceAmountChangedEvent OnR1BankAmountChangedEvent;
	public static event OnResourceAmountChangedEvent OnR3AmountChangedEvent;
	public static event OnResourceAmountChangedEvent OnR3BankAmountChangedEvent;
	public static event OnResourceAmountChangedEvent OnR4BankAmountChangedEvent;
	
	public static event OnTrackingEvent OnShieldFull;
	public static event OnTrackingEvent OnShieldDepleted;
	public static event OnTrackingEvent OnHitpointFull;
	public static event OnTrackingEvent OnHitpointDepleted;
	public static event OnTrackingEvent OnGatlingInactive;
	public static event OnTrackingEvent OnGatlingOverheated;
	public static event OnTrackingEvent OnPounderReady;
	public static event OnTrackingEvent OnTargetCleared;
	public static event OnTrackingEvent OnStartActionLevelAnimationStarted;
	public static event OnTrackingEvent OnStartActionLevelAnimationEnded;
	public static event OnTrackingEvent OnGunshipExplosionAnimationEnded;
	public static event OnTrackingEvent OnShowRunResults;
	public static event OnTrackingEvent OnHeadstartActivated;
	public static event OnTrackingEvent OnScoreMultiplierActivated;
	public static event OnTrackingEvent OnPlayerTakingDamage;
	public static event OnTrackingEvent OnCheckPauseScreenStatus;
	public static event OnTrackingEvent OnDeactivateActionProgressionPanel;
	public static event OnTrackingEvent OnReadyToLaunch;
	
	/// <summary>
	/// These are the enemy counterparts of the events above; they pass the entity so that a single
	/// handler can serve every enemy.
	/// </summary>
	public static event OnEnemyTrackingEvent OnEnemyShieldFull;
	public static event OnEnemyTrackingEvent OnEnemyShieldDepleted;
	public static event OnEnemyTrackingEvent OnEnemyHitpointFull;
	public static event OnEnemyTrackingEvent OnEnemyHitpointDepleted;
	
	/// <summary>
	/// The float scale is whatever the caller sends; nothing here clamps or converts it.
	/// </summary>
	public static event OnFloatEvent OnShieldPartial;
	public static event OnFloatEvent OnHitpointPartial;
	public static event OnFloatEvent OnGatlingBeingUsed;
	public static event OnFloatEvent OnPounderReloading;
	public static event OnFloatEvent OnScoreMultiplierChanged;
	public static event OnFloatEvent OnActionSceneLoadingPercentage;

	public static event OnEnemyFloatEvent OnEnemyShieldPartial;
	public static event OnEnemyFloatEvent OnEnemyHitpointPartial;
	public static event OnEnemyVitalEvent OnEnemyTargeted;
	
	public static event OnMissionNotificationEvent OnMissionNotificationAnimationEnded;
	public static event OnMissionNotificationEvent OnMissionSkipClicked;

	/// <summary>
	/// Sound and music share one signature: a switch state and a level.
	/// </summary>
	public static event OnVolumeChangedEvent OnSoundVolumeChanged;
	public static event OnVolumeChangedEvent OnMusicVolumeChanged;	
	#endregion
	
	#region Triggers
	/// <summary>
	/// Every trigger follows this pattern. Raising an event with no handlers would throw a
	/// NullReferenceException, hence the null check. Handlers then run synchronously in
	/// subscription order, and an exception in one skips the rest and reaches the caller.
	/// </summary>
	public static void TriggerActivateUI(bool activate){
		if(OnActivateUI != null){
			OnActivateUI(activate);
		}
	}
	
	public static void TriggerChangeBatteryMode(bool save){
		if(OnBatterySaveChange != null){
			OnBatterySaveChange(save);
		}
	}
	
	public static void TriggerScoreChanged(int scoreChange){
		if(OnScoreChanged != null){
			OnScoreChanged(scoreChange);
		}
	}
	
	/// <summary>
	/// The full score goes out through a delegate whose parameter is named changeAmount.
	/// </summary>
	public static void TriggerNewHighscore(int score){
		if(OnNewHighscore != null){
			OnNewHighscore(score);
		}
	}
	
	public static void TriggerHeadstartActivated(){
		if(OnHeadstartActivated != null){
			OnHeadstartActivated();
		}
	}
	
	public static void TriggerScoreMultiplierActivated(){
		if(OnScoreMultiplierActivated != null){
			OnScoreMultiplierActivated();
		}
	}
	
	public static void TriggerPlayerTakingDamage(){
		if(OnPlayerTakingDamage != null){
			OnPlayerTakingDamage();
		}
	}

	public static void TriggerCheckPauseScreenStatus(){
		if(OnCheckPauseScreenStatus != null){
			OnCheckPauseScreenStatus();
		}
	}

	public static void TriggerDeactivateActionProgressionPanel(){
		if(OnDeactivateActionProgressionPanel != null){
			OnDeactivateActionProgressionPanel();
		}
	}

	public static void TriggerReadyToLaunch(){
		if(OnReadyToLaunch != null){
			OnReadyToLaunch();
		}
	}
	
	public static void TriggerScoreMultiplierChanged(float multiplierChange){
		if(OnScoreMultiplierChanged != null){
			OnScoreMultiplierChanged(multiplierChange);
		}
	}
	
	public static void TriggerActionSceneLoadingPercentage(float perc){
		if(OnActionSceneLoadingPercentage != null){
			OnActionSceneLoadingPercentage(perc);
		}
	}
	
	/// <summary>
	/// The R1 change is forwarded as given. R1 and R3 each have an amount event and a bank event,
	/// while R4 has only a bank event.
	/// </summary>
	public static void TriggerR1AmountChanged(int r1Change){
		if(OnR1AmountChangedEvent != null){
			OnR1AmountChangedEvent(r1Change);
		}
	}
	
	public static void TriggerR1BankAmountChanged(int r1Change){
		if(OnR1BankAmountChangedEvent != null){
			OnR1BankAmountChangedEvent(r1Change);
		}
	}
	
	public static void TriggerR3AmountChanged(int r3Change){
		if(OnR3AmountChangedEvent != null){
			OnR3AmountChangedEvent(r3Change);
		}
	}
	
	public static void TriggerR3BankAmountChanged(int r3Change){
		if(OnR3BankAmountChangedEvent != null){
			OnR3BankAmountChangedEvent(r3Change);
		}
	}
	
	public static void TriggerR4BankAmountChanged(int r4Change){
		if(OnR4BankAmountChangedEvent != null){
			OnR4BankAmountChangedEvent(r4Change);
		}
	}
	
	/// <summary>
	/// This is the player version. The overload taking a WarfareEntity raises OnEnemyShieldFull
	/// instead, so picking the wrong overload notifies the wrong listeners.
	/// </summary>
	public static void TriggerShieldFull(){
		if(OnShieldFull != null){
			OnShieldFull();
		}
	}
	
	public static void TriggerShieldFull(WarfareEntity enemy){
		if(OnEnemyShieldFull != null){
			OnEnemyShieldFull(enemy);
		}
	}
	
	public static void TriggerShieldDepleted(){
		if(OnShieldDepleted != null){
			OnShieldDepleted();
		}
	}
	
	public static void TriggerShieldDepleted(WarfareEntity enemy){
		if(OnEnemyShieldDepleted != null){
			OnEnemyShieldDepleted(enemy);
		}
	}
	
	/// <summary>
	/// Sends the player's shield value unclamped; with an entity argument, the enemy event is
	/// raised instead.
	/// </summary>
	public static void TriggerShieldPartial(float percentage){
		if(OnShieldPartial != null){
			OnShieldPartial(percentage);
		}
	}
	
	public static void TriggerShieldPartial(WarfareEntity enemy, float percentage){
		if(OnEnemyShieldPartial != null){
			OnEnemyShieldPartial(enemy, percentage);
		}
	}
	
	public static void TriggerHitpointFull(){
		if(OnHitpointFull != null){
			OnHitpointFull();
		}
	}
	
	public static void TriggerHitpointFull(WarfareEntity enemy){
		if(OnEnemyHitpointFull != null){
			OnEnemyHitpointFull(enemy);
		}
	}
	
	public static void TriggerHitpointDepleted(){
		if(OnHitpointDepleted != null){
			OnHitpointDepleted();
		}
	}
	
	/// <summary>
	/// Raises OnEnemyHitpointDepleted, which is kept apart from the player's OnHitpointDepleted.
	/// </summary>
	public static void TriggerHitpointDepleted(WarfareEntity enemy){
		if(OnEnemyHitpointDepleted != null){
			OnEnemyHitpointDepleted(enemy);
		}
	}
	
	public static void TriggerHitpointPartial(float percentage){
		if(OnHitpointPartial != null){
			OnHitpointPartial(percentage);
		}
	}
	
	public static void TriggerHitpointPartial(WarfareEntity enemy, float percentage){
		if(OnEnemyHitpointPartial != null){
			OnEnemyHitpointPartial(enemy, percentage);
		}
	}
	
	public static void TriggerGatlingInactive(){
		if(OnGatlingInactive != null){
			OnGatlingInactive();
		}
	}
	
	public static void TriggerGatlingOverheated(){
		if(OnGatlingOverheated != null){
			OnGatlingOverheated();
		}
	}
	
	public static void TriggerGatlingBeingUsed(float percentage){
		if(OnGatlingBeingUsed != null){
			OnGatlingBeingUsed(percentage);
		}
	}
	
	public static void TriggerPounderReady(){
		if(OnPounderReady != null){
			OnPounderReady();
		}
	}
	
	/// <summary>
	/// Reloading progress and the parameterless OnPounderReady are independent, so nothing here
	/// sends ready when the value reaches any limit.
	/// </summary>
	public static void TriggerPounderReloading(float percentage){
		if(OnPounderReloading != null){
			OnPounderReloading(percentage);
		}
	}

	/// <summary>
	/// All four values pass through in order, and hasShield is forwarded even when false, so
	/// listeners decide whether shieldPercentage applies.
	/// </summary>
	public static void TriggerEnemyTargeted(WarfareEntity enemy, float hitpointPercentage, bool hasShield, float shieldPercentage){
		if(OnEnemyTargeted != null){
			OnEnemyTargeted(enemy, hitpointPercentage, hasShield, shieldPercentage);
		}
	}
	
	/// <summary>
	/// Takes no parameters and names no enemy, unlike OnEnemyTargeted.
	/// </summary>
	public static void TriggerTargetCleared(){
		if(OnTargetCleared != null){
			OnTargetCleared();
		}
	}
	
	/// <summary>
	/// Both mission triggers forward the Mission.MissionType unchanged.
	/// </summary>
	public static void TriggerMissionNotificationAnimationEnded(Mission.MissionType type){
		if(OnMissionNotificationAnimationEnded != null){
			OnMissionNotificationAnimationEnded(type);
		}
	}
	
	public static void TriggerMissionSkipClicked(Mission.MissionType type){
		if(OnMissionSkipClicked != null){
			OnMissionSkipClicked(type);
		}
	}
	
	public static void TriggerStartActionLevelAnimationStarted(){
		if(OnStartActionLevelAnimationStarted != null){
			OnStartActionLevelAnimationStarted();
		}
	}
	
	public static void TriggerStartActionLevelAnimationEnded(){
		if(OnStartActionLevelAnimationEnded != null){
			OnStartActionLevelAnimationEnded();
		}
	}
	
	public static void TriggerGunshipExplosionAnimationEnded(){
		if(OnGunshipExplosionAnimationEnded != null){
			OnGunshipExplosionAnimationEnded();
		}
	}
	
	public static void TriggerShowRunResults(){
		if(OnShowRunResults != null){
			OnShowRunResults();
		}
	}

	/// <summary>
	/// on and val always travel together, and val is sent even when on is false.
	/// </summary>
	public static void TriggerSoundVolumeChanged(bool on, float val){
		if(OnSoundVolumeChanged != null){
			OnSoundVolumeChanged(on, val);
		}
	}
	
	public static void TriggerMusicVolumeChanged(bool on, float val){
		if(OnMusicVolumeChanged != null){
			OnMusicVolumeChanged(on, val);
		}
	}
	#endregion
}
