// The enemies' inspector data in its plainest working form: Wingbot and Fatbird vitals per tier, the
// behaviour packs EnemyBehaviourController runs stage by stage (by name, or at random for the weapon
// layout), and the squads of the squad database, step by step. A step lists its enemies as
// "Type chassisTier Layout weaponTier x,y,z seconds" (grid cell from the lane in front of the ship, and
// the delay after the step starts); the next step comes once all of a step are dead.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class EnemyData
    {
        /// <summary>Tiers 1 to 3: hitpoint base, shield, shield regeneration per 0.1 s tick, its delay.</summary>
        public static readonly Vitals[] Wingbot = { V(50f, 0f, 0f, 0f), V(60f, 30f, 1f, 2f), V(80f, 50f, 2f, 2f) };
        public static readonly Vitals[] Fatbird = { V(80f, 20f, 1f, 3f), V(100f, 40f, 2f, 3f), V(120f, 60f, 3f, 3f) };

        /// <summary>Squad name, then its steps.</summary>
        static readonly string[][] squads =
        {
            new[] { "Squad1",
                "Wingbot 1 Gatling 1 -1,0,2 0; Wingbot 1 Gatling 1 1,0,2 0.5",
                "Fatbird 1 Pounder 1 0,0,3 0; Wingbot 2 Laser 1 -1,0,1 1",
                "Fatbird 2 Gatling2 2 0,0,2 0" },
        };

        public static Vitals V(float hitpoint, float shield, float regeneration, float delay)
        {
            Vitals v = new Vitals();
            v.maxHitpointBase = hitpoint;
            v.maxShieldBase = shield;
            v.shieldRegenerationRateBase = regeneration;
            v.shieldRegenerationDelayBase = delay;
            return v;
        }

        /// <summary>
        /// Named packs (the tutorial asks for ShieldTester and CannonFodder) and one for each layout the
        /// squads use; each stage is "Intent WEAPON seconds".
        /// </summary>
        public static EnemyBehaviourPack[] Packs()
        {
            return new[]
            {
                Pack("ShieldTester", Warfare.WeaponLayout.Gatling, "StayClose GATLING 4", "StayClose CEASE_FIRE 2"),
                Pack("CannonFodder", Warfare.WeaponLayout.Laser2, "StaticX0Y0Z3 CEASE_FIRE 5"),
                Pack("Gunner", Warfare.WeaponLayout.Gatling, "FollowY0Z3 GATLING 4", "StayAway CEASE_FIRE 2"),
                Pack("Bomber", Warfare.WeaponLayout.Pounder, "FollowY0Z4 POUNDER 5", "StayClose CEASE_FIRE 2"),
                Pack("Sniper", Warfare.WeaponLayout.Laser, "LaserTargeting LASER 4", "StayAway CEASE_FIRE 2"),
                Pack("Twins", Warfare.WeaponLayout.Gatling2, "FollowY0Z3 GATLING 4", "StayClose CEASE_FIRE 2"),
            };
        }

        static EnemyBehaviourPack Pack(string name, Warfare.WeaponLayout layout, params string[] stages)
        {
            EnemyBehaviourPack pack = new EnemyBehaviourPack();
            pack.name = name;
            pack.forWeaponLayout = layout;
            pack.behaviourList = new EnemyBehaviour[stages.Length];
            for (int i = 0; i < stages.Length; i++)
            {
                string[] w = stages[i].Split(' ');
                EnemyBehaviour b = pack.behaviourList[i] = new EnemyBehaviour();
                b.name = name + i;
                b.movesWithIntent = LanverenUtility.ParseEnum<Movement.Intent>(w[0]);
                b.usesWeapon = LanverenUtility.ParseEnum<EnemyWeaponController.WeaponTypes>(w[1]);
                b.behaviourDuration = float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture);
            }
            return pack;
        }

        public static List<EnemySquadData> Squads()
        {
            List<EnemySquadData> list = new List<EnemySquadData>();
            foreach (string[] s in squads)
            {
                EnemySquadData squad = new EnemySquadData();
                squad.name = s[0];
                squad.stageData = new List<SquadStep>();
                for (int i = 0; i < squad.applicableToLevels.Length; i++) squad.applicableToLevels[i] = true;
                for (int i = 1; i < s.Length; i++)
                {
                    SquadStep step = new SquadStep();
                    foreach (string enemy in s[i].Split(';'))
                    {
                        string[] w = enemy.Trim().Split(' ');
                        string[] at = w[4].Split(',');
                        EnemyParameters p = new EnemyParameters();
                        p.type = LanverenUtility.ParseEnum<Warfare.EnemyType>(w[0]);
                        p.chassisTier = (Warfare.Tier)(int.Parse(w[1]) - 1);
                        p.weaponLayout = LanverenUtility.ParseEnum<Warfare.WeaponLayout>(w[2]);
                        p.weaponsTier = (Warfare.Tier)(int.Parse(w[3]) - 1);
                        p.creationPosition = new Vector3(int.Parse(at[0]), int.Parse(at[1]), int.Parse(at[2]));
                        p.creationTimeOffset = float.Parse(w[5], System.Globalization.CultureInfo.InvariantCulture);
                        p.behaviour = string.Empty;
                        step.stepData.Add(p);
                    }
                    squad.stageData.Add(step);
                }
                list.Add(squad);
            }
            return list;
        }
    }
}
