/*
 * Static event hub for gameplay: code that detects something calls the matching Trigger method,
 * which forwards its arguments to every handler of the paired static event, while listeners
 * subscribe to the events directly. Each Trigger method checks its event for null first, so firing
 * with no subscribers does nothing. Handlers run synchronously on the caller's thread in the order
 * they subscribed, and there is no state besides the subscriber lists.
 */
using UnityEngine;


public static class GamePlayEventManager {
	/// <summary>
	/// Several events below share one delegate type, so a delegate's parameter names do not always
	/// match what a given event carries.
	/// </summary>
	public delegate void OnGameEvent();
	public delegate void OnRefreshPlayerStateEvent(float shield, float health);
	public delegate void OnRefreshBossStateEvent(bool bossHealthDisplayState, float bossHealth);
	public delegate void OnPlayerRealNumberEvent(float forceMultiplier);
	public delegate void OnChangeFlightSpeedEvent(int newSpeed, float seconds);
	public delegate void OnBoolMethod(bool parameter);
	public delegate void OnInteractionWithGameObjectEvent(GameObject interractingObject);
	public delegate void OnInteractionWithPoolObjectEvent(PoolableObject po);
	public delegate void OnShipMovementEvent(bool positive, bool successiful);
	public delegate void OnShipBankEvent(bool right);
	public delegate void OnTriggerEvent(GameConstants.TriggerType type, string[] parameters);
	public delegate void OnTriggerConditionEvent(GameConstants.StockConditions condition, string parameter);
	public delegate void OnBroadcastMessageEvent(string message);
	public delegate void OnMilestoneChangedEvent(int newMilestone);
	public delegate void OnPlayerImpactEvent(DestroyableObstacle obstacle, PlayerCollisionDetector.PlayerImpactType impactType);
	public delegate void OnUpdateControlLocksEvent(bool motionLock, bool holdLock, bool swipeUpLock, bool swipeDownLock);
	
	/// <summary>
	/// A static event holds a reference to each subscriber's handler, so listeners unsubscribe in
	/// OnDisable, as the pause and debug components in this program do.
	/// </summary>
	public static event OnInteractionWithGameObjectEvent OnGameEntitysTouched;
	public static event OnInteractionWithGameObjectEvent OnMovingAnchorFollowObject;
	public static event OnTriggerConditionEvent OnCondition;
	public static event OnBroadcastMessageEvent OnBroadcastMessage;
	public static event OnShipMovementEvent OnShipMovementAudio;
	public static event OnShipBankEvent OnShipBank;
	/// <summary>
	/// OnMoveShip shares OnShipBankEvent with OnShipBank, so both pass one bool named right, yet
	/// they are separate events with separate subscribers.
	/// </summary>
	public static event OnShipBankEvent OnMoveShip;
	public static event OnGameEvent OnShipStopped;
	public static event OnPlayerRealNumberEvent OnInstantPlayerHealth;
	public static event OnTriggerEvent OnTrigger;
	public static event OnRefreshPlayerStateEvent OnRefreshPlayerState;
	/// <summary>
	/// Uses the two-float OnRefreshPlayerStateEvent type; TriggerChangeCameraFov passes the target
	/// field of view where that type names shield, and the seconds where it names health.
	/// </summary>
	public static event OnRefreshPlayerStateEvent OnChangeCameraFov;
	public static event OnRefreshBossStateEvent OnRefreshBossState;
	public static event OnChangeFlightSpeedEvent OnChangeFlightSpeed;
	public static event OnGameEvent OnPlayerLevelUp;
	public static event OnGameEvent OnPauseButtonCommand;
	public static event OnGameEvent OnShowResumeScreen;
	public static event OnGameEvent OnResumeScreenEnd;
	public static event OnGameEvent OnEndImmortality;
	public static event OnGameEvent OnPlayerReviveSpeedUp;
	public static event OnGameEvent OnPlayerExplosionStart;
	public static event OnGameEvent OnPlayerCrashEnded;
	public static event OnGameEvent OnPlayerEmpBomb;
	public static event OnBoolMethod OnStartImmortality;
	public static event OnBoolMethod OnFreeHFlick;
	public static event OnMilestoneChangedEvent OnMilestoneChanged;
	public static event OnMilestoneChangedEvent OnPlayerEntersMilestone;
	public static event OnMilestoneChangedEvent OnPlayerEntersLastSectorOfMilestone;
	public static event OnPlayerImpactEvent OnPlayerImpact;
	public static event OnGameEvent OnLaunchHeadstart;
	
	/// <summary>
	/// Each call sends all four lock flags together, not only the one that changed.
	/// </summary>
	public static event OnUpdateControlLocksEvent OnUpdateControlLocks;
	
	/// <summary>
	/// If a handler throws, the exception reaches the caller of the Trigger method and later
	/// handlers are skipped; this holds for every Trigger method here.
	/// </summary>
	public static void TriggerFreeHFlick(bool axis) {
		if (OnFreeHFlick != null) {
			OnFreeHFlick(axis);	
		}
	}
	
	public static void UpdateControlLocks(bool motionLock, bool holdLock, bool swipeUpLock, bool swipeDownLock) {
		if (OnUpdateControlLocks != null) {
			OnUpdateControlLocks(motionLock, holdLock, swipeUpLock, swipeDownLock);
		}
	}
	
	/// <summary>
	/// The amount is passed through unchanged; whether it adds health or sets it depends on the
	/// subscribers.
	/// </summary>
	public static void TriggerInstantPlayerHealth(float amount) {
		if (OnInstantPlayerHealth != null) {
			OnInstantPlayerHealth(amount);	
		}
	}
	
