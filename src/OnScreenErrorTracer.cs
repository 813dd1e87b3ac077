/*
 * Registers ErrorCallback as the log handler on enable; each logged message reaches the callback,
 * which creates errorQueue on its first call.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnScreenErrorTracer : MonoBehaviour {
	List<string> errorQueue;
	// Use this for initialization
	void OnEnable () {
		Application.RegisterLogCallback(new Application.LogCallback(ErrorCallback));
	}
	
	private void ErrorCallback(string condition, string stackTrace, LogType type) {
		if (errorQueue == null) {
			errorQueue = new List<string>();	
		}
	}
}
