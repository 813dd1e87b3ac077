/*
 * Holds a pounder weapon's tuning values as a serializable object. Each field carries a JsonFx
 * name, so JSON data maps onto it key by key.
 */
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

[System.Serializable]
public class PounderStats
{
	/// <summary>
	/// JSON keys must match these JsonName strings exactly to fill the fields.
	/// </summary>
	[JsonName("range")]
	public float range;
		
	[JsonName("bulletDamage")]
	public float bulletDamage;
	
	[JsonName("bulletCountAtOneSalvo")]
	public int bulletCountAtOneSalvo;
	
	[JsonName("chargeDurationBeforeShot")]
	public float chargeDurationBeforeShot;
	
	[JsonName("delayBetweenBullets")]
	public float delayBetweenBullets;
	
	[JsonName("reloadDuration")]
	public float reloadDuration;
	
	[JsonName("maxHorizontalReachAngle")]
	public float maxHorizontalReachAngle;
	
	[JsonName("maxVerticalReachAngle")]
	public float maxVerticalReachAngle;
	
	[JsonName("targettingDelay")]
	public float targettingDelay;
	
	
	/// <summary>
	/// Leaves every field at its default of zero until it is assigned or deserialized.
	/// </summary>
	public PounderStats()
	{
	}
	
	/// <summary>
	/// Copies each argument into the field of the same name, with no checks.
	/// </summary>
	public PounderStats(float range, float bulletDamage, int bulletCountAtOneSalvo, float chargeDurationBeforeShot, float delayBetweenBullets, float reloadDuration, float maxHorizontalReachAngle, float maxVerticalReachAngle, float targettingDelay)
	{
		this.range = range;
		this.bulletDamage = bulletDamage;
		this.bulletCountAtOneSalvo = bulletCountAtOneSalvo;
		this.chargeDurationBeforeShot = chargeDurationBeforeShot;
		this.delayBetweenBullets = delayBetweenBullets;
		this.reloadDuration = reloadDuration;
		this.maxHorizontalReachAngle = maxHorizontalReachAngle;
		this.maxVerticalReachAngle = maxVerticalReachAngle;
		this.targettingDelay = targettingDelay;
	}
}