	public static void TriggerShipMovementAudio(bool positive, bool successiful) {
		if (OnShipMovementAudio != null) {
			OnShipMovementAudio(positive, successiful);	
		}
	}
	
	public static void TriggerPlayerEmpBomb() {
		if (OnPlayerEmpBomb != null) {
			OnPlayerEmpBomb();
		}
	}
	
	public static void TriggerChangeCameraFov(float targetFov, float seconds) {
		if (OnChangeCameraFov != null) {
			OnChangeCameraFov(targetFov, seconds);
		}
	}
	
	public static void TriggerEndImmortality() {
		if (OnEndImmortality != null) {
			OnEndImmortality();	
		}
	}
	
	public static void TriggerLaunchHeadstart() {
		if (OnLaunchHeadstart != null) {
			OnLaunchHeadstart();	
		}
	}
	
	public static void TriggerPlayerCrashEnded() {
		if (OnPlayerCrashEnded != null) {
			OnPlayerCrashEnded();
		}
	}
	
	public static void TriggerPlayerReviveSpeedUp() {
		if (OnPlayerReviveSpeedUp != null) {
			OnPlayerReviveSpeedUp();
		}
	}
	
	public static void TriggerMovingAnchorFollowObject(GameObject interractingObject) {
		if (OnMovingAnchorFollowObject != null) {
			OnMovingAnchorFollowObject(interractingObject);
		}
	}
	
	public static void TriggerPlayerExplosionStart() {
		if (OnPlayerExplosionStart != null) {
			OnPlayerExplosionStart();
		}
	}
	
	public static void TriggerPlayerImpact(DestroyableObstacle obstacle, PlayerCollisionDetector.PlayerImpactType impactType) {
		if (OnPlayerImpact != null) {
			OnPlayerImpact(obstacle, impactType);
		}	
	}
	
	public static void TriggerResumeScreenEnd() {
		if (OnResumeScreenEnd != null) {
			OnResumeScreenEnd();	
		}
	}
	
	public static void TriggerShowResumeScreen() {
		if (OnShowResumeScreen != null) {
			OnShowResumeScreen();	
		}
	}
	
	public static void TriggerStartImmortality(bool forced) {
		if (OnStartImmortality != null) {
			OnStartImmortality(forced);	
		}
	}
	
	public static void TriggerPauseButtonCommand() {
		if (OnPauseButtonCommand != null) {
			OnPauseButtonCommand();	
		}
	}
	
	public static void TriggerPlayerLevelUp() {
		if (OnPlayerLevelUp != null) {
			OnPlayerLevelUp();
		}
	}
	
	public static void TriggerChangeFlightSpeed(int newSpeed, float seconds) {
		if (OnChangeFlightSpeed != null) {
			OnChangeFlightSpeed(newSpeed, seconds);	
		}
	}
	
	public static void TriggerRefreshBossState(bool bossHealthDisplayState, float bossHealth) {
		if (OnRefreshBossState != null) {
			OnRefreshBossState(bossHealthDisplayState, bossHealth);
		}
	}
	
	public static void TriggerRefreshPlayerState(float shield, float health) {
		if (OnRefreshPlayerState != null) {
			OnRefreshPlayerState(shield, health);	
		}
	}
	
	/// <summary>
	/// Every handler receives the same array instance, so a handler that changes it affects later
	/// handlers and the caller.
	/// </summary>
	public static void TriggerTrigger(GameConstants.TriggerType type, string[] parameters) {
		if (OnTrigger != null) {
			OnTrigger(type, parameters);
		}
	}
	
	public static void TriggerShipStopped() {
		if (OnShipStopped != null) {
			OnShipStopped();
		}
	}
	
	public static void TriggerShipBank(bool right) {
		if (OnShipBank != null) {
			OnShipBank(right);
		}
	}
	
	public static void TriggerMoveShip(bool right) {
		if (OnMoveShip != null) {
			OnMoveShip(right);
		}
	}
	
	public static void TriggerBroadcastMessage(string message) {
		if (OnBroadcastMessage != null) {
			OnBroadcastMessage(message);	
		}
	}
	
	/// <summary>
	/// parameter may be omitted, in which case the default declared here is passed to every
	/// handler.
	/// </summary>
	public static void TriggerCondition(GameConstants.StockConditions condition, string parameter = "") {
		if (OnCondition != null) {
			OnCondition(condition, parameter);	
		}
	}
	
	public static void TriggerGameEntitysTouched(GameObject touchedGameObject) {
		if (OnGameEntitysTouched != null)
        OnGameEntitysTouched(touchedGameObject);
	}
	
	/// <summary>
	/// The three milestone triggers share one int signature but raise separate events, so a
	/// listener must subscribe to each one it needs; OnScreenDebug, for one, listens to
	/// OnPlayerEntersMilestone and OnPlayerEntersLastSectorOfMilestone but not to
	/// OnMilestoneChanged.
	/// </summary>
	public static void TriggerMilestoneChanged(int newMilestone) {
		if (OnMilestoneChanged != null) {
			OnMilestoneChanged(newMilestone);	
		}
	}
	
	public static void TriggerPlayerEntersLastSectorOfMilestone(int newMilestone) {
		if (OnPlayerEntersLastSectorOfMilestone != null) {
			OnPlayerEntersLastSectorOfMilestone(newMilestone);	
		}
	}
	
	public static void TriggerPlayerEntersMilestone(int newMilestone) {
		if (OnPlayerEntersMilestone != null) {
			OnPlayerEntersMilestone(newMilestone);	
		}
	}
}
