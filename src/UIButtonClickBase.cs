/*
 * Forwards an OnClick message to the delegate stored in OnClickCallback.
 */
using UnityEngine;

public class UIButtonClickBase : MonoBehaviour {
	public delegate void CallbackDelegate();	
	
	public CallbackDelegate OnClickCallback;
	
	private void OnClick() {
		if (OnClickCallback != null) {
			OnClickCallback();		
		}
	}

}
