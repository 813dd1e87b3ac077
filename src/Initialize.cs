/*
 * Copies the two inspector toggles into PlayerPrefs as 1 or 0 under DebugMode and TVMode;
 * PluginManager reads the DebugMode value.
 */
using UnityEngine;

public class Initialize : MonoBehaviour {
	[SerializeField]
	private bool isDebugMode;
	[SerializeField]
	private bool isTVMode;
		// Use this for initialization
		void Start () {
		if(isDebugMode)
			PlayerPrefs.SetInt("DebugMode",1);
		else
			PlayerPrefs.SetInt("DebugMode",0);

		if(isTVMode)
			PlayerPrefs.SetInt("TVMode",1);
		else
			PlayerPrefs.SetInt("TVMode",0);
	}
}
