/*
 * Smooth-damps follower toward target. When the two are at least boundDistance apart, it instead
 * jumps follower to the midpoint between them.
 */
using UnityEngine;

public class SphericalBoundedFollow : MonoBehaviour {
	
	public Transform target;
	public Transform follower;
	
	public float distance;
	public bool testCheck;
	public float boundDistance;
	public Vector3 heading;
	public Vector3 direction;
	
	public float smoothTime = 0.01f;
	Vector3 velocity;
	
	// Update is called once per frame
	void Update () {
		
		if(target != null && follower != null){
			heading = target.position - follower.position;
			distance = Vector3.Distance(target.position, follower.position);
			direction = heading / distance;
			if(distance >= boundDistance ){
				// target minus half the heading is the midpoint. For example, 10 apart with
				// boundDistance 8 leaves 5 between them.
				follower.position = target.position - heading * .5f;
				// testCheck records which branch ran this frame.
				testCheck = true;
			} else{
				follower.position = Vector3.SmoothDamp(follower.position, target.position, ref velocity, smoothTime);
				testCheck = false;
			}
		}
	}
}
