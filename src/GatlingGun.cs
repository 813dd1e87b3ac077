/*
 * Drives the player's gatling weapon. Input commands turn into start and stop firing events, and
 * while firing a self-rescheduling level timer casts a ray from the barrel every raycastTimer
 * seconds. Each hit becomes a start or end continuous-damage event for ordinary entities, or a
 * BossDamageReceiver call for boss parts. Raycast ticks heat the gun and idle frames cool it
 * through a four-state machine, and LateUpdate reports state changes to the UI and blocks shooting
 * while overheated. Initialize must run through the level start event before firing, since it sets
 * the heat rates, the layer mask and the tracer distance.
 */
using System;
using UnityEngine;
using static LanveRenLevelUtility;
using System.Collections.Generic;
using static Warfare;

public class GatlingGun : MonoBehaviour
{
	public float fireToleranceSphereRadius;
	/// <summary>
	/// Seconds between raycast ticks while firing; also the time step each tick adds to the heat
	/// level.
	/// </summary>
	public float raycastTimer;
	public GameObject barrelMouth;
	public GameObject lookTarget;
	/// <summary>
	/// Together with barrelMouth this defines the firing axis used by CastTheRay.
	/// </summary>
	public Transform gatlingButtom;
	public float gatlingDamageRate;
	public Animation gatlingFiringAnimation;
	public GameObject gatlingFireMesh;
	public GameObject gatlingTracer;
	public float gatlingRange;
	public GameObject gatlingSparks1;
	public GameObject gatlingSparks2;
	public float sparkLife;
	
	public float baseGatlingOverHeatTime;
	public float overHeatTimeIncreasePerUpgrade;

	/// <summary>
	/// Seconds to cool from full heat to zero; a non-positive value falls back to one unit per
	/// second.
	/// </summary>
	public float gatlingCoolDownTime;

	public WarfareEntity parentWarfareEntity;
	/// <summary>
	/// Entity currently taking continuous damage, taken from the hit object's WarfareEntity
	/// component by SwitchTarget.
	/// </summary>
	WarfareEntity targetWarfareEntity;

	/// <summary>
	/// Set only when a Boss is targetted; CastTheRay counts boss-layer hits only while this is set.
	/// </summary>
	BossDamageReceiver bossDamageReceiver;
	GameObject objectBeingShot;
	GameObject lockedGameEntity;

	int layerMaskInt;
	float gatlingDamageOnAwake;
	/// <summary>
	/// Damage after the progression enhancement; potency boosts double this value and later restore
	/// it.
	/// </summary>
	float gatlingDamageOnLevelStart;
	/// <summary>
	/// Damage captured when continuous damage starts, so the matching end event reports the same
	/// amount even if potency changes gatlingDamage in between.
	/// </summary>
	float gatlingDamageTemp;
	/// <summary>
	/// Heat level, kept between 0 and 1.
	/// </summary>
	float overheatLevel = 0f;
	/// <summary>
	/// Cleared only when LateUpdate sees the OVERHEATED state; while it is false, each Update sends
	/// a stop-firing event.
	/// </summary>
	bool gatlingCanShoot = true;
	bool isShootingNow;
	/// <summary>
	/// True from OnStartFiring until OnStopFiring; it keeps the raycast timer chain alive and
	/// drives the per-frame tracers.
	/// </summary>
	bool isFiring;
	bool sendingMessages;
	/// <summary>
	/// True while a damage start has been sent without its matching end.
	/// </summary>
	bool shootingSomething;
	bool isPotent;

	float gatlingOverHeatSpeed;
	float gatlingCooldownSpeed;

	public float gatlingDamage = 50f;
	public float gatlingOverHeatJamDuration = 1f;
	float tracerDistance;
	float enemyhollowhitTime;

	private GatlingState gatlingState;
	/// <summary>
	/// State seen at the previous LateUpdate, so SendOverheatEvents can tell transitions from
	/// steady states.
	/// </summary>
	private GatlingState prevGatlingState;
	private bool isPaused;
	/// <summary>
	/// Set when the stop command arrives during a pause; the next raycast tick consumes it.
	/// </summary>
	private bool isReleasedOnPause;

