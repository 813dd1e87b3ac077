/*
 * Pushes this rigidbody along its local x while the ray detects something and its x offset from
 * the player exceeds motionThreshold.
 */
using UnityEngine;

public class JimmyRay : MonoBehaviour {

	public DrawRayCastSegment jimmyRay;
	public float motionThreshold;
	public float cameraMotionForce;

	public Transform playerShip;

	void Start () {
	}
	
	void FixedUpdate () 
	{
		if(jimmyRay.detected && playerShip)
		{
			if(Mathf.Abs(transform.position.x - playerShip.transform.position.x) > motionThreshold)
			{
				// For example, with an offset of 3, threshold 2, force 10 and hit distance 4, the
				// push is 10.25 toward +x.
				rigidbody.AddRelativeForce(Mathf.Sign(transform.position.x - playerShip.transform.position.x) * (cameraMotionForce + 1f/jimmyRay.rayHitDistance), 0f, 0f);
			}
		}

	}

}
