/*
 * Serializable records: a named array of weapons, each paired with a difficulty tier.
 */
using UnityEngine;

[System.Serializable]
public class BossWeaponSet
{
	public string name;
	public BossWeapon[] weapons;
}

[System.Serializable]
public class BossWeapon
{
	public EnemyWeaponBase enemyWeapon;
	public Warfare.Tier difficultyTier;
}
