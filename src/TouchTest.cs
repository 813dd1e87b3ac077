/*
 * Logs touch and mouse input events as readable lines in a shared static list while enabled. Each
 * subscribed handler appends one line describing its event, including the finger index where the
 * event carries one.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchTest : MonoBehaviour {
	
	/// <summary>
	/// Static, so every instance writes to the same list; each Awake replaces it with a new empty
	/// one and drops earlier lines.
	/// </summary>
	public static List<string> messageFlow;
	
	Vector2 scrollPosition;
	void Awake() {
		messageFlow = new List<string>();
	}

	/// <summary>
	/// Subscriptions last only from OnEnable to OnDisable, so a disabled object records nothing and
	/// leaves no handler on the static events.
	/// </summary>
	void OnEnable() {
		ControlEventManager.OnTapPosition += OnTapPosition;
		ControlEventManager.OnSwipe += OnSwipe;
		ControlEventManager.OnTapObject += OnTapObject;
		ControlEventManager.OnVFlick += OnVFlick;
		ControlEventManager.OnHFlick += OnHFlick;
		
		ControlEventManager.OnStartHoldPosition += OnStartHoldPosition;
		ControlEventManager.OnStartDragObject += OnStartDragObject;
		ControlEventManager.OnDrag += OnDrag;
		ControlEventManager.OnEndDrag += OnEndDrag;
		ControlEventManager.OnEndHold += OnEndHold;
	}
    
	void OnDisable() {
		ControlEventManager.OnTapPosition -= OnTapPosition;
		ControlEventManager.OnSwipe -= OnSwipe;
		ControlEventManager.OnTapObject -= OnTapObject;
		ControlEventManager.OnVFlick -= OnVFlick;
		ControlEventManager.OnHFlick -= OnHFlick;
		ControlEventManager.OnStartHoldPosition -= OnStartHoldPosition;
		ControlEventManager.OnStartDragObject -= OnStartDragObject;
		ControlEventManager.OnDrag -= OnDrag;
		ControlEventManager.OnEndDrag -= OnEndDrag;
		ControlEventManager.OnEndHold -= OnEndHold;
	}


	void Start () {
	}
	
	void OnTapPosition(Vector2 position) {
		// Lines are appended without limit, so the list grows for as long as events arrive.
		messageFlow.Add("Tap detected at " + position.ToString());
	}
	
	void OnTapObject(GameObject gObject) {
		messageFlow.Add("Tapped at object: " + gObject.name);
	}
	void OnSwipe(Vector2 start, Vector2 direction) {
		messageFlow.Add("Swipe started at " + start.ToString() + " with direction " + direction.ToString());
	}
	void OnVFlick(bool up) {
		messageFlow.Add("VFlick " + (up?"Up":"Down"));
	}
	void OnHFlick(bool right) {
		messageFlow.Add("HFlick " + (right?"Right":"Left"));
	}
	void OnStartHoldPosition(int index, Vector2 position) {
		messageFlow.Add("Hold " + index + " started at " + position.ToString());
	}
	void OnStartDragPosition(int index, Vector2 position) {
		messageFlow.Add("Drag " + index + " started at " + position.ToString());
	}
	void OnDrag(int index, Vector2 position) {
		messageFlow.Add("Drag " + index + " updated at " + position.ToString());
	}
	void OnStartHoldObject(int index, GameObject gObject) {
		messageFlow.Add("Hold " + index + " started at object " + gObject.name);
	}
	void OnStartDragObject(int index, GameObject gObject) {
		messageFlow.Add("Drag " + index + " started at object " + gObject.name);
	}
	void OnEndHold(int index) {
		// End events carry only the index, so an end line pairs with its start line by matching
		// the number.
		messageFlow.Add("Hold " + index + " Ended ");
	}
	void OnEndDrag(int index) {
		messageFlow.Add("Drag " + index + " Ended ");
	}
}
