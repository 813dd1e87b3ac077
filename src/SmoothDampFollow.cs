/*
 * Starts at the target's position, then eases toward it each frame with SmoothDamp, using drag as
 * the smoothing time.
 */
using UnityEngine;

public class SmoothDampFollow : MonoBehaviour {
	
	public Transform target;
	public float drag;
	
	Vector3 currentVelocity;
	
	void Start ()
	{
		transform.position = target.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		transform.position = Vector3.SmoothDamp(transform.position, target.position, ref currentVelocity, drag);
	}
}
