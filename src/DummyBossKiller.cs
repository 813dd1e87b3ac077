/*
 * Ties a boss's death to effects and a delayed removal. When the watched enemy starts dying, this
 * component spawns explosion and flame effects under itself, hides the enemy's renderer and arms a
 * flag. Update turns that flag into a single level-scoped timer, and when the timer fires
 * DestroyBoss raises the boss-death condition and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class DummyBossKiller : MonoBehaviour
{
	public Enemy thisEnemy;
	public GameObject explosionEffect;
	public GameObject flamesEffect;
	public float explosionTime;
	private bool startExplosionCountDown = false;
	
	void OnEnable()
	{
		WarfareEventManager.OnEnemyDying += OnEnemyDying;
		WarfareEventManager.OnEnemyKilled += OnEnemyKilled;
	}
	
	private void OnEnemyKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		if(entity.Equals(thisEnemy))
		{
			GamePlayEventManager.TriggerRefreshBossState(false, 0);
		}
	}
	
	private void OnEnemyDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{		
		if(entity.Equals(thisEnemy))
		{
			// Any dying event for this enemy, whatever its stage, spawns another pair of effects
			// and arms another countdown.
			GameObject explosion = Instantiate(explosionEffect, thisEnemy.transform.position, thisEnemy.transform.rotation) as GameObject;
			// Parenting the effects here means Destroy in DestroyBoss removes them along with this
			// object.
			explosion.transform.parent = this.transform;
			
			GameObject flames = Instantiate(flamesEffect, thisEnemy.transform.position - new Vector3(0, 0, 1), thisEnemy.transform.rotation) as GameObject;
			flames.transform.parent = this.transform;
			
			startExplosionCountDown = true;
			thisEnemy.gameObject.renderer.enabled = false;
		}
	}
	
	private void DestroyBoss(string s)
	{
		
		DebugWrapper.Log("[Boss] Good-bye cruel world!");
		GamePlayEventManager.TriggerCondition(GameConstants.StockConditions.DEATH_BOSS, string.Empty);
		Destroy(this.gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(startExplosionCountDown)
		{
			// The flag is cleared right after registering, so each dying event yields exactly one
			// timer.
			TimerUtility.Instance.RegisterTimer(explosionTime, CountdownScope.Level, delegate(string s) {DestroyBoss(s);});
			startExplosionCountDown= false;
		}
	}
}
