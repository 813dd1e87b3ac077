/*
 * A static hub of game events. Senders call a Trigger method and every subscribed handler runs, in
 * subscription order. Because the events are static, subscriptions outlive scenes and objects
 * until they are removed, so subscribers must unsubscribe, as WarfareEntity does in OnDisable.
 * Receivers get every event and decide for themselves whether they are the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarfareEventManager
{
	#region Declare delegate types
	/// <summary>
	/// These delegate signatures fix the argument lists that subscribers must match. Killed and
	/// dying events pass the attacker map so receivers can credit everyone who dealt continuous
	/// damage.
	/// </summary>
	public delegate void OnEntityEvent(WarfareEntity entity);
	public delegate void OnGameEntityCollisionEvent(WarfareEntity entity, float damage, Vector3 impactPosition, Vector3 forceSustained);
	public delegate void OnGameEntityShotEvent(WarfareEntity entity, WarfareEntity attacker, Warfare.WeaponType weapon, float damage, float shieldBypassRatio);
	public delegate void OnGameEntityBeingShotEvent(WarfareEntity entity, WarfareEntity attacker, Warfare.WeaponType weapon, float damage, float rate);
	public delegate void OnWarfareEntityKilledEvent(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers);
	public delegate void OnWarfareEntityDyingEvent(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers);
	public delegate void OnPlayerShieldEvent();
	public delegate void OnPlayerHitEvent(Vector3 position, Warfare.WeaponType weapon);
	public delegate void OnBossEnteringEvent(WarfareEntity entity, int stage);
	public delegate void OnBossHealthStateChangedEvent(WarfareEntity entity, Warfare.HealthState state);
	public delegate void OnEnemyTargetedEvent(Enemy enemy);
	public delegate void OnBossTargetedEvent(Boss boss);
	#endregion
	#region Declare delegated methods
	public static event OnEntityEvent OnBossEntered;
	public static event OnEntityEvent OnEnemyEscaping;
	public static event OnGameEntityCollisionEvent OnGameEntityCollision;
	public static event OnGameEntityShotEvent OnGameEntityShot;
	/// <summary>
	/// The start and end events share one signature. A sender must pass the same damagePerTick to
	/// end as it passed to start, so the receiver's running total and attacker entry cancel back to
	/// zero.
	/// </summary>
	public static event OnGameEntityBeingShotEvent OnGameEntityStartContinuousDamage;
	public static event OnGameEntityBeingShotEvent OnGameEntityEndContinuousDamage;
	public static event OnWarfareEntityKilledEvent OnEnemyKilled;
	public static event OnWarfareEntityKilledEvent OnPlayerKilled;
	public static event OnWarfareEntityKilledEvent OnBossKilled;
	public static event OnWarfareEntityDyingEvent OnEnemyDying;
	public static event OnWarfareEntityDyingEvent OnPlayerDying;
	public static event OnWarfareEntityDyingEvent OnBossDying;
	public static event OnPlayerShieldEvent OnPlayerShieldUp;
	public static event OnPlayerShieldEvent OnPlayerShieldDown;
	public static event OnPlayerHitEvent OnPlayerShieldHit;
	public static event OnPlayerHitEvent OnPlayerHullHit;
	public static event OnBossEnteringEvent OnBossEntering;
	public static event OnBossHealthStateChangedEvent OnBossHealthStateChanged;
	public static event OnEnemyTargetedEvent OnEnemyTargeted;
	public static event OnBossTargetedEvent OnBossTargeted;
	#endregion

	/// <summary>
	/// Each Trigger checks for null first, so raising an event with no subscribers does nothing
	/// instead of throwing.
	/// </summary>
	public static void TriggerEnemyEscaping(WarfareEntity entity)
	{
		if (OnEnemyEscaping != null)
		{
			OnEnemyEscaping(entity);
		}
	}

	public static void TriggerGameEntityCollision(WarfareEntity entity, float damage, Vector3 impactPosition, Vector3 forceSustained)
	{
		if (OnGameEntityCollision != null)
		{
			OnGameEntityCollision(entity, damage, impactPosition, forceSustained);
		}
	}

	/// <summary>
	/// shieldBypassRatio defaults to 0, so by default the receiving entity aims all the damage at
	/// its shield first.
	/// </summary>
	public static void TriggerGameEntityShot(WarfareEntity entity, WarfareEntity attacker, Warfare.WeaponType weapon, float damage, float shieldBypassRatio = 0f)
	{
		if (OnGameEntityShot != null)
		{
			OnGameEntityShot(entity, attacker, weapon, damage, shieldBypassRatio);
		}
	}

	/// <summary>
	/// rate is forwarded to subscribers, but WarfareEntity's handlers ignore it and tick on their
	/// own timer.
	/// </summary>
	public static void TriggerGameEntityStartContinuousDamage(WarfareEntity entity, WarfareEntity attacker, Warfare.WeaponType weapon, float damagePerTick, float rate)
	{
		if (OnGameEntityStartContinuousDamage != null)
		{
			OnGameEntityStartContinuousDamage(entity, attacker, weapon, damagePerTick, rate);
		}
	}

	public static void TriggerGameEntityEndContinuousDamage(WarfareEntity entity, WarfareEntity attacker, Warfare.WeaponType weapon, float damagePerTick, float rate)
	{
		if (OnGameEntityEndContinuousDamage != null)
		{
			OnGameEntityEndContinuousDamage(entity, attacker, weapon, damagePerTick, rate);
		}
	}

	/// <summary>
	/// The attackers map is passed as it is, so handlers see the same dictionary the sender holds.
	/// </summary>
	public static void TriggerEnemyKilled(WarfareEntity enemy, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		if (OnEnemyKilled != null)
		{
			OnEnemyKilled(enemy, cod, attacker, weapon, attackers);
		}
	}

	public static void TriggerPlayerKilled(WarfareEntity enemy, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		if (OnPlayerKilled != null)
		{
			OnPlayerKilled(enemy, cod, attacker, weapon, attackers);
		}
	}

	public static void TriggerBossKilled(WarfareEntity boss, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		if (OnBossKilled != null)
		{
			OnBossKilled(boss, cod, attacker, weapon, attackers);
		}
	}

	/// <summary>
	/// Position and rotation are passed as separate values, so a handler still has the pose it
	/// needs without reading from the entity.
	/// </summary>
	public static void TriggerEnemyDying(WarfareEntity enemy, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		if (OnEnemyDying != null)
		{
			OnEnemyDying(enemy, entityPosition, entityRotation, stage, cod, attacker, weapon, attackers);
		}
	}

	public static void TriggerPlayerDying(WarfareEntity enemy, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		if (OnPlayerDying != null)
		{
			OnPlayerDying(enemy, entityPosition, entityRotation, stage, cod, attacker, weapon, attackers);
		}
	}

	public static void TriggerBossDying(WarfareEntity boss, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		if (OnBossDying != null)
		{
			OnBossDying(boss, entityPosition, entityRotation, stage, cod, attacker, weapon, attackers);
		}
	}

	/// <summary>
	/// The shield up and down events carry no arguments, so handlers must look up any player state
	/// they need themselves.
	/// </summary>
	public static void TriggerPlayerShieldUp()
	{
		if (OnPlayerShieldUp != null)
		{
			OnPlayerShieldUp();
		}
	}

	public static void TriggerPlayerShieldDown()
	{
		if (OnPlayerShieldDown != null)
		{
			OnPlayerShieldDown();
		}
	}

	/// <summary>
	/// The shield-hit and hull-hit events share a signature; which one is raised tells handlers
	/// where the player was struck.
	/// </summary>
	public static void TriggerPlayerShieldHit(Vector3 position, Warfare.WeaponType weapon)
	{
		if (OnPlayerShieldHit != null)
		{
			OnPlayerShieldHit(position, weapon);
		}
	}

	public static void TriggerPlayerHullHit(Vector3 position, Warfare.WeaponType weapon)
	{
		if (OnPlayerHullHit != null)
		{
			OnPlayerHullHit(position, weapon);
		}
	}

	/// <summary>
	/// stage is forwarded unchanged to boss-entering handlers, and TriggerBossEntered then follows
	/// without a stage.
	/// </summary>
	public static void TriggerBossEntering(WarfareEntity entity, int stage)
	{
		if (OnBossEntering != null)
		{
			OnBossEntering(entity, stage);
		}
	}

	public static void TriggerBossEntered(WarfareEntity entity)
	{
		if (OnBossEntered != null)
		{
			OnBossEntered(entity);
		}
	}

	/// <summary>
	/// Raised with the boss and its new Warfare.HealthState, so handlers react to state changes
	/// rather than to raw hitpoint values.
	/// </summary>
	public static void TriggerBossHealthStateChanged(WarfareEntity entity, Warfare.HealthState state)
	{
		if (OnBossHealthStateChanged != null)
		{
			OnBossHealthStateChanged(entity, state);
		}
	}

	/// <summary>
	/// These targeting events take the concrete Enemy and Boss types rather than WarfareEntity.
	/// </summary>
	public static void TriggerEnemyTargeted(Enemy enemy)
	{
		if (OnEnemyTargeted != null)
		{
			OnEnemyTargeted(enemy);
		}
	}

	public static void TriggerBossTargeted(Boss boss)
	{
		if (OnBossTargeted != null)
		{
			OnBossTargeted(boss);
		}
	}
}
