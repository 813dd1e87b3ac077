/*
 * Waits two seconds, swaps the background texture to the logo, waits two more seconds, then loads
 * scene index 1.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {
	public UnityEngine.UI.RawImage bkg;
	public Texture logo;

	IEnumerator Start() {
	
		yield return new WaitForSeconds(2);
		bkg.texture = logo;
		yield return new WaitForSeconds(2);
		Application.LoadLevel(1);
		
	}
}
