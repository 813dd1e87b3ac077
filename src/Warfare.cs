/*
 * Shared definitions for the combat code. It holds two constants, singleton equality comparers for
 * entities and weapon types, and the enums that the enemy, spawner, health and weapon classes
 * switch on.
 */
using System.Collections.Generic;

public class Warfare 
{
    public const float unitTime = 0.1f;
    public const float minContDamage = 0.01f; /* minimum damage dealt for a continuous damage weapon system */

    /// <summary>
    /// One comparer instance is created once and handed to every caller through the property.
    /// </summary>
    private static WarfareEntityEqualityComparer equalityComparer = new WarfareEntityEqualityComparer ();
    public static WarfareEntityEqualityComparer EqualityComparer { get { return equalityComparer; } }

    private static WeaponTypeEqualityComparer weaponEqualityComparer = new WeaponTypeEqualityComparer ();
    public static WeaponTypeEqualityComparer WeaponEqualityComparer { get { return weaponEqualityComparer; } }

	public enum BossType
	{
		BlackSpear,
		Punchbag,
		Bulwark,
		WorldOfPain,
		GiantHornet,
		Corruptor
	}
    
    /// <summary>
    /// Continuous_Damage is the case in which Enemy.Die passes a per-weapon attacker dictionary.
    /// </summary>
    public enum CauseOfDeath
    {
        Crash,
        Impact_Damage,
        Continuous_Damage
    }

    /// <summary>
    /// EnemySpawner creates only Wingbot and Fatbird.
    /// </summary>
    public enum EnemyType
    {
        None,
        Wingbot,
        Fatbird,
        Robotruck
    }

    public enum EntityType
    {
        Player,
        Enemy,
        Boss,
        WeaponSystem
    }
    
    /// <summary>
    /// HealthStateController relies on Healthy being the default value.
    /// </summary>
    public enum HealthState
    {
        Healthy,
        Wounded,
        NearDeath
    }

    public enum RewardType
    {
        R1,
        R2,
        R3
    }

    /// <summary>
    /// Enemy.Die sets Dying.
    /// </summary>
    public enum State
    {
        Alive,
        Dying,
        Dead
    }

    /// <summary>
    /// Selects which Vitals set Initialize reads.
    /// </summary>
    public enum Tier
    {
        Tier1,
        Tier2,
        Tier3
    }

    public enum WeaponLayout
    {
        Gatling,
        Pounder,
        Laser,
        Gatling2,
        Laser2,
        Gatling_Laser,
        Gatling_Laser2
    }

    public enum WeaponType
    {
        Gatling_Normal,
        Pounder_Standard,
        Pounder_EMP,
        Javelin_Missile,
        Ion_Cannon,
        Laser
    }
}
