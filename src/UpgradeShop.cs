/*
 * Holds the upgrade price tables that GameData deserializes from JSON, one list per upgradable
 * stat. Each list is indexed by the level the player currently has. AdvanceUpgrade reads the
 * player's Upgrade from PlayerProgressionKeeper, takes the item at that index and tries to pay its
 * cost. On success it copies the item's level and enhancement into the player's record. It reports
 * through UpgradeManager whether or not payment went through.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

public class UpgradeShop
{
	private List<UpgradeShopItem> gatlingDamageUpgrades;
	private List<UpgradeShopItem> pounderDamageUpgrades;
	private List<UpgradeShopItem> maxHullUpgrades;
	private List<UpgradeShopItem> maxShieldUpgrades;
	private List<UpgradeShopItem> shieldRegUpgrades;
	private List<UpgradeShopItem> magnetUpgrades;
	private List<UpgradeShopItem> weaponPotencyUpgrades;
	private List<UpgradeShopItem> scoreMultiplierUpgrades;
	private List<UpgradeShopItem> hullRepairUpgrades;

	public UpgradeShop()
	{
		// left empty intentionally
	}

	[JsonName("gatlingDamageUpgrades")]
	public List<UpgradeShopItem> GatlingDamageUpgrades { get { return gatlingDamageUpgrades; } set { gatlingDamageUpgrades = value; } }

	[JsonName("pounderDamageUpgrades")]
	public List<UpgradeShopItem> PounderDamageUpgrades { get { return pounderDamageUpgrades; } set { pounderDamageUpgrades = value; } }

	[JsonName("maxHullUpgrades")]
	public List<UpgradeShopItem> MaxHullUpgrades { get { return maxHullUpgrades; } set { maxHullUpgrades = value; } }

	[JsonName("maxShieldUpgrades")]
	public List<UpgradeShopItem> MaxShieldUpgrades { get { return maxShieldUpgrades; } set { maxShieldUpgrades = value; } }

	[JsonName("shieldRegUpgrades")]
	public List<UpgradeShopItem> ShieldRegUpgrades { get { return shieldRegUpgrades; } set { shieldRegUpgrades = value; } }

	[JsonName("magnetUpgrades")]
	public List<UpgradeShopItem> MagnetUpgrades { get { return magnetUpgrades; } set { magnetUpgrades = value; } }

	[JsonName("weaponPotencyUpgrades")]
	public List<UpgradeShopItem> WeaponPotencyUpgrades { get { return weaponPotencyUpgrades; } set { weaponPotencyUpgrades = value; } }

	[JsonName("scoreMultiplierUpgrades")]
	public List<UpgradeShopItem> ScoreMultiplierUpgrades { get { return scoreMultiplierUpgrades; } set { scoreMultiplierUpgrades = value; } }

	[JsonName("hullRepairUpgrades")]
	public List<UpgradeShopItem> HullRepairUpgrades { get { return hullRepairUpgrades; } set { hullRepairUpgrades = value; } }

	/// <summary>
	/// The Light_Gunship types map to the unprefixed lists. The Heavy_Gunship types, attack rate,
	/// RoF, chance types and Headstart have no case and throw ArgumentException. A list absent from
	/// the JSON is returned as null.
	/// </summary>
	public List<UpgradeShopItem> GetUpgradeItemList(Upgrade.UpgradeType type)
	{
		switch (type)
		{
		case Upgrade.UpgradeType.Gatling_Damage:
			return gatlingDamageUpgrades;

		case Upgrade.UpgradeType.Hull_Repair:
			return hullRepairUpgrades;

		case Upgrade.UpgradeType.Light_Gunship_Max_Hull:
			return maxHullUpgrades;

		case Upgrade.UpgradeType.Light_Gunship_Max_Shield:
			return maxShieldUpgrades;

		case Upgrade.UpgradeType.Light_Gunship_Shield_Reg:
			return shieldRegUpgrades;

		case Upgrade.UpgradeType.Magnet:
			return magnetUpgrades;

		case Upgrade.UpgradeType.Pounder_Damage:
			return pounderDamageUpgrades;

		case Upgrade.UpgradeType.Score_Multiplier:
			return scoreMultiplierUpgrades;

		case Upgrade.UpgradeType.Weapon_Potency:
			return weaponPotencyUpgrades;
		}

		throw new ArgumentException();
	}

	public void AdvanceUpgrade(Upgrade.UpgradeType type)
	{
		Upgrade userUpgrade = PlayerProgressionKeeper.Instance.Progression.GetUpgrade(type);
		// At maxLevel nothing is bought and no completion event is raised.
		if (userUpgrade.Level < Upgrade.maxLevel)
		{
			UpgradeShopItem upgradeItem = GetUpgradeItemList(type)[userUpgrade.Level];

			bool success = PlayerProgressionKeeper.Instance.PurchaseWithResource(upgradeItem.Cost, false);
			if (success)
			{
				// The player's new Level is the item's own Level, so the next call reads the item
				// at that index. For example, level 0 buys item [0]; if that item carries Level 1,
				// the following purchase reads item [1].
				userUpgrade.Level = upgradeItem.Level;
				userUpgrade.Enhancement = upgradeItem.Enhancement;
			}

			UpgradeManager.TriggerUpgradeCompleted(type, success);
		}
	}
}
