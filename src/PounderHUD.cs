/*
 * Drives the pounder weapon button's sprites. A press fires the weapon, the reload percentage
 * fades in the reloading and ready sprites, and the potency boost percentage fades the two potency
 * sprites in at the start and out at the end. Handlers are attached and removed through the
 * BaseHUD register and deregister overrides.
 */
using UnityEngine;

public class PounderHUD : BaseHUD {
	
	public UISprite ready;
	public UISprite reloading;
	public UISprite potentLeft;
	public UISprite potentRight;
	/// <summary>
	/// Reload fraction at which the ready sprite starts fading in; below it the sprite stays
	/// hidden.
	/// </summary>
	public float readyVisibleAfter = 0.9f;
	/// <summary>
	/// Base fade fraction for the potency sprites, rescaled per boost in OnWeaponPotencyBoostStart.
	/// </summary>
	public float potencyFullyVisibleBefore = 0.1f;
	
	private float currentPotencyFullyVisibleBefore;
	
	private void OnPress(bool pressed) {
		if(pressed) {
			WeaponEventManager.TriggerPounderFire();
		}
	}
	
	private void OnPounderReady() {
		ready.alpha = 1;
		reloading.alpha = 1;
	}
	
	private void OnPounderReloading(float percentage) {
		reloading.alpha = percentage;
		if(percentage >= readyVisibleAfter) {
			// Maps readyVisibleAfter..1 onto alpha 0..1; with 0.9 and a reload at 0.95, alpha is 1
			// − 0.05/0.1 = 0.5.
			ready.alpha = 1 - (1 - percentage) / (1 - readyVisibleAfter);
		}
		else {
			ready.alpha = 0;
		}
	}
	
	private void OnWeaponPotencyBoostStart(float enhancement, float duration) {
		// Scaled by 10/duration, so the fade always takes 10 × potencyFullyVisibleBefore in the
		// duration's units: with 0.1 and a duration of 5 the fraction is 0.2, which is 1 unit of
		// time.
		currentPotencyFullyVisibleBefore = 10 * potencyFullyVisibleBefore / duration;
		SetPotencyAlpha(0);
	}
	
	private void OnWeaponPotencyBoostEnd(float enhancement) {
	}
	
	private void OnWeaponPotencyBoostPercentageChanged(float percentage) {
		
		// During fade-in, alpha only ever rises toward percentage/fraction. In the closing span it
		// falls linearly, e.g. with fraction 0.1 and percentage 0.95 it is 1 − 0.05/0.1 = 0.5. In
		// between it stays at 1.
		if(percentage <= currentPotencyFullyVisibleBefore) {
			float cap = percentage / currentPotencyFullyVisibleBefore;
			if(potentLeft.alpha < cap) {
				SetPotencyAlpha(cap);
			}
		}
		else if(percentage >= 1 - currentPotencyFullyVisibleBefore) {
			SetPotencyAlpha(1 - (percentage - (1 - currentPotencyFullyVisibleBefore)) / currentPotencyFullyVisibleBefore);
		}
		else {
			SetPotencyAlpha(1);
		}
	}
	
	protected override void InitializeStartValues() {
		// Starts with the ready and reloading sprites fully visible and the potency sprites
		// hidden.
		OnPounderReady();
		SetPotencyAlpha(0);
	}
	
	protected override void RegisterLevelEventHandlers () {
		UIManager.OnPounderReady += OnPounderReady;
		UIManager.OnPounderReloading += OnPounderReloading;
		
		Booster.Instance.OnWeaponPotencyBoostPercentageChanged += OnWeaponPotencyBoostPercentageChanged;
		Booster.Instance.OnWeaponPotencyBoostStart += OnWeaponPotencyBoostStart;
		Booster.Instance.OnWeaponPotencyBoostEnd += OnWeaponPotencyBoostEnd;
	}
	
	protected override void DeregisterLevelEventHandlers () {
		UIManager.OnPounderReady -= OnPounderReady;
		UIManager.OnPounderReloading -= OnPounderReloading;
		
		Booster.Instance.OnWeaponPotencyBoostPercentageChanged -= OnWeaponPotencyBoostPercentageChanged;
		Booster.Instance.OnWeaponPotencyBoostStart -= OnWeaponPotencyBoostStart;
		Booster.Instance.OnWeaponPotencyBoostEnd -= OnWeaponPotencyBoostEnd;
	}
	
	private void SetPotencyAlpha(float alpha) {
		potentLeft.alpha = alpha;
		potentRight.alpha = alpha;
	}
	
}
