/*
 * Computes integer amounts of two resources, r1 and r3, for an enemy or a boss. EnemyR1Yield and
 * EnemyR3Yield dispatch on enemy type to a formula of level and tier. BossR1Yield and BossR3Yield
 * take a base amount from the boss type and multiply it by a fixed factor once per level above 1.
 * Wingbot and fatbird r3 are paid only when a level-scaled threshold is at least the value from
 * MathUtility.NextRandomZeroOne. Every float result is truncated toward zero by the int cast.
 */
using UnityEngine;
using System;
using static Warfare;

public class YieldFormulas
{
    // r1y = ( base amount + (level-1) ) * multiplier
    // 6, 0.5, 1, 2
    private const int w_t_r1_b = 6; // base integer yield for enemy during level progression for r1
    private const float w_t1_r1_m = 0.5f; // multiplier of yield for the lowest tier
    private const float w_t2_r1_m = 1f; // multiplier of yield for the mid tier enemy
    private const float w_t3_r1_m = 2f; // multiplier of yield for the high tier enemy
    // 0.03 & 0.01, 0.1 & 0.015, 0.2 & 0.022
    private const float w_t1_r3_pb = 0.03f; // base probability of having r3 during level progression
    private const float w_t2_r3_pb = 0.1f; // base probability of having r3 during level progression
    private const float w_t3_r3_pb = 0.2f; // base probability of having r3 during level progression
    private const float w_t1_r3_pm = 0.01f; // probability per level for r3 betw 0.01 to 0.10 (0.03 & 0.01 -> 71 levels, 0.1 & 0.015 - 60 levels, 0.2 & 0.022 - 41 levels 
    private const float w_t2_r3_pm = 0.015f;
    private const float w_t3_r3_pm = 0.022f;
    // 3 levels : 1, 2, 3
    private const int w_t1_r3_b = 1;
    private const int w_t2_r3_b = 2;
    private const int w_t3_r3_b = 3;
    /// <summary>
    /// Wingbot r3 starting amounts per tier. WingbotR3Yield adds 1, 2 or 3 more per level above 1
    /// for tiers 1, 2 and 3.
    /// </summary>
    private const float w_t1_r3_m = 1f;
    private const float w_t2_r3_m = 2f;
    private const float w_t3_r3_m = 3f;

    // r1y = ( base amount + ( 1 * (level-1) ) ) * multiplier
    // 10, 0.5, 1
    private const int f_t_r1_b = 10; // base integer yield for enemy during level progression for r1
    private const float f_t1_r1_m = 0.5f; // multiplier of yield for the lowest tier
    private const float f_t2_r1_m = 1f; // multiplier of yield for the mid tier enemy
    private const float f_t3_r1_m = 2f; // multiplier of yield for the high tier enemy
    // 0.05 & 0.0167, 0.13 & 0.023, 0.25 & 0.0278
    private const float f_t1_r3_pb = 0.05f; // base probability of having r3 during level progression
    private const float f_t2_r3_pb = 0.13f; // base probability of having r3 during level progression
    private const float f_t3_r3_pb = 0.25f; // base probability of having r3 during level progression
    private const float f_t1_r3_pm = 0.0167f; // probability per level for r3
    private const float f_t2_r3_pm = 0.023f;
    private const float f_t3_r3_pm = 0.0278f;
    // 3 levels : 2, 3, 4
    private const int f_t1_r3_b = 2;
    private const int f_t2_r3_b = 3;
    private const int f_t3_r3_b = 4;
    /// <summary>
    /// Fatbird r3 starting amounts per tier. FatbirdR3Yield adds 2, 3 or 4 more per level above 1.
    /// </summary>
    private const float f_t1_r3_m = 2f;
    private const float f_t2_r3_m = 3f;
    private const float f_t3_r3_m = 4f;

    // only for truck
    // 100, 160, 10, 16
    private const int r_t2_r1_b = 100; // base integer yield for enemy during level progression for r1
    private const int r_t3_r1_b = 160;
    private const float r_t2_r1_m = 10f; // ( base amoung + 1 * ( level - 1 ) ) * multiplier
    private const float r_t3_r1_m = 16f; // ( base amoung + 1 * ( level - 1 ) ) * multiplier
    // 2, 4, 0.3, 0.7
    private const int r_t2_r3_b = 2;
    private const int r_t3_r3_b = 4;
    private const float r_t2_r3_m = 0.3f;
    private const float r_t3_r3_m = 0.7f;

    /// <summary>
    /// Per-level growth factors for bosses: r1 is multiplied by 1.2 and r3 by 1.4 for each level
    /// above 1.
    /// </summary>
    private const float boss_r1_base = 1.2f;
    private const float boss_r3_base = 1.4f;