	/// <summary>
	/// Reused timer for every raycast tick after the first, created on first need.
	/// </summary>
	CountdownTimer raycastCountdown;

	float bossDamageMultiplier;
	bool isShootingBoss;
	/// <summary>
	/// Multiplier and hit flag from the latest ray; copied into bossDamageMultiplier and
	/// isShootingBoss only when a new target starts.
	/// </summary>
	float rayBossDamageMultiplier;
	bool rayHitBoss;

	/// <summary>
	/// While true, Update and LateUpdate do nothing and OnStartFiring is ignored; explosion and
	/// DeInitialize set it, a revive clears it.
	/// </summary>
	bool isOffline;

	private enum GatlingState
	{
		INACTIVE,
		OVERHEATED,
		OVERHEATING,
		COOLINGDOWN
	}

	void Awake()
	{
		// Keeps the inspector damage as the base that each level start adds the progression
		// enhancement to.
		gatlingDamageOnAwake = gatlingDamage;
	}

	void OnEnable()
	{
		GameManager.OnLevelStarted += OnLevelStarted;
		GameManager.OnLevelRestarted += OnLevelStarted;
		GameManager.OnLevelFinished += OnLevelFinished;
		GameManager.OnLevelPaused += OnLevelPaused;
		GameManager.OnPlayerRevived += OnPlayerRevived;
		GamePlayEventManager.OnPlayerExplosionStart += OnPlayerExplosionStart;
		WeaponEventManager.OnGatlingStartFiring += OnStartFiring;
		WeaponEventManager.OnGatlingStopFiring += OnStopFiring;
		WeaponEventManager.OnGatlingStartCommand += OnGatlingStartCommand;
		WeaponEventManager.OnGatlingStopCommand += OnGatlingStopCommand;
		TargettingEventManager.OnGameEntityTargetted += OnGameEntityTargetted;

		// Booster.Instance is dereferenced here, so it must exist before this component is
		// enabled.
		Booster.Instance.OnWeaponPotencyBoostStart += OnWeaponPotencyBoostStart;
		Booster.Instance.OnWeaponPotencyBoostEnd += OnWeaponPotencyBoostEnd;

		WarfareEventManager.OnPlayerDying += OnPlayerDying;
	}

	void OnDisable()
	{
		// DeInitialize drops the remaining subscriptions and puts the gun offline.
		DeInitialize();
		GameManager.OnLevelFinished -= OnLevelFinished;
		GameManager.OnLevelStarted -= OnLevelStarted;
		GameManager.OnLevelRestarted -= OnLevelStarted;
		WarfareEventManager.OnPlayerDying -= OnPlayerDying;
	}

	private void OnLevelFinished(bool forced)
	{
	}

	void OnPlayerRevived(bool revived)
	{
		if (!revived)
		{
			return;
		}
		isOffline = false;
	}

