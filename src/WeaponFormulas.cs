/*
 * Maps a weapon level to a damage multiplier for three weapons, treating levels above MAX_LEVEL as
 * MAX_LEVEL. Gatling and laser use one line below BREAK_LEVEL and a steeper one from it on.
 */
using UnityEngine;
using System.Timers;
using static Warfare;

//Formulas are defined here for the Weapons.
public class WeaponFormulas
{
    static public readonly int MAX_LEVEL = 9; 
    static public readonly int BREAK_LEVEL = 3;

    static public float GatlingDamageLevelMultiplier(int level, int tier)
    {
        if (level >= MAX_LEVEL)
            level = MAX_LEVEL;
        
        // Gatling level 2 gives 0.35 + 0.5 = 0.85 and level 3 gives 1.2. Levels of 9 or more give
        // 3.6.
        if (level < BREAK_LEVEL)
            return 0.35f + (level * 0.25f);
            
        else if (level >= BREAK_LEVEL)
            return level * 0.4f;

        return level;
        
    }
    
    static public float LaserDamageLevelMultiplier(int level, int tier)
    {
        if (level >= MAX_LEVEL)
            level = MAX_LEVEL;
        
        // Laser level 2 gives 1.35, level 3 gives 1.5 and the cap gives 4.5.
        if (level < BREAK_LEVEL)
            return 0.65f + (level * 0.35f);
        
        else if (level >= BREAK_LEVEL)
            return level * 0.5f;
        
        return level;
    }
    
    static public float PounderDamageLevelMultiplier(int level, int tier)
    {
        if (level >= MAX_LEVEL)
            level = MAX_LEVEL;
        
        return level * 0.4f;
    }
}
