/*
 * Recolours this object's material when a tap event names this object, picking from a fixed set
 * and switching to black when the pick matches the current colour.
 */
using UnityEngine;

public class TouchTapColorChange : MonoBehaviour {
	
	void OnEnable() {
		ControlEventManager.OnTapObject += OnTapObject;
	}
	
	void OnDisable() {
		ControlEventManager.OnTapObject -= OnTapObject;
	}

	void Start() {

	}


	void Update() {
		
	}
	
	void OnTapObject(GameObject gObject) {
		// Tap events reach every subscriber, so only taps on this object are handled.
		if(gObject == this.gameObject) {
			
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

}
