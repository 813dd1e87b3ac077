/*
 * Holds a player's saved progression: unlock flags, a list of unlocked boss types, nineteen
 * Upgrade records and three integer amounts. Each of these is exposed through a property tagged
 * with a JsonFx JsonName, so the JsonFx serializer reads and writes the state under those keys.
 * Game code reaches a particular Upgrade either through its named property or by enum value
 * through GetUpgrade. HashData flattens all of this except the stored Hash string into one string,
 * in a fixed field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// The parameterless constructor leaves every field at its default, while the bool constructor
/// builds a zeroed starting state, so create new players with the bool constructor.
/// </summary>
public class PlayerProgression {
    /// <summary>
    /// Exposed as Hash and left out of HashData, so setting it never changes the string HashData
    /// produces.
    /// </summary>
    private string hash;
    private bool heavyGunshipUnlocked;
    private bool coreDoublerUnlocked;
    private bool giftUnlocked1;
    private bool giftUnlocked2;
    /// <summary>
    /// Stays null after the parameterless constructor until something assigns UnlockedBosses.
    /// </summary>
    private List<Warfare.BossType> unlockedBosses;
    private bool fbLoginRewarded;
    private Upgrade lightGunshipMaxHull;
    private Upgrade lightGunshipMaxShield;
    private Upgrade lightGunshipShieldRegeneration;
    private Upgrade lightGunshipAttackRate;
    private Upgrade heavyGunshipMaxHull;
    private Upgrade heavyGunshipMaxShield;
    private Upgrade heavyGunshipShieldRegeneration;
    private Upgrade heavyGunshipAttackRate;
    private Upgrade gatlingDamage;
    private Upgrade gatlingRoF;
    private Upgrade gatlingBlitzChance;
    private Upgrade pounderDamage;
    private Upgrade pounderRoF;
    private Upgrade pounderCriticalChance;
    private Upgrade magnet;
    private Upgrade weaponPotency;
    private Upgrade scoreMultiplier;
    private Upgrade hullRepair;
    private Upgrade headstart;
    /// <summary>
    /// Starts at 1 for a new player, unlike the two amounts below, which start at 0.
    /// </summary>
    private int multiplier;
    private int scoreMultiplierIncreaseAmount;
    private int headstartAmount;

    /// <summary>
    /// Leaves all Upgrade fields and unlockedBosses null. HashData on such an instance throws
    /// NullReferenceException until those members are assigned, and GetUpgrade returns null for
    /// them.
    /// </summary>
    public PlayerProgression() {
    }


    /// <summary>
    /// The dummy argument is never read; it only distinguishes this fully initialised overload from
    /// the empty one.
    /// </summary>
    public PlayerProgression(bool dummy) {
        heavyGunshipUnlocked = false;
        coreDoublerUnlocked = false;
        // Goes through the property setters, which store into the same fields as a direct
        // assignment.
        GiftUnlocked1 = false;
        GiftUnlocked2 = false;
        unlockedBosses = new List<Warfare.BossType>();

        multiplier = 1;
        scoreMultiplierIncreaseAmount = 0;
        headstartAmount = 0;

        // Every upgrade starts from the same 0 and 0.0f arguments and differs only in its
        // UpgradeType and BonusType.
        lightGunshipMaxHull = new Upgrade(Upgrade.UpgradeType.Light_Gunship_Max_Hull, Upgrade.BonusType.Additive, 0, 0.0f);
        lightGunshipMaxShield = new Upgrade(Upgrade.UpgradeType.Light_Gunship_Max_Shield, Upgrade.BonusType.Additive, 0, 0.0f);
        lightGunshipShieldRegeneration = new Upgrade(Upgrade.UpgradeType.Light_Gunship_Shield_Reg, Upgrade.BonusType.Additive, 0, 0.0f);
        lightGunshipAttackRate = new Upgrade(Upgrade.UpgradeType.Light_Gunship_Attack_Rate, Upgrade.BonusType.Additive, 0, 0.0f);

        heavyGunshipMaxHull = new Upgrade(Upgrade.UpgradeType.Heavy_Gunship_Max_Hull, Upgrade.BonusType.Additive, 0, 0.0f);
        heavyGunshipMaxShield = new Upgrade(Upgrade.UpgradeType.Heavy_Gunship_Max_Shield, Upgrade.BonusType.Additive, 0, 0.0f);
        heavyGunshipShieldRegeneration = new Upgrade(Upgrade.UpgradeType.Heavy_Gunship_Shield_Reg, Upgrade.BonusType.Additive, 0, 0.0f);
        heavyGunshipAttackRate = new Upgrade(Upgrade.UpgradeType.Heavy_Gunship_Attack_Rate, Upgrade.BonusType.Additive, 0, 0.0f);

        gatlingDamage = new Upgrade(Upgrade.UpgradeType.Gatling_Damage, Upgrade.BonusType.Additive, 0, 0.0f);
        gatlingRoF = new Upgrade(Upgrade.UpgradeType.Gatling_RoF, Upgrade.BonusType.Additive, 0, 0.0f);
        gatlingBlitzChance = new Upgrade(Upgrade.UpgradeType.Gatling_Blitz_Chance, Upgrade.BonusType.Additive, 0, 0.0f);

        pounderDamage = new Upgrade(Upgrade.UpgradeType.Pounder_Damage, Upgrade.BonusType.Additive, 0, 0.0f);
        pounderRoF = new Upgrade(Upgrade.UpgradeType.Pounder_RoF, Upgrade.BonusType.Additive, 0, 0.0f);
        pounderCriticalChance = new Upgrade(Upgrade.UpgradeType.Pounder_Critical_Chance, Upgrade.BonusType.Additive, 0, 0.0f);

        magnet = new Upgrade(Upgrade.UpgradeType.Magnet, Upgrade.BonusType.Additive, 0, 0.0f);
        weaponPotency = new Upgrade(Upgrade.UpgradeType.Weapon_Potency, Upgrade.BonusType.Additive, 0, 0.0f);
        scoreMultiplier = new Upgrade(Upgrade.UpgradeType.Score_Multiplier, Upgrade.BonusType.Additive, 0, 0.0f);
        hullRepair = new Upgrade(Upgrade.UpgradeType.Hull_Repair, Upgrade.BonusType.Additive, 0, 0.0f);
        // Headstart is the only upgrade created with BonusType.Subtractive; all the others are
        // Additive.
        headstart = new Upgrade(Upgrade.UpgradeType.Headstart, Upgrade.BonusType.Subtractive, 0, 0.0f);
    }

    /// <summary>
    /// Maps each UpgradeType to its backing field. There is one case per Upgrade field, nineteen in
    /// all, so GetUpgrade(Upgrade.UpgradeType.Magnet) returns the same value as the Magnet
    /// property.
    /// </summary>
    public Upgrade GetUpgrade(Upgrade.UpgradeType type)
    {
        switch (type)
        {
            case Upgrade.UpgradeType.Gatling_Blitz_Chance: return gatlingBlitzChance;
            case Upgrade.UpgradeType.Gatling_Damage: return gatlingDamage;
            case Upgrade.UpgradeType.Gatling_RoF: return gatlingRoF;
            case Upgrade.UpgradeType.Magnet: return magnet;
            case Upgrade.UpgradeType.Hull_Repair: return hullRepair;
            case Upgrade.UpgradeType.Headstart: return headstart;
            case Upgrade.UpgradeType.Pounder_Critical_Chance: return pounderCriticalChance;
            case Upgrade.UpgradeType.Pounder_Damage: return pounderDamage;
            case Upgrade.UpgradeType.Pounder_RoF: return pounderRoF;
            case Upgrade.UpgradeType.Light_Gunship_Attack_Rate: return lightGunshipAttackRate;
            case Upgrade.UpgradeType.Heavy_Gunship_Attack_Rate: return heavyGunshipAttackRate;
            case Upgrade.UpgradeType.Light_Gunship_Max_Hull: return lightGunshipMaxHull;
            case Upgrade.UpgradeType.Heavy_Gunship_Max_Hull: return heavyGunshipMaxHull;
            case Upgrade.UpgradeType.Light_Gunship_Max_Shield: return lightGunshipMaxShield;
            case Upgrade.UpgradeType.Heavy_Gunship_Max_Shield: return heavyGunshipMaxShield;
            case Upgrade.UpgradeType.Light_Gunship_Shield_Reg: return lightGunshipShieldRegeneration;
            case Upgrade.UpgradeType.Heavy_Gunship_Shield_Reg: return heavyGunshipShieldRegeneration;
            case Upgrade.UpgradeType.Score_Multiplier: return scoreMultiplier;
            case Upgrade.UpgradeType.Weapon_Potency: return weaponPotency;
            // Any enum value without a case, including a value cast from an out-of-range integer,
            // throws ArgumentException rather than returning null. Adding a new UpgradeType
            // therefore needs a field, a case here and an entry in HashData.
            default: throw new ArgumentException();
        }
    }

    /// <summary>
    /// JsonName fixes the JSON key for each property. Renaming a key means JSON written with the
    /// old key no longer fills that property when read.
    /// </summary>
    [JsonName( "hash" )]
    public string Hash {
        get { return hash; }
        set { hash = value; }
    }

    [JsonName("heavyGunshipUnlocked")]
    public bool HeavyGunshipUnlocked {
        get { return heavyGunshipUnlocked; }
        set { heavyGunshipUnlocked = value; }
    }

    [JsonName("coreDoublerUnlocked")]
    public bool CoreDoublerUnlocked {
        get { return coreDoublerUnlocked; }
        set { coreDoublerUnlocked = value; }
    }

    [JsonName("giftUnlocked1")]
    public bool GiftUnlocked1 {
        get { return giftUnlocked1; }
        set { giftUnlocked1 = value; }
    }

    [JsonName("giftUnlocked2")]
    public bool GiftUnlocked2 {
        get { return giftUnlocked2; }
        set { giftUnlocked2 = value; }
    }

    /// <summary>
    /// Replacing the list through this setter also replaces what HashData reads, because HashData
    /// uses the field directly.
    /// </summary>
    [JsonName("unlockedBosses")]
    public List<Warfare.BossType> UnlockedBosses {
        get { return unlockedBosses; }
        set { unlockedBosses = value; }
    }

    [JsonName("fbLoginRewarded")]
    public bool FbLoginRewarded {
        get { return fbLoginRewarded; }
        set { fbLoginRewarded = value; }
    }

    [JsonName("lightGunshipMaxHull")]
    public Upgrade LightGunshipMaxHull {
        get { return lightGunshipMaxHull; }
        set { lightGunshipMaxHull = value; }
    }

    [JsonName("lightGunshipMaxShield")]
    public Upgrade LightGunshipMaxShield {
        get { return lightGunshipMaxShield; }
        set { lightGunshipMaxShield = value; }
    }

    [JsonName("lightGunshipShieldRegeneration")]
    public Upgrade LightGunshipShieldRegeneration {
        get { return lightGunshipShieldRegeneration; }
        set { lightGunshipShieldRegeneration = value; }
    }

    [JsonName("lightGunshipAttackRate")]
    public Upgrade LightGunshipAttackRate {
        get { return lightGunshipAttackRate; }
        set { lightGunshipAttackRate = value; }
    }

    [JsonName("heavyGunshipMaxHull")]
    public Upgrade HeavyGunshipMaxHull {
        get { return heavyGunshipMaxHull; }
        set { heavyGunshipMaxHull = value; }
    }

    [JsonName("heavyGunshipMaxShield")]
    public Upgrade HeavyGunshipMaxShield {
        get { return heavyGunshipMaxShield; }
        set { heavyGunshipMaxShield = value; }
    }

    [JsonName("heavyGunshipShieldRegeneration")]
    public Upgrade HeavyGunshipShieldRegeneration {
        get { return heavyGunshipShieldRegeneration; }
        set { heavyGunshipShieldRegeneration = value; }
    }

    [JsonName("heavyGunshipAttackRate")]
    public Upgrade HeavyGunshipAttackRate {
        get { return heavyGunshipAttackRate; }
        set { heavyGunshipAttackRate = value; }
    }

    [JsonName("gatlingDamage")]
    public Upgrade GatlingDamage {
        get { return gatlingDamage; }
        set { gatlingDamage = value; }
    }

    [JsonName("gatlingRoF")]
    public Upgrade GatlingRoF {
        get { return gatlingRoF; }
        set { gatlingRoF = value; }
    }

    [JsonName("gatlingBlitzChance")]
    public Upgrade GatlingBlitzChance {
        get { return gatlingBlitzChance; }
        set { gatlingBlitzChance = value; }
    }

    [JsonName("pounderDamage")]
    public Upgrade PounderDamage {
        get { return pounderDamage; }
        set { pounderDamage = value; }
    }

    [JsonName("pounderRoF")]
    public Upgrade PounderRoF {
        get { return pounderRoF; }
        set { pounderRoF = value; }
    }

    [JsonName("pounderCriticalChance")]
    public Upgrade PounderCriticalChance {
        get { return pounderCriticalChance; }
        set { pounderCriticalChance = value; }
    }

    [JsonName("magnet")]
    public Upgrade Magnet {
        get { return magnet; }
        set { magnet = value; }
    }

    [JsonName("weaponPotency")]
    public Upgrade WeaponPotency {
        get { return weaponPotency; }
        set { weaponPotency = value; }
    }

    [JsonName("scoreMultiplier")]
    public Upgrade ScoreMultiplier {
        get { return scoreMultiplier; }
        set { scoreMultiplier = value; }
    }

    [JsonName("hullRepair")]
    public Upgrade HullRepair {
        get { return hullRepair; }
        set { hullRepair = value; }
    }

    [JsonName("headstart")]
    public Upgrade Headstart {
        get { return headstart; }
        set { headstart = value; }
    }

    /// <summary>
    /// Serialized beside the Upgrade records but not part of them, so GetUpgrade cannot reach these
    /// three amounts.
    /// </summary>
    [JsonName("multiplier")]
    public int Multiplier {
        get { return multiplier; }
        set { multiplier = value; }
    }

    [JsonName("scoreMultiplierIncreaseAmount")]
    public int ScoreMultiplierIncreaseAmount {
        get { return scoreMultiplierIncreaseAmount; }
        set { scoreMultiplierIncreaseAmount = value; }
    }

    [JsonName("headstartAmount")]
    public int HeadstartAmount {
        get { return headstartAmount; }
        set { headstartAmount = value; }
    }

    /// <summary>
    /// Builds a string from the state in a fixed order. Reordering, adding or removing an Append
    /// changes the output for identical data, so strings produced before and after such a change
    /// will not match.
    /// </summary>
    public string HashData(){
        StringBuilder builder = new StringBuilder();

        // StringBuilder.Append(bool) writes "True" or "False" with no separators. A fresh
        // bool-constructed player therefore starts with "FalseFalseFalseFalse".
        builder.Append(heavyGunshipUnlocked)
        .Append(coreDoublerUnlocked)
        .Append(GiftUnlocked1)
        .Append(GiftUnlocked2)
        .Append(ListExtensions.HashData(unlockedBosses))
        .Append(lightGunshipMaxHull.HashData())
        .Append(lightGunshipMaxShield.HashData())
        .Append(lightGunshipShieldRegeneration.HashData())
        .Append(lightGunshipAttackRate.HashData())
        .Append(heavyGunshipMaxHull.HashData())
        .Append(heavyGunshipMaxShield.HashData())
        .Append(heavyGunshipShieldRegeneration.HashData())
       .Append(heavyGunshipAttackRate.HashData())       
        .Append(gatlingDamage.HashData())
        .Append(gatlingRoF.HashData())
        .Append(gatlingBlitzChance.HashData())
        .Append(pounderDamage.HashData())
        .Append(pounderRoF.HashData())
        .Append(pounderCriticalChance.HashData())
        .Append(magnet.HashData())
        .Append(weaponPotency.HashData())
        .Append(scoreMultiplier.HashData())
        .Append(hullRepair.HashData())
        .Append(headstart.HashData())
      .Append(multiplier)
        .Append(scoreMultiplierIncreaseAmount)
       .Append(headstartAmount);

        // Returns the raw concatenation; nothing here digests it or compares it with Hash.
        return builder.ToString();
    }
    
}
