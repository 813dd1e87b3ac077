/*
 * Drives the gatling button visuals. Pressing and releasing the button sends start and stop
 * commands through WeaponEventManager. UIManager heat events, given as a 0 to 1 fraction, fade the
 * bullet tint out and the background in, slide the mask clip y from overheatMaskStartYCoord toward
 * 0, and fade the full overlay in near the top of the range. Separately, Booster events fade the
 * potency circle in at the start of a boost and out near its end, with the fade window scaled by
 * the boost duration.
 */
using UnityEngine;

public class GatlingHUD : BaseHUD 
{
	// overheat circle on the gatling button
	public UISprite bulletTint;
	// potency enhanced visual script. shares the same with the overheat circle
	public UISprite potencyCircle;
	// full overheat visual
	public UISprite overheatFull;
	// secondary full indicator when not in boost
	public UISprite overheatFullBackground;
	// the mask around the gatling circles
	public UIPanel overheatMask;
	
	// scaled to the duration of the current enhancement
	private float currentPotencyCircleFullyVisibleBefore;	
	// overridable
	public float potencyCircleFullyVisibleBefore = 0.1f;
	// overridable
	public float overheatFullVisibleAfter = 0.9f;
	// overridable
	public float overheatMaskStartYCoord = -331f;
	// overridable
	public float overheatFullBackGroundMaxOpacity = 0.6f;
	
	/// <summary>
	/// Called with true when the button goes down and false when it is released.
	/// </summary>
	private void OnPress(bool pressed)
	{
		if(pressed)
		{
			WeaponEventManager.TriggerGatlingStartCommand();
		}
		else
		{
			WeaponEventManager.TriggerGatlingStopCommand();
		}
	}

	private void OnGatlingInactive()
	{
		bulletTint.alpha = 1.0f;
		overheatFull.alpha = 0.0f;
		overheatFullBackground.alpha = 0.0f;
		// Only the y of the clip range changes; x, z and w are copied from the current value.
		overheatMask.clipRange = new Vector4(overheatMask.clipRange.x, overheatMaskStartYCoord, overheatMask.clipRange.z, overheatMask.clipRange.w);
	}

	private void OnGatlingOverheated()
	{
		bulletTint.alpha = 0.0f;
		overheatFull.alpha = 1.0f;
		overheatFullBackground.alpha = 1.0f * overheatFullBackGroundMaxOpacity;
		overheatMask.clipRange = new Vector4(overheatMask.clipRange.x, 0.0f, overheatMask.clipRange.z, overheatMask.clipRange.w);
	}

	/// <summary>
	/// With the default start coordinate of -331, heat 0.5 puts the clip y at -165.5, and heat 1
	/// puts it at 0, the same y that OnGatlingOverheated sets.
	/// </summary>
	private void OnGatlingBeingUsed(float overheatPerc)
	{
		bulletTint.alpha = 1.0f - overheatPerc;

		overheatFullBackground.alpha = overheatPerc * overheatFullBackGroundMaxOpacity;

		overheatMask.clipRange = new Vector4(overheatMask.clipRange.x, (1.0f - overheatPerc) * overheatMaskStartYCoord, overheatMask.clipRange.z, overheatMask.clipRange.w);

		// The full overlay stays hidden below overheatFullVisibleAfter, then ramps linearly to 1;
		// with the default 0.9, heat 0.95 gives 1 - 0.05 / 0.1 = 0.5.
		if(overheatPerc >= overheatFullVisibleAfter)
		{
			overheatFull.alpha = 1.0f - (1.0f - overheatPerc) / (1.0f - overheatFullVisibleAfter);
		}
		else
		{
			overheatFull.alpha = 0.0f;
		}
	}

	private void OnWeaponPotencyBoostStart(float enhancement, float duration)
	{
		// With the default 0.1, a duration of 10 gives a window of 0.1 and a duration of 20 gives
		// 0.05, so longer boosts fade over a smaller share of their progress.
		currentPotencyCircleFullyVisibleBefore = 10.0f * potencyCircleFullyVisibleBefore / duration;
		overheatFull.alpha = 0.0f;
	}

	private void OnWeaponPotencyBoostEnd(float enhancement)
	{
		potencyCircle.alpha = 0.0f;
	}

	private void OnWeaponPotencyBoostPercentageChanged(float percentage)
	{
		// With a window of 0.1, progress 0.05 fades in to 0.5, progress 0.95 fades out to 1 - 0.05
		// / 0.1 = 0.5, and anything in between shows the circle fully.
		if(percentage <= currentPotencyCircleFullyVisibleBefore)
		{
			float newAlpha = percentage / currentPotencyCircleFullyVisibleBefore;
			// During fade-in the alpha only rises, so a circle that is already visible is not
			// dimmed.
			if(potencyCircle.alpha < newAlpha)
			{
				potencyCircle.alpha = newAlpha;
			}
		}				
		else if(percentage >= 1.0f - currentPotencyCircleFullyVisibleBefore)
		{
			potencyCircle.alpha = 1.0f - (percentage - 1.0f + currentPotencyCircleFullyVisibleBefore) / currentPotencyCircleFullyVisibleBefore;
		}
		else
		{
			potencyCircle.alpha = 1.0f;
		}
	}

	override protected void InitializeStartValues()
	{
		// Resets the heat visuals to the idle state before the potency circle is hidden.
		OnGatlingInactive();
		potencyCircle.alpha = 0.0f;
	}

	override protected void RegisterLevelEventHandlers()
	{
		UIManager.OnGatlingInactive += OnGatlingInactive;
		UIManager.OnGatlingOverheated += OnGatlingOverheated;
		UIManager.OnGatlingBeingUsed += OnGatlingBeingUsed;
		// Booster.Instance is read directly here and in DeregisterLevelEventHandlers, so it must
		// exist at both points.
		Booster.Instance.OnWeaponPotencyBoostPercentageChanged += OnWeaponPotencyBoostPercentageChanged;
		Booster.Instance.OnWeaponPotencyBoostStart += OnWeaponPotencyBoostStart;
		Booster.Instance.OnWeaponPotencyBoostEnd += OnWeaponPotencyBoostEnd;
	}
	
	override protected void DeregisterLevelEventHandlers()
	{
		UIManager.OnGatlingInactive -= OnGatlingInactive;
		UIManager.OnGatlingOverheated -= OnGatlingOverheated;
		UIManager.OnGatlingBeingUsed -= OnGatlingBeingUsed;
		Booster.Instance.OnWeaponPotencyBoostPercentageChanged -= OnWeaponPotencyBoostPercentageChanged;
		Booster.Instance.OnWeaponPotencyBoostStart -= OnWeaponPotencyBoostStart;
		Booster.Instance.OnWeaponPotencyBoostEnd -= OnWeaponPotencyBoostEnd;
	}
}
