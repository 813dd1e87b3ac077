/*
 * Aims the gatling at a GunFollow target each frame, easing pitch toward it within up and down
 * limits and adding random spread while firing. It asks TargettingManager for a new target when
 * the current one is gone or close to the reach limits. Horizontal aim is read from
 * SmoothDampLookRotation. The limit tangents passed to ChangeTarget are computed once in Awake
 * from limits reduced by the change buffers.
 */
using System;
using UnityEngine;
using static LanveRenLevelUtility;

public class GatlingRotator : MonoBehaviour
{
	public GunFollow target;
	public float dampingFactor;
	public float maxHorizontalReachAngle;
	public float maxVerticalUpwardsReachAngle;
	public float maxVerticalDownwardsReachAngle;
	public float randomSpreadUpdateRate;

	public float maxRandomVerticalSpread;
	public float maxRandomHorizontalSpread;

	public SmoothDampLookRotation sdlr;

	/// <summary>
	/// Random offsets in degrees, rolled again every randomSpreadUpdateRate seconds while firing.
	/// </summary>
	float verticalSpreadAmount;
	float horizontalSpreadAmount;

	bool isFiring;

	float verticalLimitTangent;
	float horizontalLimitTangent;

	public float horizontalTargetChangeBuffer = 1f; //so no monsters go to unreachable places
	public float verticalTargetChangeBuffer = 1f;

	void Awake()
	{
		float PI = Mathf.PI;
		// E.g. a 30° upward limit with buffer 1 gives tan 29°, about 0.554.
		verticalLimitTangent = Mathf.Tan((maxVerticalUpwardsReachAngle - verticalTargetChangeBuffer) * PI / 180);

		if (sdlr != null)
		{
			horizontalLimitTangent = Mathf.Tan((sdlr.maxHorizontalSpreadAngle - horizontalTargetChangeBuffer) * PI / 180);
		}
	}

	void OnEnable()
	{
		WeaponEventManager.OnGatlingStartFiring += OnStartFiring;
		WeaponEventManager.OnGatlingStopFiring += OnStopFiring;
	}

	void OnDisable()
	{
		WeaponEventManager.OnGatlingStartFiring -= OnStartFiring;
		WeaponEventManager.OnGatlingStopFiring -= OnStopFiring;
	}

	void OnStartFiring()
	{
		isFiring = true;
		// Starts a self-rescheduling chain; OnStopFiring ends it by clearing isFiring.
		TimerUtility.Instance.RegisterTimer(randomSpreadUpdateRate, CountdownScope.Level, s => SpreadUpdate(s));
	}

	void OnStopFiring()
	{
		verticalSpreadAmount = 0f;
		horizontalSpreadAmount = 0f;
		isFiring = false;
	}

	void SpreadUpdate(string k)
	{
		if (isFiring)
		{
			// Symmetric around zero; a max of 4 gives -2 to 2.
			verticalSpreadAmount = UnityEngine.Random.Range(-maxRandomVerticalSpread / 2, maxRandomVerticalSpread / 2);
			horizontalSpreadAmount = UnityEngine.Random.Range(-maxRandomHorizontalSpread / 2, maxRandomHorizontalSpread / 2);
			TimerUtility.Instance.RegisterTimer(randomSpreadUpdateRate, CountdownScope.Level, s => SpreadUpdate(s));
		}
	}

	public void TriggerTargetChange()
	{
		TargettingManager.Instance.ChangeTarget(transform.position, verticalLimitTangent, horizontalLimitTangent);
	}

	// Update is called once per frame
	void Update()
	{
		if (target != null)
		{

			if (target.transformToFollow == null)
			{
				UIManager.TriggerTargetCleared();
				TriggerTargetChange();
			}

			if (dampingFactor != 0)
			{
				Quaternion targetRotation = Quaternion.LookRotation(target.transform.position - transform.position);
				Vector3 eulerRotation = QuaternionTransformations.ToEuler(targetRotation);
				eulerRotation.y = 0; // don't effect horizontal rotation
				float angleMeasure = sdlr != null ? sdlr.horizontalAngle : 0f;

				if (sdlr != null)
				{
					float hrangle = sdlr.maxHorizontalSpreadAngle;

					// E.g. hrangle 60 and buffer 1 request a new target for angles in (59, 180) or
					// (180, 301).
					if (angleMeasure > 180 && angleMeasure < 360 - hrangle + horizontalTargetChangeBuffer)
					{
						TriggerTargetChange();
					}

					if (angleMeasure < 180 && angleMeasure > hrangle - horizontalTargetChangeBuffer)
					{
						TriggerTargetChange();
					}
				}

				if (maxVerticalUpwardsReachAngle != 0)
				{
					// Euler x above 180 is upward pitch; e.g. a limit of 30 clamps 300 to 330, and
					// the next check then requests a new target, since 330 is below 331.
					if (eulerRotation.x > 180 && eulerRotation.x < 360 - maxVerticalUpwardsReachAngle)
					{
						eulerRotation.x = 360 - maxVerticalUpwardsReachAngle;
					}

					if (eulerRotation.x > 180 && eulerRotation.x < 360 - maxVerticalUpwardsReachAngle + verticalTargetChangeBuffer)
					{
						TriggerTargetChange();
					}
				}
				else if (eulerRotation.x > 180 && eulerRotation.x < 360)
				{
					eulerRotation.x = 0;
				}

				if (maxVerticalDownwardsReachAngle != 0)
				{
					if (eulerRotation.x < 180 && eulerRotation.x > maxVerticalDownwardsReachAngle)
					{
						eulerRotation.x = maxVerticalDownwardsReachAngle;
					}
				}
				else if (eulerRotation.x < 180 && eulerRotation.x > 0)
				{
					eulerRotation.x = 0;
				}

				if (maxVerticalDownwardsReachAngle == 0 && maxVerticalUpwardsReachAngle == 0)
				{
					eulerRotation.x = 0;
				}

				// Spread is added after clamping, so it can push past the limits.
				eulerRotation.x += verticalSpreadAmount;
				eulerRotation.y += horizontalSpreadAmount;
				targetRotation = QuaternionTransformations.ToQuaternion(eulerRotation);
				// Moves a deltaTime times dampingFactor fraction toward the target each frame; a
				// factor of 0 snaps with LookAt instead.
				transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, Time.deltaTime * dampingFactor);
			}
			else
			{
				transform.LookAt(target.transform);
			}
		}
	}
}
