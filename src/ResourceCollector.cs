/*
 * Widens the collector's capsule trigger while a magnet boost runs, and restores the radius
 * recorded in Awake when the boost ends.
 */
using UnityEngine;

public class ResourceCollector : MonoBehaviour 
{
	public Transform collector;
	
	CapsuleCollider collectorCollider;
	float colliderRadiusOnLevelStart;

	int handledDyingStage;

	void Awake()
	{
		// collector needs a CapsuleCollider; any other collider type leaves this null.
		collectorCollider = collector.collider as CapsuleCollider;
		colliderRadiusOnLevelStart = collectorCollider.radius;
	}

	void OnEnable()
	{
		Booster.Instance.OnMagnetBoostStart += OnMagnetBoostStart;
		Booster.Instance.OnMagnetBoostEnd += OnMagnetBoostEnd;
	}

	void OnDisable()
	{
		Booster.Instance.OnMagnetBoostStart -= OnMagnetBoostStart;
		Booster.Instance.OnMagnetBoostEnd -= OnMagnetBoostEnd;
	}

	void OnLevelStarted ()
	{
		Booster.Instance.OnMagnetBoostStart += OnMagnetBoostStart;
		Booster.Instance.OnMagnetBoostEnd += OnMagnetBoostEnd;
	}

	void OnLevelFinished (bool forced)
	{
		if (forced) 
		{
			Booster.Instance.OnMagnetBoostStart -= OnMagnetBoostStart;
			Booster.Instance.OnMagnetBoostEnd -= OnMagnetBoostEnd;
		}
	}

	void OnPlayerDying (WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
	{
		// handledDyingStage is never assigned here, so it stays 0 and only stage 0 unsubscribes.
		if (stage == handledDyingStage) 
		{
			Booster.Instance.OnMagnetBoostStart -= OnMagnetBoostStart;
			Booster.Instance.OnMagnetBoostEnd -= OnMagnetBoostEnd;
		}
	}

	void OnMagnetBoostStart (float enhancement)
	{
		// Adds (Level/2 + 1) * 25, for example 75 at level 4 and 25 at level 0. A second start
		// before an end adds again, while an end always restores the Awake radius.
		collectorCollider.radius += (PlayerProgressionKeeper.Instance.Progression.Magnet.Level/2 + 1) * 25f;
	}
	
	void OnMagnetBoostEnd (float enhancement)
	{
		collectorCollider.radius = colliderRadiusOnLevelStart;
	}
}
