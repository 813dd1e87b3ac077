/*
 * Asks for a switch to the next target each time the UI button goes down.
 */
using UnityEngine;

public class DebugTargetNextGUIButton : MonoBehaviour {
	
	private bool isPressed = false;
	
	void OnPress(bool isDown)
	{
		if(isDown){
            TargettingEventManager.TriggerSwitchTarget();
		}
		
	}
}
