/*
 * Base for HUD components that follow GameManager's level start and finish while enabled,
 * resetting their display on each level start; subclasses supply the reset and their own event
 * subscriptions through three abstract hooks.
 */
using UnityEngine;

public abstract class BaseHUD : MonoBehaviour {
	
	protected virtual void OnEnable() {
		GameManager.OnLevelStarted += OnLevelStarted;
		GameManager.OnLevelFinished += OnLevelFinished;

		RegisterLevelEventHandlers();
	}
	
	protected virtual void OnDisable() {
		GameManager.OnLevelStarted -= OnLevelStarted;
		GameManager.OnLevelFinished -= OnLevelFinished;
		
		DeregisterLevelEventHandlers();
	}
	
	protected virtual void OnLevelStarted() {
		InitializeStartValues();
	}
	
	protected virtual void OnLevelFinished(bool forced) {

	}

    protected abstract void InitializeStartValues();    
    protected abstract void RegisterLevelEventHandlers();
    protected abstract void DeregisterLevelEventHandlers();
}
