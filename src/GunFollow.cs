/*
 * Moves an aiming point toward the current target, and back to a rest position when there is none.
 * TargettingEventManager events set or clear transformToFollow. Update then eases toward the
 * target with per-axis SmoothDamp, using smoothing times that shrink every frame. Once all three
 * axes reach the target, later frames snap straight to it. With no target, the local position
 * eases back to naturalPosition, pushed forward on z by minZProximity. The goal z is never closer
 * than minZProximity ahead of the parent.
 */
using UnityEngine;

public class GunFollow : MonoBehaviour
{
	private const int CHECK_TARGET_DROPOFF_FRAME_INTERVAL = 10;

	public Transform transformToFollow;

	public Transform naturalPosition;

	[CommentFloatAttribute("Min targetting distance. ( For angular limits check smoothfollow )  ")]
	public float minZProximity;

	/// <summary>
	/// Starting SmoothDamp times per axis, copied into lockingSmoothness at Start and whenever a
	/// new target arrives.
	/// </summary>
	public Vector3 lockingSmoothnessStartsFrom;

	/// <summary>
	/// Fraction per second by which the smoothing times shrink, so the approach speeds up the
	/// longer it lasts.
	/// </summary>
	public float lockingSmo0thnessSpeedMultiplierPerSec;

	public Vector3 returnToNaturalPositionSmoothness;

	private Vector3 currentVelocity = Vector3.zero;

	private Vector3 lockingSmoothness;

	private Vector3 lockingVelocity = Vector3.zero;

	private Vector3 candidatePosition;

	/// <summary>
	/// Stays set after the target is cleared, so retargeting the same transform skips easing and
	/// snaps at once.
	/// </summary>
	private Transform lockedOnTransform;

	/// <summary>
	/// Set on each new target so that the next Update resets the smoothing times before easing.
	/// </summary>
	private bool restart = true;

	private Vector3 deathVel;

	private void Start()
	{
		lockingSmoothness = lockingSmoothnessStartsFrom;
	}

	private void OnEnable()
	{
		TargettingEventManager.OnGameEntityTargetted += OnGameEntityTargetted;
		TargettingEventManager.OnClearTarget += OnClearTarget;
		GamePlayEventManager.OnMovingAnchorFollowObject += OnMovingAnchorFollowObject;
		GameManager.OnPlayerRevived += OnPlayerRevived;
	}

	private void OnClearTarget()
	{
		transformToFollow = null;
	}

	private void OnPlayerRevived(bool revived)
	{
	}

	private void OnMovingAnchorFollowObject(GameObject interractingObject)
	{
	}

	private void OnDisable()
	{
		TargettingEventManager.OnGameEntityTargetted -= OnGameEntityTargetted;
		TargettingEventManager.OnClearTarget -= OnClearTarget;
		GamePlayEventManager.OnMovingAnchorFollowObject -= OnMovingAnchorFollowObject;
		GameManager.OnPlayerRevived -= OnPlayerRevived;
	}

	private void OnGameEntityTargetted(WarfareEntity warfareEntity)
	{
		if (warfareEntity != null)
		{
			// A null entity is ignored and leaves the current target in place.
			transformToFollow = TargettingManager.Instance.GetTargetTransform(warfareEntity);
			restart = true;
		}
	}

	private void Update()
	{
		if (transformToFollow)
		{
			if (transformToFollow != lockedOnTransform)
			{
				if (restart)
				{
					lockingSmoothness = lockingSmoothnessStartsFrom;
					restart = false;
				}
				Vector3 position = transform.position;
				Vector3 position2 = transformToFollow.position;
				// Example: with the parent at z 10, minZProximity 5 and the target at z 12, the
				// goal z becomes 15.
				if (position2.z - (transform.parent.position.z + minZProximity) < 0f)
				{
					position2.z = transform.parent.position.z + minZProximity;
				}
				// Shrinks the times geometrically. Example: a multiplier of 0.5 at 60 fps scales
				// them by about 0.9917 each frame.
				lockingSmoothness *= 1f - lockingSmo0thnessSpeedMultiplierPerSec * Time.deltaTime;
				position.x = Mathf.SmoothDamp(position.x, position2.x, ref lockingVelocity.x, lockingSmoothness.x);
				position.y = Mathf.SmoothDamp(position.y, position2.y, ref lockingVelocity.y, lockingSmoothness.y);
				position.z = Mathf.SmoothDamp(position.z, position2.z, ref lockingVelocity.z, lockingSmoothness.z);
				// If SmoothDamp yields NaN on any axis, the object keeps its previous position for
				// this frame.
				if (float.IsNaN(position.x) || float.IsNaN(position.y) || float.IsNaN(position.z))
				{
					position = transform.position;
				}
				transform.position = position;
				// Locking needs all three axes equal within Mathf.Approximately; after that, the
				// else branch follows the target exactly.
				if (Mathf.Approximately(position.x, position2.x) && Mathf.Approximately(position.y, position2.y) && Mathf.Approximately(position.z, position2.z))
				{
					lockedOnTransform = transformToFollow;
				}
			}
			else
			{
				Vector3 position3 = transformToFollow.position;
				if (position3.z - (transform.parent.position.z + minZProximity) < 0f)
				{
					position3.z = transform.parent.position.z + minZProximity;
				}
				transform.position = position3;
			}
			return;
		}
		Vector3 localPosition = transform.localPosition;
		localPosition.x = Mathf.SmoothDamp(localPosition.x, naturalPosition.localPosition.x, ref currentVelocity.x, returnToNaturalPositionSmoothness.x);
		localPosition.y = Mathf.SmoothDamp(localPosition.y, naturalPosition.localPosition.y, ref currentVelocity.y, returnToNaturalPositionSmoothness.y);
		// The rest position lies minZProximity further along z than naturalPosition.
		localPosition.z = Mathf.SmoothDamp(localPosition.z, naturalPosition.localPosition.z + minZProximity, ref currentVelocity.z, returnToNaturalPositionSmoothness.z);
		transform.localPosition = localPosition;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position, new Vector3(3f, 3f, 3f));
	}
}
