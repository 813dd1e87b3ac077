/*
 * Makes a pooled pickup that reacts to the player. A collider tagged "Player" entering its trigger
 * raises a resource event or a Booster boost, chosen by collectType. It then spawns a pooled
 * particle effect, hides the visual and turns off the collider. Each frame, once the engineer's
 * moving target has passed it in z, it hands itself to
 * LevelCreationEventManager.TriggerFreeResource. OnEnable undoes the hiding so a reused instance
 * can be collected again, and a field reset moves it back by the retraction amount.
 */
using UnityEngine;

public class Collect : MonoBehaviour {
	static int collectCount;

	public TreasureMaster.CollectPrefabType collectType;
	public Engineer engineer;

	public GameObject collectParticlesPrefab;

	public GameObject collectVisual;

	public float collectValue;
	public float effectDuration;

	Booster theBooster;
	public float destroyDelay = 1f;

	void OnEnable()
	{
		LevelCreationEventManager.OnFieldReset += OnFieldReset;

		// Booster.Instance is cached here because GetCollected uses it for each of the four boost
		// types.
		theBooster = Booster.Instance;

		destroyDelay = 1f;

		gameObject.collider.enabled = true;

		if(collectVisual != null)
		{
			collectVisual.SetActive(true);
		}
	}
	
	void OnDisable()
	{
		LevelCreationEventManager.OnFieldReset -= OnFieldReset;
	}

	void OnFieldReset(float retractionAmount)
	{
		transform.parent = null;

		// Detaches from any parent, then moves back in z by the retraction amount; for example z
		// 520 with a retraction of 500 becomes 20.
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - retractionAmount);
	}

	void Update () 
	{
		if(engineer!= null && engineer.movingTarget != null)
		{
			if(engineer.movingTarget.transform.position.z > transform.position.z)
			{
				LevelCreationEventManager.TriggerFreeResource (this.gameObject, collectType);
			}
		}
	}
	
	void OnTriggerEnter(Collider collidingObject)
	{
		if (collidingObject.CompareTag ("Player")) 
		{
			GetCollected();
		}
	}

	public void GetCollected ()
	{
		Boost theBoost = null;
				
		switch (collectType) 
		{
		case TreasureMaster.CollectPrefabType.R1:
			// collectValue is truncated to int here, so 2.9 sends 2.
			CollectibleEventManager.TriggerR1Collected((int)collectValue);
			break;
		case TreasureMaster.CollectPrefabType.R3:
			CollectibleEventManager.TriggerR3Collected((int)collectValue);
			break;
		case TreasureMaster.CollectPrefabType.DOUBLER:
			theBoost = new Boost(Boost.BoostType.Score_Multiplier, Boost.BoostLifeSpan.Time_Limited, collectValue, effectDuration);
			theBooster.TriggerBoost(theBoost);
			break;
		case TreasureMaster.CollectPrefabType.HULL_REPAIR:
			// Hull repair is the one one-time boost; the other three are time-limited.
			theBoost = new Boost(Boost.BoostType.Hull_Repair, Boost.BoostLifeSpan.One_Time, collectValue, effectDuration);
			theBooster.TriggerBoost(theBoost);
			break;
		case TreasureMaster.CollectPrefabType.WEAPON_POTENCY:
			theBoost = new Boost(Boost.BoostType.Weapon_Potency, Boost.BoostLifeSpan.Time_Limited, collectValue, effectDuration);
			theBooster.TriggerBoost(theBoost);
			break;
		case TreasureMaster.CollectPrefabType.MAGNET:
			theBoost = new Boost(Boost.BoostType.Magnet, Boost.BoostLifeSpan.Time_Limited, collectValue, effectDuration);
			theBooster.TriggerBoost(theBoost);
			break;
		// Any other type raises nothing but still plays particles and hides the pickup.
		default:
			break;
		}

		TriggerParticles ();

		DestroyDelayed ();
	}

	void TriggerParticles()
	{
		if (collectParticlesPrefab != null) 
		{
			GameObject collectEffect = WeaponFxManager.Instance.GetNextFreeOf(collectParticlesPrefab, null);
			// The effect is placed 1.8 units further along world z and turned by this object's
			// rotation times a fixed offset.
			collectEffect.transform.position = transform.position + new Vector3 (0f, 0f, 1.8f);
			Vector3 rotation = new Vector3 (-90f, 90f, 0f);
			Quaternion quaternion = rotation.ToQuaternion();
			collectEffect.transform.rotation = transform.rotation * quaternion;

			collectEffect.SetActive(true);
		

		}
	}

	void DestroyDelayed()
	{
		gameObject.collider.enabled = false;

		if(collectVisual != null)
		{
			collectVisual.SetActive(false);
		}
	}
}
