/*
 * Plays Pounder weapon sounds in response to static weapon events, choosing between normal and
 * potent clip names while a potency boost is active. OnEnable subscribes to the boost and weapon
 * events, OnDisable removes the same handlers, and both reset the potent flag. Each weapon handler
 * switches on an integer mode: 0 uses the plain name fields, 1 uses the multi fields, and any
 * other value plays nothing. A sound is skipped silently when the sound system or its manager is
 * absent.
 */
using UnityEngine;

public class PounderSoundHandler : MonoBehaviour {
	
	/// <summary>
	/// True between a boost start event and a boost end event; every weapon handler reads it to
	/// pick the potent clip name.
	/// </summary>
	bool potent;
	public string potentPounderCharges = "Potent_Pounder_Charges";
	public string pounderCharges = "Pounder_Particle_Charge";
	public string potentPounderShot = "Potent_Pounder_Shot";
	public string pounderShot = "Pounder_Shot";
	public string potentPounderBulletAway = "Potent_Pounder_Away";
	public string pounderBulletAway = "PounderBullet_Away";
	public string potentPounderReloads = "Potent_Pounder_Reloads";
	public string pounderReload = "Pounder_Reload";
	
	/// <summary>
	/// By default each multi name equals its mode 0 counterpart, so modes 0 and 1 sound the same
	/// unless these serialized fields are changed in the inspector.
	/// </summary>
	public string multiPotentPounderCharges = "Potent_Pounder_Charges";
	public string multiPounderCharges = "Pounder_Particle_Charge";
	public string multiPotentPounderShot = "Potent_Pounder_Shot";
	public string multiPounderShot = "Pounder_Shot";
	public string multiPotentPounderBulletAway = "Potent_Pounder_Away";
	public string multiPounderBulletAway = "PounderBullet_Away";
	public string multiPotentPounderReloads = "Potent_Pounder_Reloads";
	public string multiPounderReload = "Pounder_Reload";
		
	
	void OnEnable()
	{
		Booster.Instance.OnWeaponPotencyBoostStart += OnWeaponPotencyBoostStart;
		Booster.Instance.OnWeaponPotencyBoostEnd += OnWeaponPotencyBoostEnd;
		WeaponEventManager.OnPounderCharge += OnPounderCharge;
		WeaponEventManager.OnPounderFireShot += OnPounderFireShot;
		WeaponEventManager.OnPounderBulletAway += OnPounderBulletAway;
		WeaponEventManager.OnPounderReload += OnPounderReload;
		
		// Runs after subscribing and forces potent to false, so a boost already running when the
		// component is enabled is not heard until the next start event.
		InitializeGun();
	}
	
	void OnDisable()
	{
		Booster.Instance.OnWeaponPotencyBoostStart -= OnWeaponPotencyBoostStart;
		Booster.Instance.OnWeaponPotencyBoostEnd -= OnWeaponPotencyBoostEnd;
		WeaponEventManager.OnPounderCharge -= OnPounderCharge;
		WeaponEventManager.OnPounderFireShot -= OnPounderFireShot;
		WeaponEventManager.OnPounderBulletAway -= OnPounderBulletAway;
		WeaponEventManager.OnPounderReload -= OnPounderReload;
		
		DeInitializeGun();
	}
	
	
	void InitializeGun()
	{
		potent = false;
	}
	
	void DeInitializeGun()
	{
		potent = false;
	}
	
	/// <summary>
	/// Mode and potent together pick one of four names; for example, mode 1 with potent true plays
	/// multiPotentPounderCharges at this transform's position.
	/// </summary>
	void OnPounderCharge(int mode)
	{
		switch (mode) {
		case 0:
			if(potent)
			{
				// The sound system is checked on every call rather than cached, so a missing
				// manager only drops this one sound.
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(potentPounderCharges, this.transform.position);
				}
			}
			else
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(pounderCharges, this.transform.position);
				}
			}
			break;
		case 1:
			
			if(potent)
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(multiPotentPounderCharges, this.transform.position);
				}
			}
			else
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(multiPounderCharges, this.transform.position);
				}
			}
		
			break;
		}
	}
	void OnPounderFireShot(int mode)
	{
		switch (mode) {
		case 0:
			if(potent)
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(potentPounderShot, this.transform.position);
				}
			}
			else
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(pounderShot, this.transform.position);
				}
			}
			break;
		case 1:
			
			if(potent)
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(multiPotentPounderShot, this.transform.position);
				}
			}
			else
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(multiPounderShot, this.transform.position);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Unlike the other three handlers, this one calls PlaySound with a fixed 1f argument and no
	/// position, so the bullet-away sound is not placed at this object.
	/// </summary>
	void OnPounderBulletAway(int mode)
	{
		switch (mode) {
		case 0:
			if(potent)
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlaySound(potentPounderBulletAway, 1f);
				}
			}
			else
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlaySound(pounderBulletAway, 1f);
				}
			}
			break;
		case 1:
			
			if(potent)
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlaySound(multiPotentPounderBulletAway, 1f);
				}
			}
			else
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlaySound(multiPounderBulletAway, 1f);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Uses the same selection as OnPounderCharge: potent and mode decide which of four reload
	/// names is played at this transform's position.
	/// </summary>
	void OnPounderReload(int mode)
	{
		switch (mode) {
		case 0:
			if(potent)
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(potentPounderReloads, this.transform.position);
				}
			}
			else{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(pounderReload, this.transform.position);
				}				
			}
			break;
		case 1:
			
			if(potent)
			{
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlayPositionalSound(multiPotentPounderReloads, this.transform.position);
				}
			}
			else {
				if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null){
					SoundSystem.Instance.SoundManager.PlayPositionalSound(multiPounderReload, this.transform.position);
				}
			}
			break;
		}
	}			
	
	/// <summary>
	/// Enhancement and duration are ignored here, and OnWeaponPotencyBoostEnd likewise ignores its
	/// argument; only the on or off state changes the chosen clips.
	/// </summary>
	void OnWeaponPotencyBoostStart(float enhancement, float duration)
	{
		potent = true;
	}
	
	void OnWeaponPotencyBoostEnd(float enhancement)
	{
		potent = false;
	}
}
