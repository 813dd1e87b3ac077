/*
 * Turns this object toward a target, in edit mode as well as play mode. A dampingFactor of 0 snaps
 * with LookAt. Otherwise the look rotation is taken in parent space, its yaw and pitch are
 * clamped, and the local rotation is slerped toward it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SmoothDampLookRotation : MonoBehaviour 
{
	public Transform target;

	[CommentFloat("This is the speed of the look rotation. If chosen 0.0, speed will be as fast as possible ( infinite ) ")]
	public float dampingFactor;
	[CommentFloat("Horizontal angle constraint, max left and right. ( 0 to disable ) ")]
	public float maxHorizontalSpreadAngle;
	[CommentFloat("Vertical upwards angle constraint ( 0 to disable ) ")]
	public float maxVerticalUpwardsSpreadAngle;
	[CommentFloat("Vertical downwards angle constraint ( 0 to disable ) ")]
	public float maxVerticalDownwardsSpreadAngle;

	public float horizontalAngle;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(target)
		{
			if(dampingFactor != 0f)
			{
				Quaternion calculatedAngle = Quaternion.LookRotation(target.position - transform.position);
				if(transform.parent)
				{
					calculatedAngle = Quaternion.Inverse(transform.parent.rotation) * calculatedAngle;
				}
				Vector3 eulerCalculatedAngle = calculatedAngle.ToEuler();

				// Exposes the raw yaw before any clamping.
				horizontalAngle = eulerCalculatedAngle.y;

				// With a limit of 30, yaw 300 becomes 330 and yaw 45 becomes 30; a limit of 0
				// locks yaw to 0.
				if(maxHorizontalSpreadAngle != 0f)
				{
					if(eulerCalculatedAngle.y>180f && eulerCalculatedAngle.y < 360f-maxHorizontalSpreadAngle)
					{
						eulerCalculatedAngle.y = 360f-maxHorizontalSpreadAngle;
					}
					
					if(eulerCalculatedAngle.y<180f && eulerCalculatedAngle.y > maxHorizontalSpreadAngle)
					{
						eulerCalculatedAngle.y = maxHorizontalSpreadAngle;
					}
				}
				else
				{
					eulerCalculatedAngle.y = 0f;
				}

				// Pitch above 180 looks upward: an upward limit of 20 turns 300 into 340, and with
				// a limit of 0 upward pitch is zeroed.
				if(maxVerticalUpwardsSpreadAngle != 0f)
				{
					if(eulerCalculatedAngle.x>180f && eulerCalculatedAngle.x < 360f-maxVerticalUpwardsSpreadAngle)
					{
						eulerCalculatedAngle.x = 360f-maxVerticalUpwardsSpreadAngle;
					}
				}
				else
				{
					if(eulerCalculatedAngle.x > 180f && eulerCalculatedAngle.x < 360f)
					{
						eulerCalculatedAngle.x = 0f;
					}
				}

				if(maxVerticalDownwardsSpreadAngle != 0f)
				{
					if(eulerCalculatedAngle.x<180f && eulerCalculatedAngle.x > maxVerticalDownwardsSpreadAngle)
					{
						eulerCalculatedAngle.x = maxVerticalDownwardsSpreadAngle;
					}
				}
				else
				{
					if(eulerCalculatedAngle.x < 180f && eulerCalculatedAngle.x > 0f)
					{
						eulerCalculatedAngle.x = 0f;
					}
				}
				
				// With both vertical limits at 0, pitch is forced to 0 in every case.
				if(maxVerticalDownwardsSpreadAngle == 0f && maxVerticalUpwardsSpreadAngle == 0f)
				{
					eulerCalculatedAngle.x = 0f;
				}

				calculatedAngle = eulerCalculatedAngle.ToQuaternion();

				// The slerp step is deltaTime * dampingFactor; a factor of 5 at 60 fps moves about
				// 0.083 of the remaining angle per frame.
				transform.localRotation = Quaternion.Slerp(transform.localRotation, calculatedAngle, Time.deltaTime*dampingFactor);			
			}
			else
			{
				transform.LookAt(target);
			}
		}

	}
}
