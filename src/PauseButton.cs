/*
 * A pause click sends the pause command and disables the UI; OnAnimationFinished enables it again.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
    private void OnClick()
    {
        GamePlayEventManager.TriggerPauseButtonCommand();
        UIManager.TriggerActivateUI(false);
    }

    public void OnAnimationFinished()
    {
        UIManager.TriggerActivateUI(true);
    }

	// Update is called once per frame
	void Update ()
    {
	    
	}
}
