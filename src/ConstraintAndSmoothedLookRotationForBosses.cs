/*
 * Turns a boss's base, and in two-joint mode its child, toward the player within angular limits.
 * OnEnable creates a helper object with this transform's pose under the same parent. Each Update
 * the helper looks at the target and has its local pitch and yaw clamped to the spread angles, and
 * the joints are then eased toward its local angles with SmoothDampAngle. In two-joint mode the
 * base takes only yaw and the child only pitch; in single-joint mode the base takes both. Both
 * modes share one angular velocity vector across frames, and the helper is destroyed on disable.
 */
using UnityEngine;

public class ConstraintAndSmoothedLookRotationForBosses : MonoBehaviour 
{
	public Transform targetTransform;
	public GameObject ChildElement;
	public GameObject BaseElement;

	public bool singleJoint = false;
	
	public float targettingDelay;

	public float verticalSpreadAngle = 0f;
	public float horizontalSpreadAngle = 0f;

	GameObject targetRotationObject;
	Vector3 targettingAngularVelocity;

	Transform tTransform;
	Transform bTransform;
	Transform cTransform;
	
	void OnEnable()
	{
		Transform player;

		// A found player replaces any inspector target; if none is found, the existing
		// targetTransform stays.
		TargettingManager.Instance.GetPlayer(out player);
		if(player != null)
		{
			targetTransform = player;
		}

		targetRotationObject = new GameObject();
		targetRotationObject.name = "Rotation object";

		tTransform = targetRotationObject.transform;
		bTransform = BaseElement.transform;

		// ChildElement is only read in two-joint mode, so it may be left empty when singleJoint is
		// set.
		if(!singleJoint)
		{
			cTransform = ChildElement.transform;
		}

		tTransform.position = transform.position;
		tTransform.rotation = transform.rotation;
		tTransform.parent = transform.parent;
	}

	void OnDisable()
	{
		Destroy(targetRotationObject);
	}

	void Update()
	{
		if(targetTransform!=null)
		{
			RotateRotationObject();
			if(singleJoint)
			{
				AlignTargetSingle(tTransform.localRotation);
			}
			else
			{
				AlignTarget(tTransform.localRotation);
			}
		}

	}

	void AlignTargetSingle(Quaternion targetAlignment)
	{
		Quaternion bCurrentRotation = bTransform.localRotation;

		Vector3 bEuler = bCurrentRotation.ToEuler();
		Vector3 targetAlignmentEuler = targetAlignment.ToEuler();

		bEuler.x = Mathf.SmoothDampAngle(bEuler.x, targetAlignmentEuler.x , ref targettingAngularVelocity.x, targettingDelay);
		// Yaw aims 180 degrees away from the helper, so a helper yaw of 30 eases the base toward
		// 210 (-150).
		bEuler.y = Mathf.SmoothDampAngle(bEuler.y, targetAlignmentEuler.y-180f , ref targettingAngularVelocity.y, targettingDelay);

		// Angles within 0.01 of zero are snapped to exactly zero before the rotation is rebuilt.
		if(bEuler.x > -0.01f && bEuler.x < 0.01f)
		{
			bEuler.x = 0f;
		}

		if(bEuler.y > -0.01f && bEuler.y < 0.01f)
		{
			bEuler.y = 0f;
		}

		if(bEuler.z > -0.01f && bEuler.z < 0.01f)
		{
			bEuler.z = 0f;
		}
		
		bCurrentRotation = bEuler.ToQuaternion();

		bTransform.localRotation = bCurrentRotation;
	}

	void AlignTarget(Quaternion targetAlignment)
	{
		Quaternion bCurrentRotation = bTransform.localRotation;
		Quaternion cCurrentRotation = cTransform.localRotation;
		
		Vector3 bEuler = bCurrentRotation.ToEuler();
		Vector3 cEuler = cCurrentRotation.ToEuler();
		Vector3 targetAlignmentEuler = targetAlignment.ToEuler();

		cEuler.x = Mathf.SmoothDampAngle(cEuler.x, targetAlignmentEuler.x , ref targettingAngularVelocity.x, targettingDelay);
		bEuler.y = Mathf.SmoothDampAngle(bEuler.y, targetAlignmentEuler.y , ref targettingAngularVelocity.y, targettingDelay);

		if(cEuler.x > -0.01f && cEuler.x < 0.01f)
		{
			cEuler.x = 0f;
		}

		if(bEuler.y > -0.01f && bEuler.y < 0.01f)
		{
			bEuler.y = 0f;
		}

		bCurrentRotation = bEuler.ToQuaternion();
		bTransform.localRotation = bCurrentRotation;
		
		cCurrentRotation = cEuler.ToQuaternion();
		cTransform.localRotation = cCurrentRotation;
	}

	protected void RotateRotationObject()
	{
		if(targetTransform != null)
		{
			tTransform.LookAt(targetTransform);

			Vector3 targetRotation = tTransform.localRotation.ToEuler();

			float angleX = targetRotation.x;
			// Yaw is tested against the horizontal limit in the same 0 to 360 range as pitch.
			float angleY = targetRotation.y;
			
			float XConstrainTarget = 0f;
			float YConstrainTarget = 0f;
			
			bool XConstrain = false;
			bool YConstrain = false;
			
			// With a spread of 40 the half is 20: a pitch of 35 clamps to 20, a pitch of 300
			// clamps to 340, and 10 or 350 pass unchanged. A spread of 0 clamps any nonzero pitch.
			if(angleX > verticalSpreadAngle/2f && angleX < 360f - verticalSpreadAngle/2f)
			{
				if(angleX < 180f)
				{
					XConstrainTarget = verticalSpreadAngle/2f;
				}
				else if(angleX >= 180f)
				{
					XConstrainTarget = 360f - verticalSpreadAngle/2f;
				}
				XConstrain=true;
			}
			
			if(angleY > horizontalSpreadAngle/2f && angleY < 360f - horizontalSpreadAngle/2f)
			{
				if(angleY < 180f)
				{
					YConstrainTarget = horizontalSpreadAngle/2f;
				}
				else if(angleY >= 180f)
				{
					YConstrainTarget = 360f - horizontalSpreadAngle/2f;
				}
				YConstrain=true;
			}
			
			// Pitch and yaw are written back separately, each after re-reading the helper's
			// current local rotation.
			if(XConstrain)
			{
				Quaternion cRotation = tTransform.localRotation;
				Vector3 cEuler = cRotation.ToEuler();
				
				cEuler.x = XConstrainTarget;
				
				cRotation = cEuler.ToQuaternion();
				tTransform.localRotation = cRotation;
			}
			
			if(YConstrain)
			{
				Quaternion cRotation = tTransform.localRotation;
				Vector3 cEuler = cRotation.ToEuler();
				
				// The clamped Y is written back in the same range it was tested in.
				cEuler.y = YConstrainTarget;
				
				cRotation = cEuler.ToQuaternion();
				tTransform.localRotation = cRotation; 
			}
		}
	}
}
