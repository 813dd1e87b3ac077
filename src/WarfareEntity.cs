/*
 * Base for combat entities that own hitpoints and a shield and take damage only through the static
 * WarfareEventManager events they subscribe to while enabled. Single shots go straight to
 * TakeDamage. Continuous damage adds a per-tick amount to a per-weapon running total, and Update
 * then keeps one reusable countdown registered that applies all the totals each time it fires.
 * TakeDamage drains the shield first, scales what reaches the hull by a per-weapon resistance, and
 * calls the subclass's Die at zero hitpoints. Otherwise it starts regeneration delay timers, and
 * when these end, repeating regeneration ticks begin. LateUpdate lets the subclass report vitals
 * before hitpoint and shield are saved as the previous values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class WarfareEntity : MonoBehaviour
{
	/// <summary>
	/// Multipliers applied in TakeDamage to the damage that reaches hitpoints from the matching
	/// weapon: 1.0 leaves it unchanged and 0.5 halves it. Collision damage ignores them.
	/// </summary>
	public float gatlingResistanceMod = 1.0f;
	public float pounderResistanceMod = 1.0f;
	public float empResistanceMod = 1.0f;
	public float missileResistanceMod = 1.0f;
	public float ionResistanceMod = 1.0f;
	public float laserResistanceMod = 1.0f;

	// Attributes
	protected float maxHitpoint;
	protected bool regeneratesHitpoint;
	protected float hitpointRegenerationRate;
	protected float hitpointRegenerationDelay;
	protected float maxShield;
	protected bool regeneratesShield;
	protected float shieldRegenerationRate;
	protected float shieldRegenerationDelay;
	protected string id;
	protected Warfare.State state;
	/// <summary>
	/// Each map links an active continuous-damage source to the per-tick damage it adds. The
	/// cumulative float beside it is the total applied on every damage tick.
	/// </summary>
	protected Dictionary<WarfareEntity, float> gatlingAttackers;
	protected float cumulativeGatlingDamage;
	protected Dictionary<WarfareEntity, float> ionAttackers;
	protected float cumulativeIonDamage;
	protected Dictionary<WarfareEntity, float> laserAttackers;
	protected float cumulativeLaserDamage;

	// Properties
	public float MaxHitpoint {
		get {
			return maxHitpoint;
		}
	}
	public float Hitpoint {
		get {
			return hitpoint;
		}
	}
	public string Id {
		get {
			return id;
		}
	}
	private bool canAttack = true;
	public bool CanAttack {
		get {
			return canAttack;
		}
		set {
			canAttack = value;
		}
	}
	public Warfare.State State {
		get {
			return state;
		}
		set {
			state = value;
		}
	}
	public Warfare.EntityType Type {
		get {
			return type;
		}
	}

	// Fields
	protected Warfare.EntityType type;
	protected bool immune;
	protected float hitpoint;
	protected float shield;
	protected float previousHitpoint;
	protected float previousShield;
	protected int dyingStage;
	protected Warfare.CauseOfDeath causeOfDeath;
	protected WarfareEntity killingAttacker;
	protected Warfare.WeaponType killingWeapon;
	protected Dictionary<WarfareEntity, float> killingAttackers;
	protected Transform uTransform;
	/// <summary>
	/// Ids of the newest delay timers. A delay that ends with another id is stale and is ignored,
	/// so each new hit restarts the wait.
	/// </summary>
	private string lastShieldRegenerationDelayTimer;
	private string lastHitpointRegenerationDelayTimer;
	private bool canRegenerateHitpoint = true;
	private bool canRegenerateShield = true;
	/// <summary>
	/// True while damageTimer is registered. It stops Update from registering the timer again until
	/// SufferContinuousDamage clears it.
	/// </summary>
	private bool waitingForContinuousDamageTick;

	//Timers
	private CountdownTimer damageTimer;
	private CountdownTimer hitpointRegTimer;
	private CountdownTimer shieldRegTimer;

	#region MonoBehaviour callbacks
	/// <summary>
	/// Creates the three reusable timers and the attacker maps. OnDisable clears these maps, so it
	/// depends on Awake having run first.
	/// </summary>
	protected virtual void Awake()
	{
		uTransform = transform;
		id = LanverenUtility.GenerateId();

		damageTimer = new CountdownTimer(LanverenUtility.GenerateId(), 0.1f, CountdownScope.Level, false, (s) => {
			SufferContinuousDamage(s);
		});

		hitpointRegTimer = new CountdownTimer(LanverenUtility.GenerateId(), 0.1f, CountdownScope.Level, false, (s) => {
			OnHitpointRegenerate(s);
		});

		shieldRegTimer = new CountdownTimer(LanverenUtility.GenerateId(), 0.1f, CountdownScope.Level, false, (s) => {
			OnShieldRegenerate(s);
		});

		gatlingAttackers = new Dictionary<WarfareEntity, float>(Warfare.EqualityComparer);
		ionAttackers = new Dictionary<WarfareEntity, float>(Warfare.EqualityComparer);
		laserAttackers = new Dictionary<WarfareEntity, float>(Warfare.EqualityComparer);
	}

	protected virtual void OnEnable()
	{
		// Reset here so an entity that is enabled again starts alive. Subscribing here and
		// unsubscribing in OnDisable keeps a disabled entity from reacting to the static events.
		state = Warfare.State.Alive;
		dyingStage = 0;
		WarfareEventManager.OnGameEntityCollision += OnGameEntityCollision;
		WarfareEventManager.OnGameEntityShot += OnGameEntityShot;
		WarfareEventManager.OnGameEntityStartContinuousDamage += OnGameEntityStartContinuousDamage;
		WarfareEventManager.OnGameEntityEndContinuousDamage += OnGameEntityEndContinuousDamage;
	}

	protected virtual void OnDisable()
	{
		// Clearing the continuous-damage totals stops a stale total from restarting damage ticks
		// when the entity is enabled again.
		gatlingAttackers.Clear();
		ionAttackers.Clear();
		laserAttackers.Clear();
		cumulativeGatlingDamage = 0f;
		cumulativeIonDamage = 0f;
		cumulativeLaserDamage = 0f;
		killingAttacker = null;
		killingAttackers = null;
		WarfareEventManager.OnGameEntityCollision -= OnGameEntityCollision;
		WarfareEventManager.OnGameEntityShot -= OnGameEntityShot;
		WarfareEventManager.OnGameEntityStartContinuousDamage -= OnGameEntityStartContinuousDamage;
		WarfareEventManager.OnGameEntityEndContinuousDamage -= OnGameEntityEndContinuousDamage;
	}

	private void Update()
	{
		// Schedules one damage tick at a time. For example, a laser adding 2 per tick gets a hit
		// of 2 after each countdown, until the end event brings the total back to 0.
		if (!waitingForContinuousDamageTick)
		{
			if (cumulativeGatlingDamage > 0f || cumulativeIonDamage > 0f || cumulativeLaserDamage > 0f)
			{
				waitingForContinuousDamageTick = true;
				// Resetting Remaining and Obsolete lets the same timer object be registered again
				// after it has fired.
				damageTimer.Remaining = damageTimer.Duration;
				damageTimer.Obsolete = false;
				TimerUtility.Instance.RegisterTimer(damageTimer);
			}
		}
	}

	private void LateUpdate()
	{
		// Runs before the snapshot, so subclasses can compare hitpoint and shield with the
		// previous values to detect changes made this frame.
		SignalVitalsMessages();
		previousHitpoint = hitpoint;
		previousShield = shield;
	}
	#endregion

	#region Event handling
	protected void OnGameEntityCollision(WarfareEntity entity, float damage, Vector3 impactPosition, Vector3 forceSustained)
	{
		// Every enabled entity receives every broadcast, so each handler acts only when this
		// entity is the target.
		if (entity == this)
		{
			TakeCollisionDamage(damage);
		}
	}

	protected void OnGameEntityShot(WarfareEntity entity, WarfareEntity attacker, Warfare.WeaponType weapon, float damage, float shieldBypassRatio)
	{
		if (entity == this)
		{
			TakeDamage(Warfare.CauseOfDeath.Impact_Damage, weapon, damage, shieldBypassRatio, attacker);
		}
	}

	protected void OnGameEntityStartContinuousDamage(WarfareEntity entity, WarfareEntity attacker, Warfare.WeaponType weapon, float damagePerTick, float rate)
	{
		if (entity == this)
		{
			// Adds this source's per-tick amount to the weapon's total, records the attacker, and
			// applies one tick at once, so the first hit does not wait for the timer. Weapons
			// other than these three are ignored.
			switch (weapon)
			{
				case Warfare.WeaponType.Gatling_Normal:
					{
						cumulativeGatlingDamage += damagePerTick;
						AddAttacker(gatlingAttackers, attacker, damagePerTick);
						TakeDamage(Warfare.CauseOfDeath.Continuous_Damage, Warfare.WeaponType.Gatling_Normal, damagePerTick);
						break;
					}
				case Warfare.WeaponType.Ion_Cannon:
					{
						cumulativeIonDamage += damagePerTick;
						AddAttacker(ionAttackers, attacker, damagePerTick);
						TakeDamage(Warfare.CauseOfDeath.Continuous_Damage, Warfare.WeaponType.Ion_Cannon, damagePerTick);
						break;
					}
				case Warfare.WeaponType.Laser:
					{
						cumulativeLaserDamage += damagePerTick;
						AddAttacker(laserAttackers, attacker, damagePerTick);
						TakeDamage(Warfare.CauseOfDeath.Continuous_Damage, Warfare.WeaponType.Laser, damagePerTick);
						break;
					}
			}
		}
	}

	protected void OnGameEntityEndContinuousDamage(WarfareEntity entity, WarfareEntity attacker, Warfare.WeaponType weapon, float damagePerTick, float rate)
	{
		if (entity == this)
		{
			switch (weapon)
			{
				case Warfare.WeaponType.Gatling_Normal:
					{
						// Snaps the total to zero when it is within 0.01, so float drift from
						// repeated adds and subtracts cannot leave a tiny positive total that
						// keeps Update scheduling ticks. Otherwise the total is clamped at 0.
						if (Mathf.Abs(cumulativeGatlingDamage - damagePerTick) < 0.01f)
						{
							cumulativeGatlingDamage = 0f;
						}
						else
						{
							cumulativeGatlingDamage = Mathf.Max(cumulativeGatlingDamage - damagePerTick, 0f);
						}
						RemoveAttacker(gatlingAttackers, attacker, damagePerTick);
						break;
					}
				case Warfare.WeaponType.Ion_Cannon:
					{
						if (Mathf.Abs(cumulativeIonDamage - damagePerTick) < 0.01f)
						{
							cumulativeIonDamage = 0f;
						}
						else
						{
							cumulativeIonDamage = Mathf.Max(cumulativeIonDamage - damagePerTick, 0f);
						}
						RemoveAttacker(ionAttackers, attacker, damagePerTick);
						break;
					}
				case Warfare.WeaponType.Laser:
					{
						if (Mathf.Abs(cumulativeLaserDamage - damagePerTick) < 0.01f)
						{
							cumulativeLaserDamage = 0f;
						}
						else
						{
							cumulativeLaserDamage = Mathf.Max(cumulativeLaserDamage - damagePerTick, 0f);
						}
						RemoveAttacker(laserAttackers, attacker, damagePerTick);
						break;
					}
			}
		}
	}
	#endregion

	#region Timer event handling
	private void SufferContinuousDamage(string id)
	{
		// Applies the ion, gatling and laser totals in that order. Once a hit leaves state not
		// Alive, the later TakeDamage calls do nothing. Clearing the flag last lets the next
		// Update schedule another tick.
		if (cumulativeIonDamage > 0f)
		{
			TakeDamage(Warfare.CauseOfDeath.Continuous_Damage, Warfare.WeaponType.Ion_Cannon, cumulativeIonDamage);
		}

		if (cumulativeGatlingDamage > 0f)
		{
			TakeDamage(Warfare.CauseOfDeath.Continuous_Damage, Warfare.WeaponType.Gatling_Normal, cumulativeGatlingDamage);
		}

		if (cumulativeLaserDamage > 0f)
		{
			TakeDamage(Warfare.CauseOfDeath.Continuous_Damage, Warfare.WeaponType.Laser, cumulativeLaserDamage);
		}

		waitingForContinuousDamageTick = false;
	}

	private void OnShieldRegenerationDelayEnded(string id)
	{
		// Acts only for the newest delay while alive. It allows regeneration again and starts
		// ticking only if the shield is below its maximum.
		if (state == Warfare.State.Alive && id.Equals(lastShieldRegenerationDelayTimer))
		{
			canRegenerateShield = true;

			if (shield < maxShield)
			{
				shieldRegTimer.Remaining = shieldRegTimer.Duration;
				shieldRegTimer.Obsolete = false;
				TimerUtility.Instance.RegisterTimer(shieldRegTimer);
			}
		}
	}

	private void OnHitpointRegenerationDelayEnded(string id)
	{
		if (state == Warfare.State.Alive && id.Equals(lastHitpointRegenerationDelayTimer))
		{
			canRegenerateHitpoint = true;
			
			if (hitpoint < maxHitpoint)
			{
				hitpointRegTimer.Remaining = hitpointRegTimer.Duration;
				hitpointRegTimer.Obsolete = false;
				TimerUtility.Instance.RegisterTimer(hitpointRegTimer);
			}
		}
	}

	private void OnShieldRegenerate(string id)
	{
		if (state == Warfare.State.Alive)
		{
			// Each tick adds the rate and re-registers the timer. Ticking continues until the
			// shield is full, a hit clears canRegenerateShield, or the entity is no longer alive.
			if (shield < maxShield && canRegenerateShield)
			{
				shield = MathUtility.Clamp(shield + shieldRegenerationRate, shield, maxShield);
				shieldRegTimer.Remaining = shieldRegTimer.Duration;
				shieldRegTimer.Obsolete = false;
				TimerUtility.Instance.RegisterTimer(shieldRegTimer);
			}
		}
	}

	private void OnHitpointRegenerate(string id)
	{
		if (state == Warfare.State.Alive)
		{
			if (hitpoint < maxHitpoint && canRegenerateHitpoint)
			{
				hitpoint = MathUtility.Clamp(hitpoint + hitpointRegenerationRate, hitpoint, maxHitpoint);
				hitpointRegTimer.Remaining = hitpointRegTimer.Duration;
				hitpointRegTimer.Obsolete = false;
				TimerUtility.Instance.RegisterTimer(hitpointRegTimer);
			}
		}
	}
	#endregion

	#region Helper methods
	/// <summary>
	/// Takes the cause, weapon, raw damage, and the fraction that skips the shield. Immune or
	/// non-alive entities take nothing. The ratio defaults to 0, so all the damage goes at the
	/// shield first.
	/// </summary>
	private void TakeDamage(Warfare.CauseOfDeath cod, Warfare.WeaponType weapon, float damage, float shieldBypassRatio = 0f, WarfareEntity attacker = null)
	{
		if (state == Warfare.State.Alive && !immune)
		{
			// Any hit stops shield regeneration until the next delay ends, even when the shield is
			// already empty.
			canRegenerateShield = false;

			// The variable names are inverted: damageBypassShield is the part aimed at the shield,
			// and shieldDamage is the part that reaches hitpoints. For damage 50, ratio 0.2 and
			// shield 30: 40 is aimed at the shield, shieldDamage is 10 + (40 - 30) = 20, and the
			// shield drops to 0.
			float damageBypassShield = damage * (1.0f - shieldBypassRatio);
			
			float shieldDamage = damage - damageBypassShield + Mathf.Max(damageBypassShield - shield, 0f);
			
			if (type == Warfare.EntityType.Player)
			{
				if (damageBypassShield > 0f || shieldDamage > 0f)
				{
					UIManager.TriggerPlayerTakingDamage();
				}
			}

			shield = Mathf.Max(shield - damageBypassShield, 0f);

			if (shieldDamage > 0f)
			{
				// Hull regeneration stops only when damage reaches hitpoints, and resistance
				// scales only that part.
				canRegenerateHitpoint = false;
				
				// Apply resistance
				switch (weapon)
				{
					case Warfare.WeaponType.Gatling_Normal:
						{
							shieldDamage *= gatlingResistanceMod;
							break;
						}
					case Warfare.WeaponType.Pounder_Standard:
						{
							shieldDamage *= pounderResistanceMod;
							break;
						}
					case Warfare.WeaponType.Pounder_EMP:
						{
							shieldDamage *= empResistanceMod;
							break;
						}
					case Warfare.WeaponType.Javelin_Missile:
						{
							shieldDamage *= missileResistanceMod;
							break;
						}
					case Warfare.WeaponType.Ion_Cannon:
						{
							shieldDamage *= ionResistanceMod;
							break;
						}
					case Warfare.WeaponType.Laser:
						{
							shieldDamage *= laserResistanceMod;
							break;
						}
				}
			}

			hitpoint = Mathf.Max(hitpoint - shieldDamage, 0f);

			// Hitpoint is already clamped at 0, so this catches exact zero as well as near-zero
			// float leftovers.
			if (Mathf.Approximately(hitpoint, 0f))
			{
				Die(cod, damage, weapon, attacker);
			}
			else
			{
				// A surviving hit starts fresh delay timers. Storing the new id means only the
				// latest hit's delay can re-enable regeneration.
				if (regeneratesShield)
				{
					lastShieldRegenerationDelayTimer = TimerUtility.Instance.RegisterTimer(shieldRegenerationDelay, CountdownScope.Level, (s) =>
					{
						OnShieldRegenerationDelayEnded(s);
					});
				}

				if (regeneratesHitpoint)
				{
					lastHitpointRegenerationDelayTimer = TimerUtility.Instance.RegisterTimer(hitpointRegenerationDelay, CountdownScope.Level, (s) =>
					{
						OnHitpointRegenerationDelayEnded(s);
					});
				}
			}
		}
	}

	/// <summary>
	/// Collision damage goes straight to hitpoints, with no immune check, shield or resistance. It
	/// restarts only the hitpoint delay and leaves shield regeneration as it is.
	/// </summary>
	private void TakeCollisionDamage(float damage)
	{
		if (state == Warfare.State.Alive)
		{
			canRegenerateHitpoint = false;
			hitpoint = Mathf.Max(hitpoint - damage, 0f);

			if (Mathf.Approximately(hitpoint, 0f))
			{
				Die(Warfare.CauseOfDeath.Crash, damage, Warfare.WeaponType.Gatling_Normal);
			}
			else if (regeneratesHitpoint)
			{
				lastHitpointRegenerationDelayTimer = TimerUtility.Instance.RegisterTimer(hitpointRegenerationDelay, CountdownScope.Level, (s) =>
				{
					OnHitpointRegenerationDelayEnded(s);
				});
			}
		}
	}

	/// <summary>
	/// Sums per-tick damage for each attacker, so one attacker starting the same weapon twice holds
	/// a single entry with both amounts.
	/// </summary>
	private void AddAttacker(Dictionary<WarfareEntity, float> attackers, WarfareEntity attacker, float damage)
	{
		if (attackers.ContainsKey(attacker))
		{
			attackers[attacker] += damage;
		}
		else
		{
			attackers[attacker] = damage;
		}
	}

	/// <summary>
	/// A missing attacker is asserted and then ignored. An entry whose remainder falls within 0.01
	/// of zero is removed, which keeps float drift from leaving dead entries.
	/// </summary>
	private void RemoveAttacker(Dictionary<WarfareEntity, float> attackers, WarfareEntity attacker, float damage)
	{
		DebugWrapper.Assert(attackers.ContainsKey(attacker), "Attacker does not exist in the list.");
		if (!attackers.ContainsKey(attacker))
		{
			return;
		}
		
		attackers[attacker] -= damage;
		
		DebugWrapper.Assert(attackers[attacker] > -0.01f, "Attacker has negative damage: " + attackers[attacker]);
		
		if (Mathf.Abs(attackers[attacker]) < 0.01f)
		{
			attackers.Remove(attacker);
		}
	}
	#endregion

	#region Abstract methods
	/// <summary>
	/// TakeDamage and TakeCollisionDamage call Die only while state is Alive. The state check is
	/// what stops later hits from calling it again.
	/// </summary>
	public abstract void NextDyingStage(int stage);
	protected abstract void Die(Warfare.CauseOfDeath cod, float damage, Warfare.WeaponType weapon = Warfare.WeaponType.Gatling_Normal, WarfareEntity attacker = null);
	protected abstract void SignalVitalsMessages();
	#endregion
}
