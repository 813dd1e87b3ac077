/*
 * Holds one enemy's combat figures: weapon type count, two damage-per-second values, hit points,
 * and shield size with its regeneration rate and delay.
 */
using UnityEngine;

public class EnemyStats {//Not an actual mono.

	public int weaponTypeCount;
	public float damagePerSecond1;
	public float damagePerSecond2;
	public float hitPoint;
	public float maxShield;
	public bool regeneratesShield;
	public float shieldRegenRate;
	public float shieldRegenDelay;

	/// <summary>
	/// Copies each argument into the field of the same name, with no checks or derived values.
	/// </summary>
	public EnemyStats (int weaponTypeCount,
	                   float damagePerSecond1,
	                   float damagePerSecond2,
	                   float hitPoint, float maxShield,
	                   bool regeneratesShield,
	                   float shieldRegenRate,
	                   float shieldRegenDelay)
	{
		this.weaponTypeCount = weaponTypeCount;
		this.damagePerSecond1 = damagePerSecond1;
		this.damagePerSecond2 = damagePerSecond2;
		this.hitPoint = hitPoint;
		this.maxShield = maxShield;
		this.regeneratesShield = regeneratesShield;
		this.shieldRegenRate = shieldRegenRate;
		this.shieldRegenDelay = shieldRegenDelay;
	}
}
