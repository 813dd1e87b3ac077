/*
 * A single upgrade: the stat it affects, how its bonus combines, its level and its enhancement,
 * mapped by JsonFx to matching keys. UpgradeShopItem adds a cost, and UpgradeShop stops advancing
 * once Level reaches maxLevel.
 */
using System;
using System.Text;
using Pathfinding.Serialization.JsonFx;

public class Upgrade
{
	/// <summary>
	/// UpgradeShop reads the shop list at index Level while Level is below 7, so every list it uses
	/// needs items at indexes 0 through 6.
	/// </summary>
	public const int maxLevel = 7;

	public enum UpgradeType
	{
		Light_Gunship_Max_Hull,
		Light_Gunship_Max_Shield,
		Light_Gunship_Shield_Reg,
		Light_Gunship_Attack_Rate,

		Heavy_Gunship_Max_Hull,
		Heavy_Gunship_Max_Shield,
		Heavy_Gunship_Shield_Reg,
		Heavy_Gunship_Attack_Rate,
		
		Gatling_Damage,
		Gatling_RoF,
		Gatling_Blitz_Chance,

		Pounder_Damage,
		Pounder_RoF,
		Pounder_Critical_Chance,

		Magnet,
		Weapon_Potency,
		Score_Multiplier,
		Hull_Repair,

		Headstart,
	}

	public enum BonusType
	{
		Additive,
		Subtractive,
		Multiplicative
	}

	public Upgrade()
	{
		// left empty intentionally
	}

	public Upgrade(UpgradeType type, BonusType bonus, int level, float enhancement)
	{
		this.type = type;
		this.bonus = bonus;
		this.level = level;
		this.enhancement = enhancement;
	}

	[JsonName("type")]
	public UpgradeType Type { get { return type; } set { type = value; } }

	[JsonName("bonus")]
	public BonusType Bonus { get { return bonus; } set { bonus = value; } }

	[JsonName("level")]
	public int Level { get { return level; } set { level = value; } }

	[JsonName("enhancement")]
	public float Enhancement { get { return enhancement; } set { enhancement = value; } }

	/// <summary>
	/// Joins type, bonus, level and enhancement with no separators; for example Magnet, Additive,
	/// level 3 and enhancement 5 give "MagnetAdditive35".
	/// </summary>
	public string HashData()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(type.ToString()).Append(bonus.ToString()).Append(level).Append(enhancement);
		return sb.ToString();
	}

	private UpgradeType type;
	private BonusType bonus;
	private int level;
	private float enhancement;
}
