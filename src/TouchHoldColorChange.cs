using UnityEngine;

/// <summary>
/// Changes this object's colour once, while the hold is still in progress, as soon as it has lasted
/// longer than holdTriggerTime.
/// </summary>
public class TouchHoldColorChange : MonoBehaviour {
	
	private float holdStartTime;
	
	// to make sure color change is performed only once per touch
	// i.e only on time during : holdTime > holdTriggerTime
	private bool triggered = false;
	
	// index of the Hold currently being tracked, 
	// id of a particular finger in most devices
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
		
		// holdToTrack equal to noHold means no hold is tracked; a mouse hold uses index -1,
		// which is tracked like any finger id.
		if(holdToTrack != noHold) {
			if(Time.time - holdStartTime > holdTriggerTime) {
				if(!triggered) {
					//action
					OnTriggerHoldAction();
				}
				
				// Set on every frame past the threshold, so the colour changes only once per hold;
				// OnStartHoldObject clears it.
				triggered = true;
			}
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
			// Only the first finger on this object is tracked; other fingers are ignored until
			// that one ends.
			holdToTrack = index;
			holdStartTime = Time.time;
			triggered = false;
		}
	}

	void OnEndHold(int index) {
		if(index == holdToTrack) {
			holdToTrack = noHold;
		}
	}
	
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so only 0 to 2 come out and case 3 is
	/// never reached.
	/// </summary>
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
