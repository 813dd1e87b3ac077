/*
 * Turns a held UI button into gatling start and stop fire events, sending each only once per press
 * and release.
 */
using UnityEngine;

public class DebugGatlingGUIButton : MonoBehaviour {

	private bool isPressed = false;

	void OnPress(bool isDown)
	{
		if(isDown && !isPressed){
			WeaponEventManager.TriggerGatlingStartFiring();
			isPressed = true;
		}else if(!isDown && isPressed){
			WeaponEventManager.TriggerGatlingStopFiring();
			isPressed = false;
		}

	}
}