	void Initialize()
	{
		// Overheat time grows with the upgrade level; e.g. base 3 s, level 2 and 0.5 s per upgrade
		// give 4 s, so heat rises 0.25 per second of firing.
		float overHeatTime = baseGatlingOverHeatTime + (PlayerProgressionKeeper.Instance.Progression.GatlingDamage.Level
			* overHeatTimeIncreasePerUpgrade);

		if (overHeatTime > 0)
		{
			gatlingOverHeatSpeed = 1 / overHeatTime;
		}
		else
		{
			gatlingOverHeatSpeed = 1;
			DebugWrapper.Log("Gatling overheat time cannot be 0 or negative! ");
		}

		if (gatlingCoolDownTime > 0)
		{
			gatlingCooldownSpeed = 1 / gatlingCoolDownTime;
		}
		else
		{
			DebugWrapper.Log("Gatling cooldown time cannot be 0 or negative! ");
			gatlingCooldownSpeed = 1;
		}

		if (gatlingFiringAnimation != null)
		{
			gatlingFiringAnimation.Play(PlayMode.StopAll);
			gatlingFiringAnimation.Play("PlayerMainTurretIdle01");
		}

		gatlingFireMesh.SetActive(false);

		// Marks four layers and then inverts the mask, so the ray hits every layer except those
		// four.
		LayerMaskUtils.LayerMaskPack layerMaskPack = new LayerMaskUtils.LayerMaskPack();
		layerMaskPack.layerInteraction[8] = true;
		layerMaskPack.layerInteraction[10] = true;
		layerMaskPack.layerInteraction[15] = true;
		layerMaskPack.layerInteraction[16] = true;
		layerMaskPack.Invert();
		layerMaskInt = layerMaskPack.Value();

		gatlingCanShoot = true;
		overheatLevel = 0f;
		gatlingState = GatlingState.INACTIVE;
		prevGatlingState = gatlingState;
		// Default tracer length used when the ray hits nothing.
		tracerDistance = lookTarget.transform.localPosition.z;

		// Each spark pool keeps 2 to 4 instances, each living sparkLife seconds.
		WeaponFxPooler.PoolParameters parameters = new WeaponFxPooler.PoolParameters();
		parameters.life = sparkLife;
		parameters.minCount = 2;
		parameters.maxCount = 4;

		WeaponFxManager.Instance.SetPoolerParameters(parameters, gatlingSparks1);
		WeaponFxManager.Instance.SetPoolerParameters(parameters, gatlingSparks2);
	}

	void OnPlayerExplosionStart()
	{
		isOffline = true;
		// Closes any open damage and heat update before the gun goes offline.
		if (isShootingNow)
		{
			WeaponEventManager.TriggerGatlingStopFiring();
			EndShooting();
		}
	}

	private void OnLevelPaused(bool isPaused, bool tutorial)
	{
		this.isPaused = isPaused;
	}

	private void DeInitialize()
	{
		isOffline = true;
		GameManager.OnLevelPaused -= OnLevelPaused;
		GameManager.OnPlayerRevived -= OnPlayerRevived;
		GamePlayEventManager.OnPlayerExplosionStart -= OnPlayerExplosionStart;
		WeaponEventManager.OnGatlingStartFiring -= OnStartFiring;
		WeaponEventManager.OnGatlingStopFiring -= OnStopFiring;
		WeaponEventManager.OnGatlingStartCommand -= OnGatlingStartCommand;
		WeaponEventManager.OnGatlingStopCommand -= OnGatlingStopCommand;
		TargettingEventManager.OnGameEntityTargetted -= OnGameEntityTargetted;

		Booster.Instance.OnWeaponPotencyBoostStart -= OnWeaponPotencyBoostStart;
		Booster.Instance.OnWeaponPotencyBoostEnd -= OnWeaponPotencyBoostEnd;
	}

	private void OnGameEntityTargetted(WarfareEntity entity)
	{
		// Only Boss targets update the receiver; other targets leave it unchanged.
		if (entity is Boss)
		{
			bossDamageReceiver = entity.GetComponent<BossDamageReceiver>();
		}
	}

	void OnLevelStarted()
	{
		// Initialize resets heat and rates before the damage is recomputed.
		Initialize();

		// E.g. base 50 with enhancement 10 gives 60, which is also stored as the level-start
		// value.
		gatlingDamage = gatlingDamageOnAwake + PlayerProgressionKeeper.Instance.Progression.GatlingDamage.Enhancement;
		gatlingDamageOnLevelStart = gatlingDamage;
	}

	void OnWeaponPotencyBoostStart(float enhancement, float duration)
	{
		// Doubles the level-start value rather than the current one, so repeated boosts do not
		// stack; e.g. 60 becomes 120.
		gatlingDamage = 2 * gatlingDamageOnLevelStart;
		isPotent = true;
	}

	void OnWeaponPotencyBoostEnd(float enhancement)
	{
		gatlingDamage = gatlingDamageOnLevelStart;
		isPotent = false;
	}

