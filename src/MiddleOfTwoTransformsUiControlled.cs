/*
 * Blends target between second and first, taking the blend factor from controlObject's local y
 * each frame. It does so only after a level start or restart event. running is never cleared here.
 */
using UnityEngine;

public class MiddleOfTwoTransformsUiControlled : MonoBehaviour
{
	
	public float snapAmount = .5f; //default value
	public Transform first;
	public Transform second;
	public Transform target;
	public Transform controlObject;

	private bool running = false;
	
	void OnEnable() {
		GameManager.OnLevelStarted += OnLevelStarted;
		GameManager.OnLevelRestarted += OnLevelRestarted;
	}
	
	void OnDisable() {
		GameManager.OnLevelStarted -= OnLevelStarted;
		GameManager.OnLevelRestarted -= OnLevelRestarted;
	}

	void OnLevelRestarted ()
	{
		running = true;
	}

	void OnLevelStarted ()
	{
		running = true;
	}

	// Update is called once per frame
	void Update () {
		
		if(first != null && second != null && target != null && running){
			// controlObject is not null-checked, so it must be assigned. A y of 0 puts target on
			// second, and 1 puts it on first.
			snapAmount = controlObject.localPosition.y;
			target.position = ((first.position - second.position) * snapAmount + second.position);
		}
	}
}
