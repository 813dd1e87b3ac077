/*
 * Snaps this object onto target's position every physics step, without smoothing.
 */
using UnityEngine;

public class RigidFollow : MonoBehaviour {

	public Transform target;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		gameObject.transform.position = target.position;
	}
}
