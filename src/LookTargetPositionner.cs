/*
 * Sets positionThis's local z to this object's starting world z plus the scaled x and y separation
 * between two transforms, either linear or cubed.
 */
using UnityEngine;

public class LookTargetPositionner : MonoBehaviour {
	public Transform fromThis;
	public Transform toThat;

	public Transform positionThis;

	[CommentFloat("This controls the magnitude coefficient X to Z.")]
	public float xDistanceScale;
	[CommentFloat("This controls the magnitude coefficient Y to Z.")]
	public float yDistanceScale;

	public bool cubic;
	
	float initialDistance;
	float target;
	float xDistance;
	float yDistance;
	
	void Start ()
	{
		// Captured only once, so later moves of this object don't change the base distance.
		initialDistance = transform.position.z;
	}
	
	void Update ()
	{
		if(fromThis != null && toThat != null)
		{
			FollowPositions();
		}
	}
	
	void FollowPositions()
	{
		float xDistance = Mathf.Abs(fromThis.position.x - toThat.position.x);
		float yDistance = Mathf.Abs(fromThis.position.y - toThat.position.y);

		if(cubic)
		{
			// With xDistance 2, scale 0.5 and no y gap, the cubic form adds 4 where the linear
			// form adds 1.
			target = xDistance*xDistance*xDistance*xDistanceScale + yDistance*yDistance*yDistance*yDistanceScale + initialDistance;
		}
		else
		{
			target = xDistance*xDistanceScale + yDistance*yDistanceScale + initialDistance;
		}

		positionThis.localPosition = new Vector3 (positionThis.localPosition.x, positionThis.localPosition.y, target);
	}
}
