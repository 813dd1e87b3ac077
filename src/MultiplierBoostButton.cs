using UnityEngine;

public class MultiplierBoostButton : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Either the back key or the left shoulder key triggers the same handler as a tap.
		if(Input.GetKeyDown(JoyStickConfig.back) || Input.GetKeyDown(JoyStickConfig.ls)){
			gameObject.SendMessage("OnClick");
		}
	}
}
