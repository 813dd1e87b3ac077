using UnityEngine;

/// <summary>
/// Changes colour when the hold is released, but only if the finger was held longer than
/// holdTriggerTime.
/// </summary>
public class TriggerHoldAndReleaseColorChange : MonoBehaviour {
	
	// time at which hold/touch began
	private float holdStartTime;
	
	// to record if sufficient hold was
	// done, before release
	// i.e still holding after : holdTime > holdTriggerTime
	private bool triggered = false;
	
	// index of the Hold currently being tracked,
	// id of a particular finger in most devices;
	// noHold when none is, since the mouse index is -1
	private const int noHold = int.MinValue;
	private int holdToTrack = noHold;
	
	// Hold time required for the action to be performed
	private float holdTriggerTime = 1.0f;
	
	void OnEnable() {
		ControlEventManager.OnStartHoldObject += OnStartHoldObject;
		ControlEventManager.OnEndHold += OnEndHold;
	}
	
	void OnDisable() {
		ControlEventManager.OnStartHoldObject -= OnStartHoldObject;
		ControlEventManager.OnEndHold -= OnEndHold;
	}
	
	void Update() {
		
		// Runs even when no hold is tracked; this is harmless because OnEndHold acts only for the
		// tracked index and OnStartHoldObject resets the flag.
		if(Time.time - holdStartTime > holdTriggerTime) {
			triggered = true;
		}
	}
	
	// continuous events are provided an index,
	// which is -1 in case of non touch platforms
	// ( using input.mouseposition ) or the finger
	// id in case of touch platform( data provided by Input.touch )
	void OnStartHoldObject(int index, GameObject gObject) {
		// track only if the event is generated for this
		// object and if a valid index is not being tracked
		if(gObject == this.gameObject && holdToTrack == noHold) {
			holdToTrack = index;
			holdStartTime = Time.time;
			triggered = false;
		}
	}

	void OnEndHold(int index) {
		if(index == holdToTrack) {
			// A release before the threshold just ends tracking without changing the colour.
			if(triggered) {
				OnTriggerHoldAction();
			}
			holdToTrack = noHold;
			// Both fields are reset so the next hold starts from a clean state.
			triggered = false;
		}
	}
	
	// trigger an action following a prolonged hold
	void OnTriggerHoldAction() {
		// random pick a color other than old
		int ranColor = Random.Range(0,3);
		Color oldColor = gameObject.renderer.material.color;
		Color newColor = Color.white;
		switch(ranColor) {
		case 0: newColor = Color.red;
			break;
		case 1: newColor = Color.yellow;
			break;
		case 2: newColor = Color.blue;
			break;
		case 3: newColor = Color.green;
			break;
		}
		
		// default to black if newColor == oldColor ;)
		if(oldColor == newColor) {
			newColor = Color.black;
		}
		
		gameObject.renderer.material.color = newColor;
	}
}
