/*
 * Moves this object one step on each flick event while enabled: vertical flicks shift y by
 * verticalStep, and horizontal flicks shift x by horizontalStep.
 */
using UnityEngine;

public class TouchFlickMove : MonoBehaviour {
	
	// per flick step is configured from the editor
	public float horizontalStep = 0.5f;
	public float verticalStep = 0.5f;
	
	void OnEnable() {
		ControlEventManager.OnVFlick += OnVFlick;
		ControlEventManager.OnHFlick += OnHFlick;
	}
    
	void OnDisable() {
		ControlEventManager.OnVFlick -= OnVFlick;
		ControlEventManager.OnHFlick -= OnHFlick;
	}

	void Start() {

	}


	void Update() {
		
	}
	
	void OnVFlick(bool up) {
		if(up) {
			// Only y changes; with a step of 0.5, an up flick takes y from 2 to 2.5 and a down
			// flick takes it to 1.5.
			transform.position = new Vector3(transform.position.x, transform.position.y + verticalStep, transform.position.z);
		}
		else {
			transform.position = new Vector3(transform.position.x, transform.position.y - verticalStep, transform.position.z);
		}
	}
	
	void OnHFlick(bool right) {
		if(right) {
			transform.position = new Vector3(transform.position.x + horizontalStep, transform.position.y, transform.position.z);
		}
		else {
			transform.position = new Vector3(transform.position.x - horizontalStep, transform.position.y, transform.position.z);
		}
	}
}
