/*
 * Sets up the player ship's hull, shield, regeneration and attack rate from base values plus
 * upgrade enhancements for its gunship type. Awake stores the inspector bases in the shared
 * PlayerProgressionKeeper, and SetupVitals reads them back on each enable and revive.
 * SignalVitalsMessages turns changes in shield and hull into UI and warfare events. Death moves
 * the ship into a dying state and announces it; a revive restores it to alive with full vitals.
 */
using UnityEngine;


public class Gunship : WarfareEntity {

	public enum GunshipType { Light_Gunship, Heavy_Gunship, };

	public GunshipType gunship;
	public float maxHitpointBase = 500f;
	public bool regeneratesHitpointBase = false;
	public float hitpointRegenerationDelayBase = 2f;
	public float hitpointRegenerationRateBase = 0f;
	public float maxShieldBase = 500f;
	public bool regeneratesShieldBase = false;
	public float shieldRegenerationDelayBase = 0f;
	public float shieldRegenerationRateBase = 0f;
	public float attackRate = 1f;

	private PlayerProgressionKeeper progressionKeeper;

	/// <summary>
	/// SetupVitals rebuilds stats from the bases kept here and not from these fields. The hitpoint
	/// regeneration delay is not stored and is read from this component.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		type = Warfare.EntityType.Player;

		progressionKeeper = PlayerProgressionKeeper.Instance;