    private const int bs_r1_m = 140; // 140 * pow(1.2, level - 1)
    /// <summary>
    /// Boss r3 base amount, giving 6 * pow(1.4, level - 1).
    /// </summary>
    private const int bs_r3_m = 6;

    /// <summary>
    /// Every boss type has the same pair, 140 for r1 and 6 for r3, so the boss type alone does not
    /// change the yield.
    /// </summary>
    private const int pb_r1_m = 140;
    private const int pb_r3_m = 6;

    private const int bw_r1_m = 140;
    private const int bw_r3_m = 6;

    private const int wp_r1_m = 140;
    private const int wp_r3_m = 6;

    private const int gh_r1_m = 140;
    private const int gh_r3_m = 6;

    private const int co_r1_m = 140;
    private const int co_r3_m = 6;

    /// <summary>
    /// Any enemy type other than Wingbot, Fatbird or Robotruck throws InvalidOperationException
    /// instead of yielding zero.
    /// </summary>
    public static int EnemyR1Yield(Enemy enemy)
    {
        switch (enemy.EnemyType)
        {
            case EnemyType.Wingbot:
                return WingbotR1Yield(enemy.EnemyLevel, enemy.EnemyTier);

            case EnemyType.Fatbird:
                return FatbirdR1Yield(enemy.EnemyLevel, enemy.EnemyTier);

            case EnemyType.Robotruck:
                return RobotruckR1Yield(enemy.EnemyLevel, enemy.EnemyTier);

            default:
                throw new InvalidOperationException("Matching enemy type not found.");
        }
    }

    /// <summary>
    /// Same dispatch for r3. The wingbot and fatbird paths depend on a
    /// MathUtility.NextRandomZeroOne value; the truck path does not.
    /// </summary>
    public static int EnemyR3Yield(Enemy enemy)
    {
        switch (enemy.EnemyType)
        {
            case EnemyType.Wingbot:
                return WingbotR3Yield(enemy.EnemyLevel, enemy.EnemyTier);

            case EnemyType.Fatbird:
                return FatbirdR3Yield(enemy.EnemyLevel, enemy.EnemyTier);

            case EnemyType.Robotruck:
                return RobotruckR3Yield(enemy.EnemyLevel, enemy.EnemyTier);

            default:
                throw new InvalidOperationException("Matching enemy type not found.");
        }
    }

    /// <summary>
    /// Level 1 gives 140 and level 3 gives (int)(140 * 1.44) = 201. A level below 1 divides by 1.2
    /// instead, so level 0 gives 116.
    /// </summary>
    public static int BossR1Yield(Boss boss)
    {
        float bossR1 = 0;
        switch (boss.BossType)
        {
            case BossType.BlackSpear:
                bossR1 = bs_r1_m;
                break;
            case BossType.Punchbag:
                bossR1 = pb_r1_m;
                break;
            case BossType.Bulwark:
                bossR1 = bw_r1_m;
                break;
            case BossType.WorldOfPain:
                bossR1 = wp_r1_m;
                break;
            case BossType.GiantHornet:
                bossR1 = gh_r1_m;
                break;
            case BossType.Corruptor:
                bossR1 = co_r1_m;
                break;
            default:
                throw new InvalidOperationException("Matching boss type not found.");
        }
        return (int) (bossR1 * Mathf.Pow (boss_r1_base, boss.BossLevel - 1));
    }

    /// <summary>
    /// Level 1 gives 6, level 3 gives (int)(6 * 1.96) = 11 and level 5 gives (int)(6 * 3.8416) =
    /// 23.
    /// </summary>
    public static int BossR3Yield(Boss boss)
    {
        float bossR3 = 0;
        switch (boss.BossType)
        {
            case BossType.BlackSpear:
                bossR3 = bs_r3_m;
                break;
            case BossType.Punchbag:
                bossR3 = pb_r3_m;
                break;
            case BossType.Bulwark:
                bossR3 = bw_r3_m;
                break;
            case BossType.WorldOfPain:
                bossR3 = wp_r3_m;
                break;
            case BossType.GiantHornet:
                bossR3 = gh_r3_m;
                break;
            case BossType.Corruptor:
                bossR3 = co_r3_m;
                break;
            default:
                throw new InvalidOperationException("Matching boss type not found.");
        }
        return (int) (bossR3 * Mathf.Pow (boss_r3_base, boss.BossLevel - 1));
    }

