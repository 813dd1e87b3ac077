/*
 * Shows the player's hull, shield and gatling heat on 3D renderers by scrolling the y texture
 * offset of each material, keeping x as it is. An offset of 0 means full. The tweak fields give
 * the offset for an empty hull or shield, while the gatling uses a fixed 1 when idle and 0 when
 * overheated. A full-hull object and a shield background are toggled alongside the offsets. The
 * first stage of player death reuses the shield-depleted handling.
 */
using UnityEngine;

public class Hud3d : BaseHUD
{
	public GameObject hullFullVisual;
	public Renderer hull;
	/// <summary>
	/// Texture y offset for an empty hull; partial values scale between 0 and this.
	/// </summary>
	public float hullTweak;
	public Renderer shield;
	public float shieldTweak;
	public GameObject shieldBg;
	public GameObject gatlingFullVisual;
	public Renderer gatling;
	public float gatlingTweak;
		
	private void OnPlayerDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
	{
		if(stage == 0)
		{
			// At the first dying stage the shield display is emptied exactly as on a depleted
			// event.
			OnShieldDepleted();
		}
	}
	
	private void OnHitpointFull()
	{
		hullFullVisual.SetActive(true);
		hull.material.mainTextureOffset = new Vector2(hull.material.mainTextureOffset.x, 0.0f);
	}
	
	private void OnHitpointDepleted()
	{
		// The full-hull object is switched off only if it is currently active in the hierarchy.
		if(hullFullVisual.activeInHierarchy)
		{
			hullFullVisual.SetActive(false);
		}
		hull.material.mainTextureOffset = new Vector2(hull.material.mainTextureOffset.x, hullTweak);
	}
	
	private void OnHitpointPartial(float percentage)
	{
		// The offset grows as health falls: with hullTweak 0.5, percentage 0.25 gives (1 - 0.25) *
		// 0.5 = 0.375, between full at 0 and empty at 0.5.
		hull.material.mainTextureOffset = new Vector2(hull.material.mainTextureOffset.x, (1.0f - percentage) * hullTweak);
	}
	
	private void OnShieldFull()
	{
		shield.material.mainTextureOffset = new Vector2(shield.material.mainTextureOffset.x, 0.00f);
		shieldBg.SetActive(true);
	}
	
	private void OnShieldDepleted()
	{
		shield.material.mainTextureOffset = new Vector2(shield.material.mainTextureOffset.x, shieldTweak);
		shieldBg.SetActive(false);
	}
	
	private void OnShieldPartial(float percentage)
	{
		shield.material.mainTextureOffset = new Vector2(shield.material.mainTextureOffset.x, (1.0f - percentage) * shieldTweak);
		// Any shield that is not empty keeps the background visible.
		shieldBg.SetActive(true);
	}
	
	private void OnGatlingInactive()
	{
		gatling.material.mainTextureOffset = new Vector2(gatling.material.mainTextureOffset.x, 1.0f);
	}
	
	private void OnGatlingOverheated()
	{
		gatling.material.mainTextureOffset = new Vector2(gatling.material.mainTextureOffset.x, 0.0f);
	}
	
	private void OnGatlingBeingUsed(float overheatPerc)
	{
		// Inverse of heat: heat 0 gives offset 1, as when inactive, and full heat gives 0, as when
		// overheated.
		gatling.material.mainTextureOffset = new Vector2(gatling.material.mainTextureOffset.x, 1.0f - overheatPerc);
	}
	
	override protected void InitializeStartValues()
	{
		// Only hull and shield offsets are reset; the gatling offset and the full-hull and
		// shield-background objects keep their state until an event sets them.
		hull.material.mainTextureOffset = new Vector2(hull.material.mainTextureOffset.x, 0.0f);
		shield.material.mainTextureOffset = new Vector2(shield.material.mainTextureOffset.x, 0.0f);
	}
	
	override protected void RegisterLevelEventHandlers()
	{
		UIManager.OnShieldFull += OnShieldFull;
		UIManager.OnShieldDepleted += OnShieldDepleted;
		UIManager.OnShieldPartial += OnShieldPartial;
		UIManager.OnHitpointFull += OnHitpointFull;
		UIManager.OnHitpointDepleted += OnHitpointDepleted;
		UIManager.OnHitpointPartial += OnHitpointPartial;
		UIManager.OnGatlingInactive += OnGatlingInactive;
		UIManager.OnGatlingOverheated += OnGatlingOverheated;
		UIManager.OnGatlingBeingUsed += OnGatlingBeingUsed;
		WarfareEventManager.OnPlayerDying += OnPlayerDying;

	}
	
	override protected void DeregisterLevelEventHandlers()
	{
		UIManager.OnShieldFull -= OnShieldFull;
		UIManager.OnShieldDepleted -= OnShieldDepleted;
		UIManager.OnShieldPartial -= OnShieldPartial;
		UIManager.OnHitpointFull -= OnHitpointFull;
		UIManager.OnHitpointDepleted -= OnHitpointDepleted;
		UIManager.OnHitpointPartial -= OnHitpointPartial;
		UIManager.OnGatlingInactive -= OnGatlingInactive;
		UIManager.OnGatlingOverheated -= OnGatlingOverheated;
		UIManager.OnGatlingBeingUsed -= OnGatlingBeingUsed;
		WarfareEventManager.OnPlayerDying -= OnPlayerDying;
	}
}
