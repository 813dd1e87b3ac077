using UnityEngine;

public class PlayerTurretAnimations : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		// Requests the idle clip every physics step with a 0.2 second blend, so the turret drifts
		// back to idle after any other clip.
		animation.CrossFade("PlayerMainTurretIdle01", .2f);
	}
}
