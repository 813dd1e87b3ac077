/*
 * Holds upgrade prices as serializable data: one level list per purchasable item type, where each
 * level is a price in three resource costs. Private arrays are marked for serialization and
 * exposed through properties, and the outer array is sized from the item type enum.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UpgradeCostData
{

	public enum PurchasableItemType
	{
		GATLING_DAMAGE,
		POUNDER_DAMAGE,
		HULL_SIZE,
		SHIELD_SIZE,
		MAGNET_DURATION,
		WEAPON_POTENCY_DURATION,
		SCORE_MULTIPLIER_DURATION,
		HULL_REPAIR_AMOUNT,
		HEADSTART_COST
	}

	[System.Serializable]
	public class PurchasableItemLevels{
		public PurchasableItemType type;

		/// <summary>
		/// Serialized even though it is private; each element is the price of one level.
		/// </summary>
		[SerializeField]
		private PurchasableItem[] costOfLevel;
		
		public PurchasableItemLevels ()
		{
			
		}
		public PurchasableItem[] CostOfLevel {
			get {
				return costOfLevel;
			}
			set {
				costOfLevel = value;
			}
		}
		
	}

	[System.Serializable]
	public class PurchasableItem{
		
		[SerializeField]
		private int r1Cost,r2Cost,r3Cost;//resources denote a 'cost', not an actual resource
		/// <summary>
		/// Stores the three costs as given; they can be read later but not changed.
		/// </summary>
		public PurchasableItem(int costOfR1, int costOfR2, int costOfR3){
			r1Cost = costOfR1;
			r2Cost = costOfR2;
			r3Cost = costOfR3;
		}

		public int R1Cost {
			get {
				return r1Cost;
			}
		}

		public int R2Cost {
			get {
				return r2Cost;
			}
		}

		public int R3Cost {
			get {
				return r3Cost;
			}
		}

		public override string ToString (){
			return string.Format("[PurchasableItem: R1Cost={0}, R2Cost={1}, R3Cost={2}]",R1Cost,R2Cost,R3Cost);
		}
	}

	[SerializeField]
	private PurchasableItemLevels[] costOfUpgrade;

	public PurchasableItemLevels[] CostOfUpgrade {
		get {
			return costOfUpgrade;
		}
		set {
			costOfUpgrade = value;
		}
	}
	
	public UpgradeCostData ()
	{
		// Nine slots, one per item type name, each null until set.
		costOfUpgrade = new PurchasableItemLevels[System.Enum.GetNames(typeof(PurchasableItemType)).Length];
	}
}
