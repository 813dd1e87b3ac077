using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	public float smoothTime = 0.01f;
	public Transform follower;
	public Transform target;
	
	Vector3 velocity;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
		if (target == null || follower == null)
			return; 
		
		// velocity holds SmoothDamp state between frames; smoothTime is roughly the seconds needed
		// to close the gap.
		follower.position = Vector3.SmoothDamp(follower.position, target.position, ref velocity, smoothTime);
	}
}