	/// <summary>
	/// Each frame: when idle or overheated, damage is closed and the gun cools; while firing, one
	/// tracer is emitted; the heat level is always published.
	/// </summary>
	void Update()
	{
		if (isOffline)
		{
			return;
		}
		
		if (!isPaused)
		{
			RaycastRoutine();
		}

		if (isFiring && !isPaused)
		{
			FireTracer(tracerDistance);
		}

		// Published even while paused.
		WeaponEventManager.TriggerGatlingOverheatChange(overheatLevel);
	}

	void LateUpdate()
	{
		if (isPaused || isOffline)
		{
			return;
		}
		
		// Runs after Update, so state changes made this frame by EndShooting reach gatlingCanShoot
		// and the UI in the same frame.
		SendOverheatEvents();
	}

	void RaycastRoutine()
	{
		// Runs every idle frame, which is what advances cooldown by Time.deltaTime per frame.
		if (!isFiring)
		{
			EndShooting();
		}

		// gatlingCanShoot is false only while OVERHEATED, so this halts the firing loop once
		// overheated.
		if (!gatlingCanShoot)
		{
			WeaponEventManager.TriggerGatlingStopFiring();
			EndShooting();
		}
	}

	/// <summary>
	/// Sends the end event matching the last start, then advances the heat machine as not firing.
	/// </summary>
	void EndShooting()
	{
		if (shootingSomething)
		{
			if (isShootingBoss)
			{
				// The boss end uses the same damage times multiplier that was sent at start.
				bossDamageReceiver.BossDamageEnd(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamageTemp * bossDamageMultiplier, gatlingDamageRate);
				isShootingBoss = false;
			}
			else
			{
				WarfareEventManager.TriggerGameEntityEndContinuousDamage(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamageTemp, gatlingDamageRate);
			}

			shootingSomething = false;
			objectBeingShot = null;
		}

		OverHeatUpdate(false);
	}

	/// <summary>
	/// Jam timer callback: after gatlingOverHeatJamDuration seconds the gun moves to cooling and
	/// may shoot again, unless potency has already forced cooling.
	/// </summary>
	void OverHeatTimer(string s)
	{
		if (!isPotent)
		{
			gatlingState = GatlingState.COOLINGDOWN;
			gatlingCanShoot = true;
		}
	}

	/// <summary>
	/// Firing: INACTIVE becomes OVERHEATING only once heat is back at 0, OVERHEATING adds heat per
	/// tick until 1 and then becomes OVERHEATED with a jam timer, and COOLINGDOWN resumes heating.
	/// Not firing: OVERHEATING becomes COOLINGDOWN, which drains heat per frame and becomes
	/// INACTIVE at 0. OVERHEATED only leaves through OverHeatTimer.
	/// </summary>
	void OverHeatUpdate(bool firing)
	{
		// Under potency every call counts as not firing, so heat can only fall.
		if (isPotent)
		{
			firing = false;
			gatlingState = GatlingState.COOLINGDOWN;
			gatlingCanShoot = true;
		}

		if (firing)
		{
			switch (gatlingState)
			{
				case GatlingState.INACTIVE:
					if (overheatLevel <= 0)
					{
						gatlingState = GatlingState.OVERHEATING;
					}
					break;
				case GatlingState.OVERHEATING:
					if (overheatLevel < 1 && !isPaused)
					{
						// E.g. 0.25 per second with raycastTimer 0.1 adds 0.025 per tick, reaching
						// 1 after 40 ticks; the switch to OVERHEATED happens on the following
						// tick.
						overheatLevel = Mathf.Min(1f, overheatLevel + (gatlingOverHeatSpeed * raycastTimer));
					}
					else
					{
						gatlingState = GatlingState.OVERHEATED;
						TimerUtility.Instance.RegisterTimer(gatlingOverHeatJamDuration, CountdownScope.Level, s => OverHeatTimer(s));
					}
					break;
				case GatlingState.OVERHEATED:
					break;
				case GatlingState.COOLINGDOWN:
					gatlingState = GatlingState.OVERHEATING;
					break;
			}
		}
		else
		{
			switch (gatlingState)
			{
				case GatlingState.OVERHEATED:
					break;
				case GatlingState.OVERHEATING:
					gatlingState = GatlingState.COOLINGDOWN;
					break;
				case GatlingState.COOLINGDOWN:
					// E.g. a cooldown time of 2 s gives 0.5 per second, so full heat drains after
					// 2 s of idle frames.
					overheatLevel = Mathf.Max(0, overheatLevel - (gatlingCooldownSpeed * Time.deltaTime));
					if (overheatLevel <= 0)
					{
						gatlingState = GatlingState.INACTIVE;
					}
					break;
			}
		}
	}