		progressionKeeper.BaseMaxHitpoint = maxHitpointBase;
		progressionKeeper.BaseMaxShield = maxShieldBase;
		progressionKeeper.BaseHitpointRegeneration = hitpointRegenerationRateBase;
		progressionKeeper.BaseShieldRegeneration = shieldRegenerationRateBase;
		progressionKeeper.BaseShieldRegenerationDelay = shieldRegenerationDelayBase;
		progressionKeeper.BaseAttackRate = attackRate;
	}

	void OnApplicationPause( bool paused ) {
		if( state == Warfare.State.Alive ) {
			GameManager.TriggerApplicationPaused( paused );
		}
	}

	/// <summary>
	/// Vitals are refilled on every enable, before the boost and revive handlers are attached.
	/// </summary>
	protected override void OnEnable() {
		base.OnEnable();
		SetupVitals();

		Booster.Instance.OnHullRepairBoost += OnHullRepairBoost;
		GameManager.OnPlayerRevived += OnPlayerRevived;
	}

	protected override void OnDisable() {
		Booster.Instance.OnHullRepairBoost -= OnHullRepairBoost;
		GameManager.OnPlayerRevived -= OnPlayerRevived;
		base.OnDisable();
	}

	public override void NextDyingStage( int stage ) {
		// Stages only move forward. Reaching stage 1 is announced, and other stages are only
		// recorded.
		if( dyingStage < stage ) {
			dyingStage = stage;
			if( stage == 1 ) {
				WarfareEventManager.TriggerPlayerDying( this, uTransform.position, uTransform.rotation, stage, causeOfDeath, killingAttacker, killingWeapon, killingAttackers );
			}
		}
	}

	protected override void Die( Warfare.CauseOfDeath cod, float damage, Warfare.WeaponType weapon = Warfare.WeaponType.Gatling_Normal, WarfareEntity attacker = null) {
		// The dying event carries the killer fields already stored on the entity and the current
		// dyingStage.
		causeOfDeath = cod;
		state = Warfare.State.Dying;

		UIManager.TriggerHitpointDepleted();

		WarfareEventManager.TriggerPlayerDying( this, uTransform.position, uTransform.rotation, dyingStage, causeOfDeath, killingAttacker, killingWeapon, killingAttackers );
	}

	void OnHullRepairBoost( float enhancement ) {
		if( state == Warfare.State.Alive ) {
			// Clamped to the maximum: with a maximum of 500, 450 hull and a boost of 100, the hull
			// becomes 500.
			hitpoint = Mathf.Min( maxHitpoint, hitpoint + enhancement );
		}
	}

	void OnPlayerRevived( bool revived ) {
		if( revived ) {
			state = Warfare.State.Alive;
			// Resetting dyingStage lets NextDyingStage announce stage 1 again after a later death.
			dyingStage = 0;
			SetupVitals();

			UIManager.TriggerShieldFull();
			UIManager.TriggerHitpointFull();
		}
	}

	protected override void SignalVitalsMessages() {
		if( !Mathf.Approximately( previousShield, shield ) ) {
			if( Mathf.Approximately( shield, 0f ) ) {
				WarfareEventManager.TriggerPlayerShieldDown();
				UIManager.TriggerShieldDepleted();
			} else if( Mathf.Approximately( shield, maxShield ) ) {
				UIManager.TriggerShieldFull();
			} else {
				UIManager.TriggerShieldPartial( MathUtility.Percentage01( shield, maxShield ) );
			}

			// Rising from zero raises shield-up, which GunshipShield uses to turn its physics
			// object back on.
			if( Mathf.Approximately( previousShield, 0f ) && shield > 0f ) {
				WarfareEventManager.TriggerPlayerShieldUp();
			}
		}

		// The hull uses the same empty, full and partial scheme but raises no warfare event.
		if( !Mathf.Approximately( previousHitpoint, hitpoint ) ) {
			if( Mathf.Approximately( hitpoint, 0f ) ) {
				//Triggered in die()
				UIManager.TriggerHitpointDepleted();
			} else if( Mathf.Approximately( hitpoint, maxHitpoint ) ) {
				UIManager.TriggerHitpointFull();
			} else {
				UIManager.TriggerHitpointPartial( MathUtility.Percentage01( hitpoint, maxHitpoint ) );
			}
		}
	}

	private void SetupVitals() {

		switch( gunship ) {
			case GunshipType.Light_Gunship:
				maxHitpoint = progressionKeeper.BaseMaxHitpoint + progressionKeeper.Progression.LightGunshipMaxHull.Enhancement;
				maxShield = progressionKeeper.BaseMaxShield + progressionKeeper.Progression.LightGunshipMaxShield.Enhancement;
				hitpointRegenerationRate = progressionKeeper.BaseHitpointRegeneration;
				shieldRegenerationRate = progressionKeeper.BaseShieldRegeneration + progressionKeeper.Progression.LightGunshipShieldRegeneration.Enhancement;
				// attackRate is overwritten here, but its base stays in the keeper, so repeated
				// calls do not stack enhancements.
				attackRate = progressionKeeper.BaseAttackRate + progressionKeeper.Progression.LightGunshipAttackRate.Enhancement;

				// With a base delay of 2 and level 4, the delay is 2 - 0.2 = 1.8; level 6 or
				// higher sets it to zero.
				if( progressionKeeper.Progression.LightGunshipShieldRegeneration.Level < 6 ) { //Cap reached at lvl 5
					shieldRegenerationDelay = progressionKeeper.BaseShieldRegenerationDelay - 0.05f * progressionKeeper.Progression.LightGunshipShieldRegeneration.Level;
				} else {
					shieldRegenerationDelay = 0;
				}
				
				break;
			case GunshipType.Heavy_Gunship:
				maxHitpoint = progressionKeeper.BaseMaxHitpoint + progressionKeeper.Progression.HeavyGunshipMaxHull.Enhancement;
				maxShield = progressionKeeper.BaseMaxShield + progressionKeeper.Progression.HeavyGunshipMaxShield.Enhancement;
				hitpointRegenerationRate = progressionKeeper.BaseHitpointRegeneration;
				shieldRegenerationRate = progressionKeeper.BaseShieldRegeneration + progressionKeeper.Progression.HeavyGunshipShieldRegeneration.Enhancement;
				attackRate = progressionKeeper.BaseAttackRate + progressionKeeper.Progression.HeavyGunshipAttackRate.Enhancement;

				if( progressionKeeper.Progression.HeavyGunshipShieldRegeneration.Level < 6 ) { //Cap reached at lvl 5
					shieldRegenerationDelay = progressionKeeper.BaseShieldRegenerationDelay - 0.05f * progressionKeeper.Progression.HeavyGunshipShieldRegeneration.Level;
				} else {
					shieldRegenerationDelay = 0;
				}

				break;
		}
		
		hitpoint = maxHitpoint;
		shield = maxShield;
		
		regeneratesHitpoint = regeneratesHitpointBase;
		regeneratesShield = regeneratesShieldBase;
		hitpointRegenerationDelay = hitpointRegenerationDelayBase;
		
		// Matching the previous values to the refilled ones means the next SignalVitalsMessages
		// sees no change from this reset.
		previousHitpoint = hitpoint;
		previousShield = shield;
	}
}
