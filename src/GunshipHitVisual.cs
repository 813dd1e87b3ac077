/*
 * Hides its own object visibleForSecs seconds after each enable, so each hit flash is brief.
 */
using UnityEngine;

public class GunshipHitVisual : MonoBehaviour {

	public float visibleForSecs = 0.1f;

	void OnEnable() {
		Invoke( "DisableThis", visibleForSecs );
	}

	void DisableThis() {
		this.gameObject.SetActive( false );
	}
}