	void SendOverheatEvents()
	{
		// A transition sets gatlingCanShoot and fires one UI event; steady OVERHEATING or
		// COOLINGDOWN states resend the level every frame.
		if (gatlingState != prevGatlingState)
		{
			switch (gatlingState)
			{
				case GatlingState.INACTIVE:
					gatlingCanShoot = true;
					UIManager.TriggerGatlingInactive();
					break;
				case GatlingState.OVERHEATED:
					gatlingCanShoot = false;
					UIManager.TriggerGatlingOverheated();
					break;
				case GatlingState.OVERHEATING:
				case GatlingState.COOLINGDOWN:
					gatlingCanShoot = true;
					UIManager.TriggerGatlingBeingUsed( overheatLevel );
					break;
			}
		}
		else
		{
			switch (gatlingState)
			{
				case GatlingState.OVERHEATING:
				case GatlingState.COOLINGDOWN:
					UIManager.TriggerGatlingBeingUsed( overheatLevel );
					break;
			}
		}

		prevGatlingState = gatlingState;
	}

	/// <summary>
	/// One raycast tick: cast, heat, move damage to the new hit, then reschedule while isFiring is
	/// true.
	/// </summary>
	void GatlingCoRoutine(string st)
	{
		// Unity's overloaded comparison makes this false once the component is destroyed.
		if (this != null && !isReleasedOnPause)
		{
			if (!isPaused)
			{
				GameObject rayHitObject = CastTheRay();
				OverHeatUpdate(true);

				if (rayHitObject != null)
				{
					if (shootingSomething)
					{
						// Same object as before, so damage simply continues with no new events.
						if (rayHitObject == objectBeingShot)
						{
							// continue in the same path
						}
						else
						{
							// A different object was hit: the old damage is closed before damage
							// on the new one is opened.
							if (isShootingBoss)
							{
								bossDamageReceiver.BossDamageEnd(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamageTemp * bossDamageMultiplier, gatlingDamageRate);
								isShootingBoss = false;
							}
							else
							{
								WarfareEventManager.TriggerGameEntityEndContinuousDamage(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamageTemp, gatlingDamageRate);
							}

							SwitchTarget(rayHitObject);

							// Hits without a WarfareEntity clear the target, so no damage events
							// are sent for them.
							if (targetWarfareEntity != null)
							{
								gatlingDamageTemp = gatlingDamage;
								isShootingBoss = rayHitBoss;
								bossDamageMultiplier = rayBossDamageMultiplier;
								if (isShootingBoss)
								{
									bossDamageReceiver.BossDamageStart(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamage * bossDamageMultiplier, gatlingDamageRate);
								}
								else
								{
									WarfareEventManager.TriggerGameEntityStartContinuousDamage(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamage, gatlingDamageRate);
								}

								objectBeingShot = rayHitObject;
								shootingSomething = true;
							}
							else
							{
								shootingSomething = false;
								objectBeingShot = null;
							}
						}
					}
					else
					{
						SwitchTarget(rayHitObject);

						if (targetWarfareEntity != null)
						{
							gatlingDamageTemp = gatlingDamage;
							isShootingBoss = rayHitBoss;
							bossDamageMultiplier = rayBossDamageMultiplier;
							if (isShootingBoss)
							{
								bossDamageReceiver.BossDamageStart(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamage * bossDamageMultiplier, gatlingDamageRate);
							}
							else
							{
								WarfareEventManager.TriggerGameEntityStartContinuousDamage(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamage, gatlingDamageRate);
							}

							objectBeingShot = rayHitObject;
							shootingSomething = true;
						}
						else
						{
							shootingSomething = false;
							objectBeingShot = null;
						}
					}
				}
				else if (shootingSomething) // if there is nothing in sight but you were shooting something
				{
					if (isShootingBoss)
					{
						bossDamageReceiver.BossDamageEnd(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamageTemp * bossDamageMultiplier, gatlingDamageRate);
						isShootingBoss = false;
					}
					else
					{
						WarfareEventManager.TriggerGameEntityEndContinuousDamage(targetWarfareEntity, parentWarfareEntity, WeaponType.Gatling_Normal, gatlingDamageTemp, gatlingDamageRate);
					}

					shootingSomething = false;
				}
				else // if there is nothing in sigh and you were not shooting something
				{
					objectBeingShot = null;
				}

				if (isFiring)
				{
					// The first tick comes from OnStartFiring's own timer; later ticks reuse this
					// one timer, reset and registered again each time.
					if (raycastCountdown == null)
					{
						raycastCountdown = new CountdownTimer(LanverenUtility.GenerateId(), raycastTimer, CountdownScope.Level, false, s => GatlingCoRoutine(s));
					}

					raycastCountdown.Remaining = raycastTimer;
					raycastCountdown.Obsolete = false;

					TimerUtility.Instance.RegisterTimer(raycastCountdown);
				}
			}
		}

		// A stop pressed during a pause ends firing here, once.
		if (isReleasedOnPause)
		{
			WeaponEventManager.TriggerGatlingStopFiring();
			isReleasedOnPause = false;
		}
	}

