/*
 * Fires the pounder once each time the UI button goes down; releases do nothing.
 */
using UnityEngine;

public class DebugPounderGUIButton : MonoBehaviour {

	private bool isPressed = false;

	void OnPress(bool isDown)
	{
		if(isDown){
			WeaponEventManager.TriggerPounderFire();
		}
	}
}
