/*
 * Drives a boss's weapons by named weapon set. Initialize gathers every distinct weapon across the
 * configured sets, parks each one deactivated and builds a name-to-set lookup. Use then stops
 * whatever is firing and starts the weapons of one set, after rewriting each weapon's stats from
 * the tier stats blocks, scaled by level and the boss's attack modifier. A leading '!' in the set
 * name sends it to a one-shot forced pounder salvo instead. The online flag gates these calls
 * between Initialize and DeInitialize, while Serialize and DeSerialize move the three tier stats
 * blocks to and from a text file as one JSON document per line.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

[System.Serializable]
public class BossWeaponController : MonoBehaviour
{
	/// <summary>
	/// Stats sources for weapons whose BossWeapon.difficultyTier is Tier1, Tier2 or Tier3
	/// respectively; SetWeaponParameters reads from them on every Use and forced salvo, and
	/// DeSerialize can replace any of them.
	/// </summary>
	public WeaponStats weaponBaseStatsTier1;
	public WeaponStats weaponBaseStatsTier2;
	public WeaponStats weaponBaseStatsTier3;

	/// <summary>
	/// Each set's name is the key that Use and ForceFirePounder look up. Names must be unique,
	/// because Initialize adds them with Dictionary.Add, which throws on a duplicate key.
	/// </summary>
	public BossWeaponSet[] weaponSets;

	/// <summary>
	/// Weapons started by the most recent Use. StopFiring deactivates and empties this list, and
	/// Pause reaches only these weapons.
	/// </summary>
	List<EnemyWeaponBase> activeWeaponList;
	/// <summary>
	/// Every distinct weapon across all sets, each listed once even when several sets share it;
	/// DeInitialize kills and destroys exactly these.
	/// </summary>
	List<EnemyWeaponBase> allWeapons;

	public bool verboseMode = false;
	
	// ----------------------------------
	Dictionary<string, BossWeaponSet> nameBossWeaponSetLookUp = null;
	/// <summary>
	/// Multiplies every damage value written by SetWeaponParameters. It starts at 1 and keeps its
	/// previous value when Initialize receives a null boss.
	/// </summary>
	private float attackModifier = 1.0f;

	/// <summary>
	/// Returns the names in weaponSets order, or null rather than an empty array when weaponSets is
	/// unassigned.
	/// </summary>
	public string[] WeaponSetNames
	{
		get
		{
			string[] names = null;
			if(weaponSets != null)
			{
				names = new string[weaponSets.Length];
				for(int i = 0; i < weaponSets.Length; i++)
				{
					names[i] = weaponSets[i].name;
				}
			}
			return names;
		}
	}
	
	/// <summary>
	/// Level passed to the damage multipliers on every Use and every forced salvo.
	/// </summary>
	private int currentLevel;

	/// <summary>
	/// Set by Initialize and cleared by DeInitialize. Use, MakePounderSalvo, ForceFirePounder and
	/// StopFiring do nothing while it is false; Pause only checks the list.
	/// </summary>
	bool online = false;

	/// <summary>
	/// Must run before Use, because it builds the lookup and the weapon lists that the other
	/// methods read. The Contains check keeps a weapon shared by two sets from being registered,
	/// parented and deactivated twice.
	/// </summary>
	public void Initialize(int level, Boss boss)
	{
		currentLevel = level;
		if(boss != null)
		{
			attackModifier = boss.AttackModifier;
		}

		nameBossWeaponSetLookUp = new Dictionary<string, BossWeaponSet>();
		allWeapons = new List<EnemyWeaponBase>();
		activeWeaponList = new List<EnemyWeaponBase>();
		for (int i = 0; i < weaponSets.Length; i++)
		{
			BossWeaponSet set = weaponSets[i];
			for (int j = 0; j < set.weapons.Length; j++)
			{
				BossWeapon weapon = set.weapons[j];
				if (!allWeapons.Contains(weapon.enemyWeapon))
				{
					weapon.enemyWeapon.parentWarfareEntity = boss;
					allWeapons.Add(weapon.enemyWeapon);
					// Enabling the GameObject and then calling DeActivate leaves the weapon
					// enabled in the scene but deactivated until Use calls Initialize on it.
					weapon.enemyWeapon.gameObject.SetActive(true);
					weapon.enemyWeapon.DeActivate();
				}
			}
			// A duplicate set name makes Add throw, which aborts Initialize before online is set,
			// so the controller stays offline.
			nameBossWeaponSetLookUp.Add(set.name, set);
		}

		online = true;
	}

	/// <summary>
	/// Forwards the pause flag only to weapons started by Use, skipping null entries. Pounders
	/// fired by ForceFirePounder are never added to activeWeaponList, so they are not reached here.
	/// </summary>
	public void Pause(bool b)
	{
		if (activeWeaponList != null)
		{
			for(int i = 0; i < activeWeaponList.Count; i++)
			{
				EnemyWeaponBase wb = activeWeaponList[i];
				if (wb != null)
				{
					wb.Pause(b);
				}

			}
		}
	}

	/// <summary>
	/// Kills and destroys every weapon GameObject, then nulls the lists and the lookup. After this
	/// only a fresh Initialize makes the controller usable again.
	/// </summary>
	public void DeInitialize()
	{
		for (int i = 0; i < allWeapons.Count; i++)
		{
			EnemyWeaponBase ewb = allWeapons[i];
			ewb.Die();
			Destroy(ewb.gameObject);
		}

		activeWeaponList = null;
		allWeapons = null;

		nameBossWeaponSetLookUp = null;
		online = false;
	}

	/// <summary>
	/// Deactivates the weapons from the last Use and empties the list, so the next Use starts with
	/// nothing active. It does nothing while offline.
	/// </summary>
	public void StopFiring()
	{
		if (activeWeaponList != null && online)
		{
			for(int i = 0; i < activeWeaponList.Count; i++)
			{
				EnemyWeaponBase wb = activeWeaponList[i];
				if (wb != null)
				{
					wb.DeActivate();
				}

			}
			activeWeaponList.Clear();
		}
	}
	
	public void MakePounderSalvo(string weaponSetName)
	{
		if(online)
		{
			if (verboseMode) DebugWrapper.Log("[BossWeaponController] Making pounder salvo with " + weaponSetName);
			ForceFirePounder(weaponSetName);
		}
	}

	/// <summary>
	/// Switching sets always stops the current weapons first. Example: "!Barrage" fires a forced
	/// salvo from set "Barrage" and is then turned into "#none", so no set is started afterwards.
	/// Passing "#none" directly just leaves everything stopped.
	/// </summary>
	public void Use(string weaponSetName)
	{
		if(online)
		{
			StopFiring();
			if(weaponSetName.StartsWith("!"))
			{
				// Replace removes every '!', not only the leading one, so "!A!B" looks up set
				// "AB".
				string name = weaponSetName.Replace("!", string.Empty);
				MakePounderSalvo(name);
				weaponSetName = "#none";
			}
			if (weaponSetName != "#none")
			{
				BossWeaponSet set = null;
				// An unknown name leaves no weapon active, because StopFiring has already run; the
				// warning is logged only in verbose mode.
				if (nameBossWeaponSetLookUp.TryGetValue(weaponSetName, out set))
				{
					if (verboseMode) DebugWrapper.Log("[BossWeaponController] Using " + set.name);
					for (int i = 0; i < set.weapons.Length; i++)
					{
						BossWeapon weapon = set.weapons[i];
						// Stats are written before the weapon's Initialize call and are rewritten
						// on every Use. New tier stats or a new level therefore reach the weapon
						// at the next switch.
						SetWeaponParameters(weapon.enemyWeapon, weapon.difficultyTier, currentLevel);
						weapon.enemyWeapon.Initialize();
						activeWeaponList.Add (weapon.enemyWeapon);
					}
				}
				else if (verboseMode)
				{
					DebugWrapper.LogWarning("[BossWeaponController] Weapon Set Not found!");
				}
			}
			else if (verboseMode)
			{
				DebugWrapper.Log("[BossWeaponController] Weapons disabled");
			}
		}
	}
	
	/// <summary>
	/// Fires every EnemyPounder in the named set once, outside activeWeaponList. Other weapon types
	/// in the set get their stats written but are not fired. For each pounder, the order is: enable
	/// the GameObject, set isForcingFire, Initialize, ReturnToIdlePosition, ForceFire, then
	/// DeActivate. An unknown name or the offline state does nothing.
	/// </summary>
	public void ForceFirePounder(string dumbFirePounderSet)
	{
		BossWeaponSet set = null;
		if (online && nameBossWeaponSetLookUp.TryGetValue (dumbFirePounderSet, out set))
		{
			for (int i = 0; i < set.weapons.Length; i++)
			{
				BossWeapon weapon = set.weapons[i];

				SetWeaponParameters(weapon.enemyWeapon, weapon.difficultyTier, currentLevel);
				
				EnemyPounder ep = weapon.enemyWeapon as EnemyPounder;
				if(ep!=null)
				{
					ep.gameObject.SetActive(true);
					ep.isForcingFire = true;
					ep.Initialize();
					ep.ReturnToIdlePosition();
					ep.ForceFire();
					ep.DeActivate();
				}
			}
		}
	}
	
	/// <summary>
	/// Copies the stats block for the weapon's tier onto whichever of gatling, laser or pounder the
	/// weapon is. A weapon of any other type, or a tier outside Tier1 to Tier3, is left unchanged.
	/// Damage is the only scaled value: base damage × the level multiplier for that tier number ×
	/// attackModifier. For example, damagePerShot 10 with a multiplier of 2 and attackModifier 1.5
	/// gives gatlingDamage 30. Every other field is copied as it stands.
	/// </summary>
	private void SetWeaponParameters(EnemyWeaponBase ewb, Warfare.Tier wTier, int level)
	{
		EnemyGatling gatling = ewb as EnemyGatling;
		EnemyLaser laser = ewb as EnemyLaser;
		EnemyPounder pounder = ewb as EnemyPounder;
		
		switch(wTier)
		{
		case Warfare.Tier.Tier1:
			if (gatling != null)
			{
				gatling.raycastUpdateRate = weaponBaseStatsTier1.gatlingBaseStats.gatlingFireRate;
				gatling.gatlingDamageRate = weaponBaseStatsTier1.gatlingBaseStats.gatlingFireRate;
				gatling.range = weaponBaseStatsTier1.gatlingBaseStats.range;
				gatling.burstSize = weaponBaseStatsTier1.gatlingBaseStats.burstSize;
				gatling.clipSize = weaponBaseStatsTier1.gatlingBaseStats.clipSize;
				gatling.gatlingDamage = weaponBaseStatsTier1.gatlingBaseStats.damagePerShot * WeaponFormulas.GatlingDamageLevelMultiplier (level, 1) * attackModifier;
				gatling.gatlingReloadTime = weaponBaseStatsTier1.gatlingBaseStats.reloadTime;
				gatling.timeBetweenBursts = weaponBaseStatsTier1.gatlingBaseStats.timeBetweenBursts;
				gatling.maxVerticalAccuracyLossOnBurst = weaponBaseStatsTier1.gatlingBaseStats.maxVerticalAccuracyLossOnBurst;
				gatling.maxHorizontalAccuracyLossOnBurst = weaponBaseStatsTier1.gatlingBaseStats.maxHorizontalAccuracyLossOnBurst;
				gatling.accuracyLossWithEachShot = weaponBaseStatsTier1.gatlingBaseStats.accuracyLossWithEachShot;
				gatling.horizontalSpreadAngle = weaponBaseStatsTier1.gatlingBaseStats.maxHorizontalReachAngle;
				gatling.verticalSpreadAngle = weaponBaseStatsTier1.gatlingBaseStats.maxVerticalReachAngle;
				gatling.targettingDelay = weaponBaseStatsTier1.gatlingBaseStats.targettingDelay;
			}
			if (laser != null)
			{
				laser.laserDamageRate = weaponBaseStatsTier1.laserBaseStats.laserDamageRate;
				laser.raycastUpdateRate = weaponBaseStatsTier1.laserBaseStats.laserDamageRate;
				laser.range = weaponBaseStatsTier1.laserBaseStats.range;
				laser.laserDamage = weaponBaseStatsTier1.laserBaseStats.laserDamagePerTick * WeaponFormulas.LaserDamageLevelMultiplier (level, 1) * attackModifier;
				laser.laserBatteriesLastFor = weaponBaseStatsTier1.laserBaseStats.laserBatteriesLastFor;
				laser.laserBatteriesRechargesIn = weaponBaseStatsTier1.laserBaseStats.laserBatteriesRechargesIn;
				laser.horizontalSpreadAngle = weaponBaseStatsTier1.laserBaseStats.maxHorizontalReachAngle;
				laser.verticalSpreadAngle = weaponBaseStatsTier1.laserBaseStats.maxVerticalReachAngle;
				laser.targettingDelay = weaponBaseStatsTier1.laserBaseStats.targettingDelay;
			}
			if (pounder != null)
			{
				pounder.range = weaponBaseStatsTier1.pounderBaseStats.range;
				pounder.bulletDamage = weaponBaseStatsTier1.pounderBaseStats.bulletDamage * WeaponFormulas.PounderDamageLevelMultiplier (level, 1) * attackModifier;
				pounder.bulletCountAtOneSalvo = weaponBaseStatsTier1.pounderBaseStats.bulletCountAtOneSalvo;
				pounder.chargeTime = weaponBaseStatsTier1.pounderBaseStats.chargeDurationBeforeShot;
				pounder.waitTimeInterBulletLaunch = weaponBaseStatsTier1.pounderBaseStats.delayBetweenBullets;
				pounder.reloadDuration = weaponBaseStatsTier1.pounderBaseStats.reloadDuration;
				pounder.horizontalSpreadAngle = weaponBaseStatsTier1.pounderBaseStats.maxHorizontalReachAngle;
				pounder.verticalSpreadAngle = weaponBaseStatsTier1.pounderBaseStats.maxVerticalReachAngle;
				pounder.targettingDelay = weaponBaseStatsTier1.pounderBaseStats.targettingDelay;
			}
			break;
		// Same mapping as Tier1, but reading weaponBaseStatsTier2 and passing tier number 2 to the
		// damage multipliers.
		case Warfare.Tier.Tier2:
			if (gatling != null)
			{
				gatling.raycastUpdateRate = weaponBaseStatsTier2.gatlingBaseStats.gatlingFireRate;
				gatling.gatlingDamageRate = weaponBaseStatsTier2.gatlingBaseStats.gatlingFireRate;
				gatling.range = weaponBaseStatsTier2.gatlingBaseStats.range;
				gatling.burstSize = weaponBaseStatsTier2.gatlingBaseStats.burstSize;
				gatling.clipSize = weaponBaseStatsTier2.gatlingBaseStats.clipSize;
				gatling.gatlingDamage = weaponBaseStatsTier2.gatlingBaseStats.damagePerShot * WeaponFormulas.GatlingDamageLevelMultiplier (level, 2) * attackModifier;
				gatling.gatlingReloadTime = weaponBaseStatsTier2.gatlingBaseStats.reloadTime;
				gatling.timeBetweenBursts = weaponBaseStatsTier2.gatlingBaseStats.timeBetweenBursts;
				gatling.maxVerticalAccuracyLossOnBurst = weaponBaseStatsTier2.gatlingBaseStats.maxVerticalAccuracyLossOnBurst;
				gatling.maxHorizontalAccuracyLossOnBurst = weaponBaseStatsTier2.gatlingBaseStats.maxHorizontalAccuracyLossOnBurst;
				gatling.accuracyLossWithEachShot = weaponBaseStatsTier2.gatlingBaseStats.accuracyLossWithEachShot;
				gatling.horizontalSpreadAngle = weaponBaseStatsTier2.gatlingBaseStats.maxHorizontalReachAngle;
				gatling.verticalSpreadAngle = weaponBaseStatsTier2.gatlingBaseStats.maxVerticalReachAngle;
				gatling.targettingDelay = weaponBaseStatsTier2.gatlingBaseStats.targettingDelay;
			}
			if (laser != null)
			{
				laser.laserDamageRate = weaponBaseStatsTier2.laserBaseStats.laserDamageRate;
				laser.range = weaponBaseStatsTier2.laserBaseStats.range;
				laser.raycastUpdateRate = weaponBaseStatsTier2.laserBaseStats.laserDamageRate;
				laser.laserDamage = weaponBaseStatsTier2.laserBaseStats.laserDamagePerTick * WeaponFormulas.LaserDamageLevelMultiplier (level, 2) * attackModifier;
				laser.laserBatteriesLastFor = weaponBaseStatsTier2.laserBaseStats.laserBatteriesLastFor;
				laser.laserBatteriesRechargesIn = weaponBaseStatsTier2.laserBaseStats.laserBatteriesRechargesIn;
				laser.horizontalSpreadAngle = weaponBaseStatsTier2.laserBaseStats.maxHorizontalReachAngle;
				laser.verticalSpreadAngle = weaponBaseStatsTier2.laserBaseStats.maxVerticalReachAngle;
				laser.targettingDelay = weaponBaseStatsTier2.laserBaseStats.targettingDelay;
			}
			if (pounder != null)
			{
				pounder.range = weaponBaseStatsTier2.pounderBaseStats.range;
				pounder.bulletDamage = weaponBaseStatsTier2.pounderBaseStats.bulletDamage * WeaponFormulas.PounderDamageLevelMultiplier (level, 2) * attackModifier;
				pounder.bulletCountAtOneSalvo = weaponBaseStatsTier2.pounderBaseStats.bulletCountAtOneSalvo;
				pounder.chargeTime = weaponBaseStatsTier2.pounderBaseStats.chargeDurationBeforeShot;
				pounder.waitTimeInterBulletLaunch = weaponBaseStatsTier2.pounderBaseStats.delayBetweenBullets;
				pounder.reloadDuration = weaponBaseStatsTier2.pounderBaseStats.reloadDuration;
				pounder.horizontalSpreadAngle = weaponBaseStatsTier2.pounderBaseStats.maxHorizontalReachAngle;
				pounder.verticalSpreadAngle = weaponBaseStatsTier2.pounderBaseStats.maxVerticalReachAngle;
				pounder.targettingDelay = weaponBaseStatsTier2.pounderBaseStats.targettingDelay;
			}
			break;
		// Same mapping again, reading weaponBaseStatsTier3 and passing tier number 3 to the damage
		// multipliers.
		case Warfare.Tier.Tier3:
			if (gatling != null)
			{
				gatling.raycastUpdateRate = weaponBaseStatsTier3.gatlingBaseStats.gatlingFireRate;
				gatling.gatlingDamageRate = weaponBaseStatsTier3.gatlingBaseStats.gatlingFireRate;
				gatling.range = weaponBaseStatsTier3.gatlingBaseStats.range;
				gatling.burstSize = weaponBaseStatsTier3.gatlingBaseStats.burstSize;
				gatling.clipSize = weaponBaseStatsTier3.gatlingBaseStats.clipSize;
				gatling.gatlingDamage = weaponBaseStatsTier3.gatlingBaseStats.damagePerShot * WeaponFormulas.GatlingDamageLevelMultiplier (level, 3) * attackModifier;
				gatling.gatlingReloadTime = weaponBaseStatsTier3.gatlingBaseStats.reloadTime;
				gatling.timeBetweenBursts = weaponBaseStatsTier3.gatlingBaseStats.timeBetweenBursts;
				gatling.maxVerticalAccuracyLossOnBurst = weaponBaseStatsTier3.gatlingBaseStats.maxVerticalAccuracyLossOnBurst;
				gatling.maxHorizontalAccuracyLossOnBurst = weaponBaseStatsTier3.gatlingBaseStats.maxHorizontalAccuracyLossOnBurst;
				gatling.accuracyLossWithEachShot = weaponBaseStatsTier3.gatlingBaseStats.accuracyLossWithEachShot;
				gatling.horizontalSpreadAngle = weaponBaseStatsTier3.gatlingBaseStats.maxHorizontalReachAngle;
				gatling.verticalSpreadAngle = weaponBaseStatsTier3.gatlingBaseStats.maxVerticalReachAngle;
				gatling.targettingDelay = weaponBaseStatsTier3.gatlingBaseStats.targettingDelay;
			}
			if (laser != null)
			{
				laser.laserDamageRate = weaponBaseStatsTier3.laserBaseStats.laserDamageRate;
				laser.range = weaponBaseStatsTier3.laserBaseStats.range;
				laser.raycastUpdateRate = weaponBaseStatsTier3.laserBaseStats.laserDamageRate;
				laser.laserDamage = weaponBaseStatsTier3.laserBaseStats.laserDamagePerTick * WeaponFormulas.LaserDamageLevelMultiplier (level, 3) * attackModifier;
				laser.laserBatteriesLastFor = weaponBaseStatsTier3.laserBaseStats.laserBatteriesLastFor;
				laser.laserBatteriesRechargesIn = weaponBaseStatsTier3.laserBaseStats.laserBatteriesRechargesIn;
				laser.horizontalSpreadAngle = weaponBaseStatsTier3.laserBaseStats.maxHorizontalReachAngle;
				laser.verticalSpreadAngle = weaponBaseStatsTier3.laserBaseStats.maxVerticalReachAngle;
				laser.targettingDelay = weaponBaseStatsTier3.laserBaseStats.targettingDelay;
			}
			if (pounder != null)
			{
				pounder.range = weaponBaseStatsTier3.pounderBaseStats.range;
				pounder.bulletDamage = weaponBaseStatsTier3.pounderBaseStats.bulletDamage * WeaponFormulas.PounderDamageLevelMultiplier (level, 3) * attackModifier;
				pounder.bulletCountAtOneSalvo = weaponBaseStatsTier3.pounderBaseStats.bulletCountAtOneSalvo;
				pounder.chargeTime = weaponBaseStatsTier3.pounderBaseStats.chargeDurationBeforeShot;
				pounder.waitTimeInterBulletLaunch = weaponBaseStatsTier3.pounderBaseStats.delayBetweenBullets;
				pounder.reloadDuration = weaponBaseStatsTier3.pounderBaseStats.reloadDuration;
				pounder.horizontalSpreadAngle = weaponBaseStatsTier3.pounderBaseStats.maxHorizontalReachAngle;
				pounder.verticalSpreadAngle = weaponBaseStatsTier3.pounderBaseStats.maxVerticalReachAngle;
				pounder.targettingDelay = weaponBaseStatsTier3.pounderBaseStats.targettingDelay;
			}
			break;
		}

	}

	/// <summary>
	/// Writes the three tier blocks as JSON, one per line in tier order, which is the layout
	/// DeSerialize reads back. StreamWriter overwrites an existing file at that path. A null path
	/// logs a warning and writes nothing, although the blocks are still serialized first.
	/// </summary>
	public void Serialize(string exportPath)
	{
		string data1 = JsonWriter.Serialize(this.weaponBaseStatsTier1);
		string data2 = JsonWriter.Serialize(this.weaponBaseStatsTier2);
		string data3 = JsonWriter.Serialize(this.weaponBaseStatsTier3);

		if(exportPath!=null)
		{
			using(StreamWriter wr = new StreamWriter(exportPath))
			{
				wr.WriteLine(data1);
				wr.WriteLine(data2);
				wr.WriteLine(data3);
			}
			DebugWrapper.Log("[BossWeaponController - IO] Operation completed successifully.");
		}
		else DebugWrapper.LogWarning ("[BossWeaponController - IO] Operation canceled.");
	}
	/// <summary>
	/// Reads every line of the file and uses the first three as the Tier1, Tier2 and Tier3 stats;
	/// any further lines are ignored. A null path gives an empty list, so it falls through to the
	/// read-error warning, as does a file with fewer than three lines; in both cases no stats
	/// change.
	/// </summary>
	public void DeSerialize(string path)
	{
		List<string> data = new List<string>();

		if(path!=null)
		{
			using(StreamReader wr = new StreamReader(path))
			{
				string line = null;
				while((line=wr.ReadLine())!=null)
				{
					data.Add(line);
				}
			}
		}
		if(data.Count > 2)
		{
			var dO1 = JsonReader.Deserialize(data[0], typeof(WeaponStats));
			var dO2 = JsonReader.Deserialize(data[1], typeof(WeaponStats));
			var dO3 = JsonReader.Deserialize(data[2], typeof(WeaponStats));
			
			// Each tier is replaced independently, so a line that deserializes to null keeps that
			// tier's current stats while the other tiers still update.
			if(dO1!=null) { weaponBaseStatsTier1 = (WeaponStats)dO1; DebugWrapper.Log("[BossWeaponController - IO] Weapon Stats1 updated."); }
			else DebugWrapper.LogWarning ("[BossWeaponController - IO] Cannot read stats1!");
			
			if(dO2!=null) { weaponBaseStatsTier2 = dO2 as WeaponStats; DebugWrapper.Log("[BossWeaponController - IO] Weapon Stats2 updated."); }
			else DebugWrapper.LogWarning ("[BossWeaponController - IO] Cannot read stats2!");
			
			if(dO3!=null) { weaponBaseStatsTier3 = dO3 as WeaponStats; DebugWrapper.Log("[BossWeaponController - IO] Weapon Stats3 updated."); }
			else DebugWrapper.LogWarning ("[BossWeaponController - IO] Cannot read stats3!");
			
		}
		else DebugWrapper.LogWarning ("[BossWeaponController - IO] Read error. Wrong or Corrupt file?");
	}
}