	GameObject CastTheRay()
	{
		rayHitBoss = false;
		Vector3 mountedVector = barrelMouth.transform.position;
		// The direction runs from gatlingButtom through the barrel mouth; the -50 factor only
		// flips it, since Ray normalizes its direction.
		Ray r = new Ray(barrelMouth.transform.position, (gatlingButtom.position - mountedVector) * -50);
		RaycastHit hit;

		if (Physics.Raycast(r, out hit, Mathf.Infinity, layerMaskInt))
		{
			// find if object is damage receiver
			if (hit.collider.name != "PlayerShip") // for now if you are shooting yourself, fire the tracers and nothing happens.
			{
				FireSparks(hit.collider.gameObject, hit.point);
				// Tracers stretch to the hit distance.
				tracerDistance = hit.distance;

				// Boss colliders count only when the current boss receiver accepts the part; the
				// part's multiplier is kept for the next damage start. A rejected part returns null
				// and stops damage.
				if (hit.collider.gameObject.layer == 22) // Boss Layer
				{
					if (bossDamageReceiver != null)
					{
						if (bossDamageReceiver.CheckDamageReceiver(hit.collider.gameObject, out rayBossDamageMultiplier))
						{
							rayHitBoss = true;
							return bossDamageReceiver.gameObject;
						}
					}
				}
				else
				{
					return hit.collider.gameObject;
				}
			}
		}
		else
		{
			tracerDistance = lookTarget.transform.localPosition.z;
		}

		// Null for misses, self hits and rejected boss parts, so any current damage ends.
		return null;
	}

	void FireTracer(float impactDistance)
	{
		// Called every unpaused frame while firing; the tracer is parented to the barrel mouth,
		// which is how GatlingTracer matches the broadcast.
		GameObject tracer = WeaponFxManager.Instance.GetNextFreeOf(gatlingTracer);
		tracer.transform.rotation = transform.rotation;
		tracer.transform.position = barrelMouth.transform.position;
		tracer.transform.parent = barrelMouth.transform;
		tracer.SetActive(true);
		WeaponEventManager.TriggerGatlingTracerImpactPointInitialize(impactDistance, false, barrelMouth.transform);

		// The hit sound plays at most once every 0.1 s.
		if (shootingSomething && objectBeingShot != null && Time.time - enemyhollowhitTime > 0.1f)
		{
			if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
			{
				SoundSystem.Instance.SoundManager.PlayPositionalSound("Enemy_BeingShot", objectBeingShot.transform.position);
			}

			enemyhollowhitTime = Time.time;
		}
	}

