/*
 * Drives a gunner's Animator from combat and steering events. Ship banks push a horizontal target,
 * gatling hits push an evasion target downward, pounder hits play a hurt state for a set time, and
 * gatling start and stop toggle firing. The event handlers only nudge the targets. Update then
 * decays each target back toward zero and eases the value sent to the Animator toward it every
 * frame.
 */
using UnityEngine;
using static Warfare;

[RequireComponent(typeof(Animator))]
public class GunnerLocomotion : MonoBehaviour
{
	public float DirectionDampTime = .25f;	
	
	public float evasionTargetIncrementPerShot;
	public float evasionTargetNormalizationPerSeconds;
	public float horizontalTargetIncrementPerMove;
	public float horizontalTargetNormalizationPerSeconds;

	public float pounderHitRecoveryTime;

	private float h;
	private float v;

	private Animator animator;
	private float horizontalMovement;
	private float evasionAmount;

	private float evasionTarget;
	private float horizontalMovementTarget;

	private bool pounderHit;
	private float pounderHitTime;
	
	// Use this for initialization
	void Awake ()
	{
		animator = GetComponent<Animator>();
	}

	/// <summary>
	/// The events are static, so every subscription here must be removed in OnDisable, or a
	/// disabled gunner would keep receiving calls.
	/// </summary>
	void OnEnable() {
		WeaponEventManager.OnGatlingStartFiring += OnGatlingFire;
		WeaponEventManager.OnGatlingStopFiring += OnGatlingFireStop;
		WarfareEventManager.OnPlayerShieldHit += OnPlayerShieldHit;
		// Hull hits go through the same handler as shield hits, so both move the evasion target.
		WarfareEventManager.OnPlayerHullHit += OnPlayerShieldHit;
		GamePlayEventManager.OnShipBank += OnMovement;
	}

	void OnDisable() {
		WeaponEventManager.OnGatlingStartFiring -= OnGatlingFire;
		WeaponEventManager.OnGatlingStopFiring -= OnGatlingFireStop;
		WarfareEventManager.OnPlayerShieldHit -= OnPlayerShieldHit;
		WarfareEventManager.OnPlayerHullHit -= OnPlayerShieldHit;
		GamePlayEventManager.OnShipBank -= OnMovement;
	}

	void OnMovement(bool right) {
		if (right) {
			// A bank adds a full increment while the target is below 1, so it can pass 1 once (0.9
			// + 0.3 = 1.2); the next bank in that direction sets it back to 1.
			if (horizontalMovementTarget < 1.0f) {
				horizontalMovementTarget += horizontalTargetIncrementPerMove;
			} else if (horizontalMovementTarget >= 1.0f) {
				horizontalMovementTarget = 1.0f;
			}
		} else {
			if (horizontalMovementTarget > -1.0f) {
				horizontalMovementTarget -= horizontalTargetIncrementPerMove;
			} else if (horizontalMovementTarget <= -1.0f) {
				horizontalMovementTarget = -1.0f;
			}
		}
	}

	void OnPlayerShieldHit(Vector3 position, WeaponType weapon) {
		if (weapon == WeaponType.Gatling_Normal) {
			if (evasionTarget > -1.0f) {
				evasionTarget -= evasionTargetIncrementPerShot;
			} else {
				evasionTarget = -1.0f;
			}
		} else if (weapon == WeaponType.Pounder_Standard && !pounderHit){
			animator.SetBool("GetHurt", true);
			pounderHit = true;
			pounderHitTime = Time.time;
		}
	}

	void UpdateHorizontalMovement() {
		if (horizontalMovementTarget > 0.0f) {
			horizontalMovementTarget -= horizontalTargetNormalizationPerSeconds * Time.deltaTime;
		} else if (horizontalMovementTarget < 0.0f) {
			horizontalMovementTarget += horizontalTargetNormalizationPerSeconds * Time.deltaTime;
		} else if (horizontalMovementTarget < 0.01f && horizontalMovementTarget > -0.01f) {
			horizontalMovementTarget = 0.0f;
		}
		// A Lerp of 0.1 per frame closes a tenth of the remaining gap, smoothing the value sent to
		// the Animator.
		horizontalMovement = Mathf.Lerp(horizontalMovement, horizontalMovementTarget, 0.1f);

		animator.SetFloat("Horizontal", horizontalMovement * 6.0f);
	}

	void UpdateEvasionMovement() {
		if (evasionTarget < 0.0f) {
			evasionTarget += evasionTargetNormalizationPerSeconds * Time.deltaTime;
		} else if (evasionTarget > 0.0f) {
			evasionTarget = 0.0f;
		}
		evasionAmount = Mathf.Lerp(evasionAmount, evasionTarget, 0.1f);

		animator.SetFloat("Vertical", evasionAmount * 2.00f);
	}

	void UpdatePounderRecovery() {
		if (pounderHit) {
			if (Time.time - pounderHitTime > pounderHitRecoveryTime) {
				animator.SetBool("GetHurt", false);
				pounderHit = false;
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		UpdateHorizontalMovement();
		UpdateEvasionMovement();
		UpdatePounderRecovery();
	}

	void OnGatlingFire() {
		animator.SetBool("Firing", true);
	}
	
	void OnGatlingFireStop() {
		animator.SetBool("Firing", false);
	}
}
