/*
 * Keeps the shield's collision object in step with shield up and down events. On each shield hit
 * it shows a pooled effect at the ship's centre, turned toward the hit point, and turns on the
 * ship and HUD hit visuals.
 */
using UnityEngine;

public class GunshipShield : MonoBehaviour {

	public GameObject shieldPhysics;
	public GameObject shieldVisual;
	public GameObject shipHitVisual;
	public GameObject shipHitHudVisual;
	
	private Transform uTransform;

	void Awake() {

		uTransform = transform;
	}

	void OnEnable() {
		// Enabling always turns the physics back on, whatever the shield state was before.
		shieldPhysics.SetActive( true );

		WarfareEventManager.OnPlayerShieldUp += OnPlayerShieldUp;
		WarfareEventManager.OnPlayerShieldDown += OnPlayerShieldDown;
		WarfareEventManager.OnPlayerShieldHit += OnPlayerShieldHit;
	}
	
	void OnDisable() {

		WarfareEventManager.OnPlayerShieldUp -= OnPlayerShieldUp;
		WarfareEventManager.OnPlayerShieldDown -= OnPlayerShieldDown;
		WarfareEventManager.OnPlayerShieldHit -= OnPlayerShieldHit;
	}

	private void OnPlayerShieldDown() {
		shieldPhysics.SetActive( false );
	}

	private void OnPlayerShieldUp() {
		shieldPhysics.SetActive( true );
	}
	
	private void OnPlayerShieldHit( Vector3 position, Warfare.WeaponType weapon ) {
		GameObject newVisualEffectObject = WeaponFxManager.Instance.GetNextFreeOf( shieldVisual, null );
		Transform oTransform = newVisualEffectObject.transform;
		newVisualEffectObject.SetActive( true );
		oTransform.parent = uTransform;
		oTransform.localPosition = Vector3.zero;

		// The effect is parented and moved to the local origin first, so LookAt aims it from the
		// ship's centre at the hit.
		oTransform.LookAt( position );

		shipHitVisual.SetActive( true );
		shipHitHudVisual.SetActive( true );
	}
}