	void SwitchTarget(GameObject newTarget)
	{
		objectBeingShot = newTarget;
		if (newTarget != null)
		{
			targetWarfareEntity = newTarget.GetComponent<WarfareEntity>();
		}
		else
		{
			targetWarfareEntity = null;
		}
	}

	void FireSparks(GameObject sparkReceiver, Vector3 impactPoint)
	{
		// Integer Range excludes its max, so 0 or 1 picks one of two spark prefabs with equal
		// odds.
		int randomSpark = UnityEngine.Random.Range(0, 2);
		GameObject spark = null;
		switch (randomSpark)
		{
			case 0:
				spark = WeaponFxManager.Instance.GetNextFreeOf(gatlingSparks1);
				spark.transform.position = impactPoint;
				spark.transform.parent = sparkReceiver.transform;
				spark.SetActive(true);
				break;
			case 1:
				spark = WeaponFxManager.Instance.GetNextFreeOf(gatlingSparks2);
				spark.transform.position = impactPoint;
				spark.transform.parent = sparkReceiver.transform;
				spark.SetActive(true);
				break;
		}

		// Picks one of six ricochet sounds, with pitch varied between 0.5 and 1.5.
		int rand = UnityEngine.Random.Range(1, 7);
		float pitch = UnityEngine.Random.Range(0.5f, 1.5f);
		if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
		{
			SoundSystem.Instance.SoundManager.PlayPositionalSound("Ricochet_" + rand.ToString(), impactPoint, pitch);
		}
	}

	void OnGatlingStartCommand()
	{
		// Firing starts only when not overheated and not paused; a press during a pause cancels a
		// pending release.
		if (gatlingCanShoot && !isPaused)
		{
			WeaponEventManager.TriggerGatlingStartFiring();
			isShootingNow = true;
		}

		if (isPaused)
		{
			isReleasedOnPause = false;
		}
	}

	void OnGatlingStopCommand()
	{
		// A release during a pause is deferred to the next raycast tick.
		if (isPaused)
		{
			isReleasedOnPause = true;
		}
		if (isShootingNow && !isPaused)
		{
			WeaponEventManager.TriggerGatlingStopFiring();
		}
	}

	void OnStartFiring()
	{
		if (isOffline)
		{
			return;
		}
		
		gatlingFireMesh.SetActive(true);

		if (gatlingFiringAnimation != null)
		{
			gatlingFiringAnimation.Play(PlayMode.StopSameLayer);
			gatlingFiringAnimation.Play("PlayerMainTurretFire01");
		}

		// The guard stops repeated start events from launching a second timer chain.
		if (!isFiring)
		{
			TimerUtility.Instance.RegisterTimer(raycastTimer, CountdownScope.Level, s => GatlingCoRoutine(s));
			isFiring = true;
		}
	}

	void OnStopFiring()
	{
		gatlingFireMesh.SetActive(false);

		if (gatlingFiringAnimation != null)
		{
			gatlingFiringAnimation.Play(PlayMode.StopSameLayer);
			gatlingFiringAnimation.Play("PlayerMainTurretIdle01");
		}

		// Ends the timer chain after its current tick and lets Update start cooling.
		isFiring = false;
	}

	private void OnPlayerDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, CauseOfDeath cod, WarfareEntity attacker, WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		// Stage 0 fully resets heat at once, without waiting for cooldown.
		if (stage == 0)
		{
			OnStopFiring();
			gatlingCanShoot = true;
			overheatLevel = 0f;
			gatlingState = GatlingState.INACTIVE;
			
			UIManager.TriggerGatlingInactive();
		}
	}
}