    /// <summary>
    /// Computes (6 + level - 1) * tier multiplier. Tier 1 at level 4 gives (int)(9 * 0.5) = 4, and
    /// tier 3 gives 18. A tier outside the three cases keeps the multiplier at 0, so the yield is
    /// 0.
    /// </summary>
    private static int WingbotR1Yield(int level, Tier tier)
    {   
        float tierMultiplier = 0;

        switch (tier)
        {
            case Tier.Tier1:    tierMultiplier = w_t1_r1_m; break;
            case Tier.Tier2:    tierMultiplier = w_t2_r1_m; break;
            case Tier.Tier3:    tierMultiplier = w_t3_r1_m; break;
        }

        return (int) ( (w_t_r1_b + (level - 1)) * tierMultiplier);
    }
    
    /// <summary>
    /// The threshold is prob + (level - 1) * probI. For tier 2 at level 5 it is 0.1 + 4 * 0.015 =
    /// 0.16. When that is at least the NextRandomZeroOne value the yield is (int)(2 + 4 * 2) = 10;
    /// otherwise it is 0.
    /// </summary>
    private static int WingbotR3Yield(int level, Tier tier)
    {   
        float prob = 0, probI = 0;
        float m = 0, mI = 0; 

        switch (tier)
        {
            case Tier.Tier1:    
                prob = w_t1_r3_pb;
                probI = w_t1_r3_pm;
                m = w_t1_r3_m;
                mI = 1;
                break;

            case Tier.Tier2:    
                prob = w_t2_r3_pb;
                probI = w_t2_r3_pm;
                m = w_t2_r3_m;
                mI = 2;
                break;

            case Tier.Tier3:    
                prob = w_t3_r3_pb;
                probI = w_t3_r3_pm;
                m = w_t3_r3_m;
                mI = 3;
                break;
        }

        // A tier outside the three cases leaves every term at 0, so the result is 0 whichever
        // branch runs.
        if ( (prob + ( (level - 1) * probI ) ) >= MathUtility.NextRandomZeroOne(r_t2_r1_b) ) 
            return (int) (m + ( (level - 1) * mI ) );
        else
            return 0;
    }

    /// <summary>
    /// Same shape as the wingbot formula with base 10. Tier 2 at level 3 gives 12, and tier 1 at
    /// level 2 gives (int)(11 * 0.5) = 5.
    /// </summary>
    private static int FatbirdR1Yield(int level, Tier tier)
    {   
        float tierMultiplier = 0;
        
        switch (tier)
        {
            case Tier.Tier1:    tierMultiplier = f_t1_r1_m; break;
            case Tier.Tier2:    tierMultiplier = f_t2_r1_m; break;
            case Tier.Tier3:    tierMultiplier = f_t3_r1_m; break;
        }
        return (int) ( (f_t_r1_b + (level - 1)) * tierMultiplier);
    }
    
    /// <summary>
    /// For tier 3 at level 10 the threshold is 0.25 + 9 * 0.0278 = 0.5002, and a pass yields
    /// (int)(4 + 9 * 4) = 40.
    /// </summary>
    private static int FatbirdR3Yield(int level, Tier tier)
    {   
        float prob = 0, probI = 0;
        float m = 0, mI = 0;
        
        switch (tier)
        {
            case Tier.Tier1:    
                prob = f_t1_r3_pb;
                probI = f_t1_r3_pm;
                m = f_t1_r3_m;
                mI = 2;
                break;
                
            case Tier.Tier2:    
                prob = f_t2_r3_pb;
                probI = f_t2_r3_pm;
                m = f_t2_r3_m;
                mI = 3;
                break;
                
            case Tier.Tier3:    
                prob = f_t3_r3_pb;
                probI = f_t3_r3_pm;
                m = f_t3_r3_m;
                mI = 4;
                break;
        }
        
        if ( (prob + ( (level - 1) * probI ) ) >= MathUtility.NextRandomZeroOne(r_t2_r1_b) ) 
            return (int) (m + ( (level - 1) * mI ) );
        else
            return 0;
    }

    // Tier 2 or 3
    // less r1 conpared to other enemies
    private static int RobotruckR1Yield(int level, Tier tier)
    {
        float b = 0;
        float m = 0;

        switch (tier) 
        {
            case Tier.Tier2:    
                b = r_t2_r1_b;
                m = r_t2_r1_m;
                break;

            case Tier.Tier3:
                b = r_t3_r1_b;
                m = r_t3_r1_m;
                break;
        }
        
        return (int) ( (b + (level - 1)) * m);
    }
    
    // Tier 2 or 3
    private static int RobotruckR3Yield(int level, Tier tier)
    {   
        float b = 0;
        float m = 0;

        switch (tier) 
        {
            case Tier.Tier2:    
                b = r_t2_r3_b;
                m = r_t2_r3_m;
                break;
                
            case Tier.Tier3:
                b = r_t3_r3_b;
                m = r_t3_r3_m;
                break;
        }
        
        return (int) (b + ( (level - 1) * m ) );
    }
}
