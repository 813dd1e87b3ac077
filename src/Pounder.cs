/*
 * Runs the player's charge-and-fire heavy weapon as a timer-driven state machine. A fire or
 * alt-fire command, accepted only in IDLE, schedules ChargeUp after chargeDelay. ChargeUp shows
 * the build-up effect and schedules FireGun, which shows the muzzle effect and schedules
 * BulletAway. BulletAway launches a pooled PounderBullet and then either loops back to FireGun for
 * the next alt-fire salvo shot or schedules StartReload, whose weaponResetTime countdown ends in
 * OnPounderReady returning to IDLE. Each step checks its timer id against the id last stored for
 * it, so only the latest registration advances the cycle, while level, death, pause and
 * potency-boost events adjust the shared flags and reset time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pounder : MonoBehaviour {

	public Transform pounderBarrelMouth;
	public float pounderDelayTime;

	public GameObject bulletPrefab;
	public GameObject mode2BulletPrefab;

	public GameObject pounderFireEffect;
	public GameObject mode2PounderFireEffect;

	public GameObject pounderBuildUpEffect;
	public GameObject mode2PounderBuildUpEffect;

	public GameObject bulletExplosionEffect;
	public GameObject mode2BulletExplosionEffect;

	public int pounderCurrentAmmo;
	public bool pounderCanShoot;
	public int pounderAmmoCost;
	public float chargeDelay;
	public float mode1ChargeTime;
	public float mode2ChargeTime;
	public float firstFireDelay;
	public float mode1ReloadTime;
	public float mode2ReloadTime;
	public float mode2TimeBetweenBullets;
	public int mode2SalvoCount;
	/// <summary>
	/// Compared with the reload timer's progress value in OnPounderReloading; the reload event
	/// fires once that value passes it.
	/// </summary>
	public float reloadAVDelay;
	/// <summary>
	/// Length of the reload countdown; while a potency boost is active it holds a shortened copy
	/// and weaponResetTimeBase keeps the unboosted value.
	/// </summary>
	public float weaponResetTime;
	public float bulletLife;

	public WarfareEntity parentWarfareEntity;

	/// <summary>
	/// Effect instances created in OnEnable from the prefab fields above and reused for every shot.
	/// </summary>
	private GameObject bulletFireEffect;
	private GameObject altBulletFireEffect;
	private GameObject gunBuildUpEffect;
	private GameObject altGunBuildUpEffect;

	private bool pounderHasShot;
	private bool pounderIsFiring;
	/// <summary>
	/// Set once the reload event has fired in the current cycle, so it fires only once; cleared in
	/// OnPounderReady.
	/// </summary>
	private bool pounderReloading;

	private GameObject currentBullet;

	private Booster booster;

	private float weaponResetTimeBase;

	private bool potent;
	private bool isPaused;
	private bool isDead;

	/// <summary>
	/// Counts alt-fire shots already fired in the current salvo; BulletAway compares it with
	/// mode2SalvoCount - 1.
	/// </summary>
	private int salvoIndex;

	private FiringState currentFiringState;

	/// <summary>
	/// Chosen by the fire command and read by every later step, so one cycle stays in one mode;
	/// OnPounderReady clears it.
	/// </summary>
	private bool altFire;

	/// <summary>
	/// Each holds the id of the latest timer registered for a step; callbacks carrying a different
	/// id are ignored, which discards stale timers.
	/// </summary>
	private string pounderChargeUpTimerId;
	private string pounderReadyTimerId;
	private string startReloadTimerId;
	private string bulletAwayTimerId;
	private string fireGunTimerId;

	private enum FiringState {
		IDLE,
		CHARGING,
		FIRING,
		BULLET_AWAY,
		RELOADING
	}
	
	void OnEnable() {
		GameManager.OnLevelStarted += OnLevelStarted;
		GameManager.OnLevelRestarted += OnLevelRestarted;
		GameManager.OnPlayerRevived += OnPlayerRevived;
		GameManager.OnLevelPaused += OnLevelPaused;
		WeaponEventManager.OnPounderFire += OnPounderFire;
		WeaponEventManager.OnPounderAltFire += OnPounderAltFire;
		// Cached so OnDisable unsubscribes from the same Booster object it subscribed to here.
		booster = Booster.Instance;
		Booster.Instance.OnWeaponPotencyBoostStart += OnWeaponPotencyBoostStart;
		Booster.Instance.OnWeaponPotencyBoostEnd += OnWeaponPotencyBoostEnd;
		WarfareEventManager.OnPlayerKilled += OnPlayerKilled;
		if(pounderFireEffect) {
			// Unity reports a destroyed object as null, so after OnDisable destroys an effect the
			// next OnEnable creates a fresh one, while an instance still alive is reused.
			if(bulletFireEffect == null) {
				bulletFireEffect =  (GameObject)Instantiate(pounderFireEffect, pounderBarrelMouth.transform.position, pounderBarrelMouth.transform.rotation);
			}
			bulletFireEffect.transform.parent = pounderBarrelMouth;
			bulletFireEffect.SetActive(false);
		}
		// This instance is not parented here; FireGun parents it to the barrel mouth when it is
		// shown.
		if(mode2PounderFireEffect && altBulletFireEffect == null) {
			altBulletFireEffect = (GameObject)Instantiate(mode2PounderFireEffect, pounderBarrelMouth.transform.position, pounderBarrelMouth.transform.rotation);
		}
		if(pounderBuildUpEffect) {
			if(gunBuildUpEffect == null) {
				gunBuildUpEffect =  (GameObject)Instantiate(pounderBuildUpEffect, pounderBarrelMouth.transform.position, pounderBarrelMouth.transform.rotation);
			}
			gunBuildUpEffect.transform.parent = pounderBarrelMouth;
			gunBuildUpEffect.SetActive(false);
		}
		if(mode2PounderBuildUpEffect) {
			if(altGunBuildUpEffect == null) {
				altGunBuildUpEffect =  (GameObject)Instantiate(mode2PounderBuildUpEffect, pounderBarrelMouth.transform.position, pounderBarrelMouth.transform.rotation);
			}
			altGunBuildUpEffect.transform.parent = pounderBarrelMouth;
			altGunBuildUpEffect.SetActive(false);
		}

	}
	
	void OnDisable() {
		Destroy(bulletFireEffect);
		Destroy(altGunBuildUpEffect);
		Destroy(gunBuildUpEffect);
		GameManager.OnLevelStarted -= OnLevelStarted;
		GameManager.OnLevelRestarted -= OnLevelRestarted;
		GameManager.OnPlayerRevived -= OnPlayerRevived;
		GameManager.OnLevelPaused -= OnLevelPaused;
		WeaponEventManager.OnPounderFire -= OnPounderFire;
		WeaponEventManager.OnPounderAltFire -= OnPounderAltFire;
		booster.OnWeaponPotencyBoostStart -= OnWeaponPotencyBoostStart;
		booster.OnWeaponPotencyBoostEnd -= OnWeaponPotencyBoostEnd;
		WarfareEventManager.OnPlayerKilled -= OnPlayerKilled;
	}
	
	/// <summary>
	/// Restores an active boost's shortened reset time before capturing the base, so the base taken
	/// at level start or restart is the unboosted value; it also ends potency and clears the salvo
	/// counter.
	/// </summary>
	void ResetStartValues() {
		if(potent) {
			weaponResetTime = weaponResetTimeBase;
		}
		potent = false;
		salvoIndex = 0;
		weaponResetTimeBase = weaponResetTime;
	}

	void OnPlayerRevived(bool revived) {
		if(revived) {
			isDead = false;
			// Only a cycle caught mid-charge or mid-fire is reset, and clearing the ids makes
			// callbacks registered before death fail their id check. A cycle already in
			// BULLET_AWAY or RELOADING runs on, since StartReload and the reload callbacks do not
			// check isDead.
			if(currentFiringState == FiringState.CHARGING || currentFiringState == FiringState.FIRING) {
				fireGunTimerId = null;
				bulletAwayTimerId = null;
				salvoIndex = 0;
				currentFiringState = FiringState.IDLE;
			}
		}
	}

	void OnPlayerKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon,  Dictionary<WarfareEntity, float> attackers ) {
		isDead = true;
	}

	void OnLevelPaused(bool isPaused, bool tutorial) {
		this.isPaused = isPaused;
	}
	
	void OnLevelStarted() {
		ResetStartValues();
	}
	
	void OnLevelRestarted() {
		ResetStartValues();
	}

	void ChargeUp (string s) {
		// The fire command does not change state, so IDLE still holds here; a second press within
		// chargeDelay replaces the stored id and only the last press gets through.
		if(s == pounderChargeUpTimerId && !isDead) {
			if(currentFiringState == FiringState.IDLE) {	
				currentFiringState = FiringState.CHARGING;
				// The charge event carries 1 for alt fire and 0 for primary fire.
				if(altFire) {
					WeaponEventManager.TriggerPounderCharge(1);
				} else {
					WeaponEventManager.TriggerPounderCharge(0);
				}
				if(altFire) {
					// The build-up effect is re-snapped and re-parented to the barrel mouth each
					// time before it is shown.
					if(altGunBuildUpEffect != null) {
						altGunBuildUpEffect.transform.position = pounderBarrelMouth.transform.position;
						altGunBuildUpEffect.transform.rotation = pounderBarrelMouth.transform.rotation;
						altGunBuildUpEffect.transform.parent = pounderBarrelMouth;
						altGunBuildUpEffect.SetActive(true);
					}
					// Charge time depends on mode: mode2ChargeTime for alt fire, mode1ChargeTime
					// for primary.
					fireGunTimerId = TimerUtility.Instance.RegisterTimer(mode2ChargeTime, CountdownScope.Level, k => FireGun(k));
				} else {
					if(gunBuildUpEffect != null) {
						gunBuildUpEffect.transform.position = pounderBarrelMouth.transform.position;
						gunBuildUpEffect.transform.rotation = pounderBarrelMouth.transform.rotation;
						gunBuildUpEffect.transform.parent = pounderBarrelMouth;
						gunBuildUpEffect.SetActive(true);
					}
					fireGunTimerId = TimerUtility.Instance.RegisterTimer(mode1ChargeTime, CountdownScope.Level, k => FireGun(k));
				}
			}
		}
	}

	void FireGun(string s) {
		// Also re-entered from BulletAway for each further salvo shot, so FIRING is set again per
		// shot. It shows the muzzle effect for the active mode, hides the build-up effect, then
		// waits firstFireDelay before the projectile leaves.
		if(s == fireGunTimerId && !isDead) {
			currentFiringState = FiringState.FIRING;
			if(altFire) {
				if(altBulletFireEffect != null) {
					altBulletFireEffect.transform.position = pounderBarrelMouth.transform.position;
					altBulletFireEffect.transform.rotation = pounderBarrelMouth.transform.rotation;
					altBulletFireEffect.transform.parent = pounderBarrelMouth;
					altBulletFireEffect.SetActive(true);
				}
				if(altGunBuildUpEffect != null) {
					altGunBuildUpEffect.SetActive(false);
				}	
			} else {
				if(bulletFireEffect != null) {
					bulletFireEffect.transform.position = pounderBarrelMouth.transform.position;
					bulletFireEffect.transform.rotation = pounderBarrelMouth.transform.rotation;
					bulletFireEffect.transform.parent = pounderBarrelMouth;
					bulletFireEffect.SetActive(true);
				}
				if(gunBuildUpEffect != null) {
					gunBuildUpEffect.SetActive(false);
				}
			}
			bulletAwayTimerId = TimerUtility.Instance.RegisterTimer(firstFireDelay, CountdownScope.Level, k => BulletAway(k));
		}
	}

	void BulletAway(string s) {
		if(s == bulletAwayTimerId && !isDead) {
			if(altFire) {
				WeaponEventManager.TriggerPounderFireShot(0);
				WeaponEventManager.TriggerPounderBulletAway(0);
			} else {
				WeaponEventManager.TriggerPounderFireShot(1);
				WeaponEventManager.TriggerPounderBulletAway(1);
			}
			// If the pool has no free bullet, nothing further is scheduled from here and the state
			// stays FIRING.
			if(altFire) {
				currentBullet = WeaponFxManager.Instance.GetNextFreeOf(mode2BulletPrefab);
				if(currentBullet != null) {
					currentBullet.transform.position = pounderBarrelMouth.transform.position;
					currentBullet.transform.rotation = pounderBarrelMouth.transform.rotation;
					// Parented to the moving anchor rather than the barrel, so the shot no longer
					// follows the gun after launch.
					currentBullet.transform.parent = RoadMaster.Instance.MovingAnchorTransform;
					PounderBullet tempBullet = currentBullet.GetComponent<PounderBullet>();
					tempBullet.bulletExplosionEffect = mode2BulletExplosionEffect;
					tempBullet.parentWarfareEntity = parentWarfareEntity;
					// The bullet takes its explosion effect, owner and potency from this weapon at
					// launch; a boost starting later does not change bullets already in flight.
					tempBullet.Potent = potent;
					currentBullet.SetActive(true);
					// Example with mode2SalvoCount 3: salvoIndex 0 and 1 schedule another FireGun
					// after mode2TimeBetweenBullets, and index 2 resets the counter and schedules
					// the reload, giving three bullets. A count of 1 or less gives a single
					// bullet.
					if(salvoIndex < (mode2SalvoCount - 1)) {
						if(bulletFireEffect != null) {
							bulletFireEffect.SetActive(false);
						}
						fireGunTimerId = TimerUtility.Instance.RegisterTimer(mode2TimeBetweenBullets, CountdownScope.Level, k => FireGun(k));
						salvoIndex++;
					} else {
						salvoIndex = 0;
						currentFiringState = FiringState.BULLET_AWAY;
						startReloadTimerId = TimerUtility.Instance.RegisterTimer(mode2ReloadTime, CountdownScope.Level, k => StartReload(k));
					}
				}
			} else {
				currentBullet = WeaponFxManager.Instance.GetNextFreeOf(bulletPrefab);
				if(currentBullet != null) {
					currentBullet.transform.position = pounderBarrelMouth.transform.position;
					currentBullet.transform.rotation = pounderBarrelMouth.transform.rotation;
					currentBullet.transform.parent = RoadMaster.Instance.MovingAnchorTransform;
					PounderBullet tempBullet = currentBullet.GetComponent<PounderBullet>();
					tempBullet.bulletExplosionEffect = bulletExplosionEffect;
					tempBullet.parentWarfareEntity = parentWarfareEntity;
					tempBullet.Potent = potent;		
					currentBullet.SetActive(true);
					currentFiringState = FiringState.BULLET_AWAY;
					startReloadTimerId = TimerUtility.Instance.RegisterTimer(mode1ReloadTime, CountdownScope.Level, k => StartReload(k));
				}
			}
		}
	}

	void StartReload(string s) {
		// Does not check isDead, so a reload scheduled before death still runs to completion.
		if(s == startReloadTimerId) {
			currentFiringState = FiringState.RELOADING;
			if(altFire) {
				if(altBulletFireEffect != null) {
					altBulletFireEffect.SetActive(false);
				}
			} else {
				if(bulletFireEffect != null) {
					bulletFireEffect.SetActive(false);
				}
			}
			// The second callback receives reload progress and the first ends the cycle; both are
			// matched against pounderReadyTimerId.
			pounderReadyTimerId = TimerUtility.Instance.RegisterTimer(weaponResetTime, CountdownScope.Level, k => OnPounderReady(k), (k, f) => OnPounderReloading(k, f));
		}
	}

	void OnPounderReloading(string timer, float percentage) {
		if(timer == pounderReadyTimerId) {
		    // The reload event fires once per cycle, while the UI progress update below runs on
		    // every progress callback.
		    if(percentage > reloadAVDelay && !pounderReloading) {
		   		if(altFire) {
					WeaponEventManager.TriggerPounderReload(1);
				} else {
					WeaponEventManager.TriggerPounderReload(0);
				}
		        pounderReloading = true;
		    }
		    UIManager.TriggerPounderReloading(percentage);
		}
	}

	void OnPounderReady(string timer) {
		if(pounderReadyTimerId == timer) {
			// Returning to IDLE is what lets OnPounderFire and OnPounderAltFire accept a new
			// command.
			currentFiringState = FiringState.IDLE;
			pounderReloading = false;
			altFire = false;
			UIManager.TriggerPounderReady();
		}
	}

	void OnPounderAltFire() {
		// Commands arriving while paused, dead or mid-cycle are dropped, not queued.
		if(!isPaused && !isDead) {
			if(currentFiringState == FiringState.IDLE) {
				altFire = true;
				pounderChargeUpTimerId = TimerUtility.Instance.RegisterTimer(chargeDelay, CountdownScope.Level, k => ChargeUp(k));
			}
		}
	}


	void OnPounderFire() {
		if(!isPaused && !isDead) {
			if(currentFiringState == FiringState.IDLE) {
				altFire = false;	
				pounderChargeUpTimerId = TimerUtility.Instance.RegisterTimer(chargeDelay, CountdownScope.Level, k => ChargeUp(k));
			}
		}
	}
	void OnWeaponPotencyBoostStart(float enhancement, float duration) {
		// Example: WeaponPotency level 2 gives 1 - 0.1 - 0.2 = 0.7 of the base, so a 4 s reset
		// becomes 2.8 s. It is computed from the base each time, so repeated boost starts do not
		// compound.
		weaponResetTime = (1f-PlayerProgressionKeeper.Instance.Progression.WeaponPotency.Level * 0.05f - 0.2f) * weaponResetTimeBase;	
		potent = true;
	}

	void OnWeaponPotencyBoostEnd(float enhancement) {
		// Restores the unboosted reset time; a reload countdown already registered keeps the
		// length it was given.
		weaponResetTime = weaponResetTimeBase;	
		potent = false;
	}
}
