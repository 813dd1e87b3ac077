/*
 * Plays a pooled explosion and shatter effect for one dying enemy at a chosen dying stage, then
 * moves the enemy on to its next stage. While enabled it listens to the warfare dying and killed
 * events. A dying event for its own enemy at the handled stage strips the physics parts, hides the
 * visual child and flings the shatter pieces. Update then waits until the explosion's pooled
 * object reports destroyed before signalling the next stage, and a later killed event ends the
 * shatter group.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyDeathAnimations : MonoBehaviour
{
	public GameObject explosionPrefab;
	public GameObject shatterGroupPrefab;
	public Transform visualChild;
	/// <summary>
	/// Dying stage handled here; it rises by one each time the next stage is signalled.
	/// </summary>
	public int handledExplosionStage = 1;
	public float explosionTransferedVelocityModifier = 1.0f;
	public float explosionPower = 1000;
	public Vector3 explosionPositionOffset = Vector3.zero;
	public float delayAfterExplosion = 2.0f;

	private Rigidbody[] childRigidbodies;
	private EnemyShatter shatterGroup;
	private PoolableObject explosionPO;
	private Enemy enemyEntity;
	private ConfigurableJoint joint;
	private bool exploding;
	private int initialExplosionStage;

	private GameObject uGameObject;
	private Collider uCollider;
	private Rigidbody uRigidbody;

	void Awake ()
	{
		uGameObject = gameObject;
		uCollider = collider;
		uRigidbody = rigidbody;
		enemyEntity = uGameObject.GetComponent<Enemy>();
		joint = uGameObject.GetComponent<ConfigurableJoint>();
		// Kept so OnEnable can restore the starting stage when the object is enabled again.
		initialExplosionStage = handledExplosionStage;

	}

	void OnEnable()
	{
		visualChild.gameObject.SetActive(true);
		handledExplosionStage = initialExplosionStage;
		WarfareEventManager.OnEnemyDying += OnEnemyDying;
		WarfareEventManager.OnEnemyKilled += OnEnemyKilled;
	}

	void OnDisable()
	{
		WarfareEventManager.OnEnemyDying -= OnEnemyDying;
		WarfareEventManager.OnEnemyKilled -= OnEnemyKilled;
	}

	private void Update()
	{
		if(exploding)
		{
			// The explosion counts as over once its pooled object is marked destroyed; clearing
			// exploding first means one signal per explosion.
			if(explosionPO != null)
				if(explosionPO.destroyed)
				{
					exploding = false;
					SignalNextStage(string.Empty);
				}
		}
	}


	void SignalNextStage(string timer)
	{
		// Pre-increment: from stage 1 the enemy is told to enter stage 2, and later stage 1 events
		// no longer match here.
		enemyEntity.NextDyingStage(++handledExplosionStage);
	}
	
	void OnEnemyDying(WarfareEntity entity, 
	                  Vector3 entityPosition, 
	                  Quaternion entityRotation, 
	                  int stage,  
	                  Warfare.CauseOfDeath cod, 
	                  WarfareEntity attacker, 
	                  Warfare.WeaponType weapon, 
	                  Dictionary<WarfareEntity, float> attackers )
	{
		
		if(enemyEntity == entity && stage == handledExplosionStage)
		{
			// Read before the rigidbody and collider are destroyed, since both values are used
			// afterwards.
			Vector3 transferedVelocity = uRigidbody.velocity;
			float colliderWidth = uCollider.bounds.extents.x;
			Destroy(joint);
			Destroy(uRigidbody);
			Destroy(uCollider);
			
			visualChild.gameObject.SetActive(false);
			
			GameObject objExp;
			objExp = WeaponFxManager.Instance.GetNextFreeOf(explosionPrefab, out explosionPO);
			
			GameObject objShatter;
			PoolableObject shatterPO;
			objShatter = WeaponFxManager.Instance.GetNextFreeOf(shatterGroupPrefab, out shatterPO);
			
			// If either pooled object is unavailable, nothing plays and exploding stays false, so
			// the next stage is signalled at once.
			if(objExp != null && objShatter != null)
			{
				objExp.SetActive(true);
				objShatter.SetActive(true);
				exploding = true;
				
				objExp.transform.position = entityPosition + explosionPositionOffset;
				objExp.particleSystem.Play();
				
				objShatter.transform.position = entityPosition;
				objShatter.transform.rotation = entityRotation;
				objShatter.transform.parent = null;
				
				shatterGroup = shatterPO as EnemyShatter;
				
				childRigidbodies = shatterGroup.ChildRigidbodies;
				
				foreach(Rigidbody rb in childRigidbodies)
				{
					if(rb != null)
					{
						// Each piece gets an instant velocity of 120 along world forward plus the
						// enemy's scaled velocity, then an explosion push whose radius is the
						// collider's x half-width.
						rb.AddForce(Vector3.forward * 120f + transferedVelocity * explosionTransferedVelocityModifier,
						            ForceMode.VelocityChange);
						rb.AddExplosionForce(explosionPower, entityPosition, colliderWidth);
					}
				}
			}
			else
			{
				SignalNextStage(string.Empty);
			}
		}
	}

	void OnEnemyKilled(	WarfareEntity entity, 
	                    Warfare.CauseOfDeath cod, 
	                    WarfareEntity attacker, 
	                    Warfare.WeaponType weapon,
	                    Dictionary<WarfareEntity, float> attackers)
	{
		if(enemyEntity == entity && shatterGroup != null)
		{
			shatterGroup.Kill();
		}
	}
}
