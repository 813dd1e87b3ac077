/*
 * Tests combat in a run. Each test starts with StartRun, then drives the game through
 * Player.Commands, event triggers and Engine.Run, which steps simulated time, and checks
 * components found in the scene. Shield reads a private field by reflection. Shoot raises a shot
 * event as if fired from the player's ship. Handlers are subscribed before time is run, so the
 * events they wait for are not missed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Weapons, enemies and bosses in a run.</summary>
    public class CombatTests : GameTest
    {
        /// <summary>Scene 1's kept objects, a save whose tutorial is done, then the action scene, with the ship moved off the lane of pickups.</summary>
        static Gunship StartRun()
        {
            OpenScene();
            // Runs 0.2 s of simulated frames before the ship's Gunship is looked up.
            Engine.Run(0.2f);
            return Player.ActionScene.Ship.GetComponent<Gunship>();
        }

        static float Shield(WarfareEntity entity)
        {
            // If the private field is renamed, GetField returns null and the call throws, so the
            // test fails instead of reading a wrong value.
            return (float)typeof(WarfareEntity).GetField("shield", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(entity);
        }

        static void Shoot(WarfareEntity target, float damage, float shieldBypass)
        {
            // Damage and bypass pass straight through: the tests use a bypass of 1 to kill through
            // any shield, and 0 to watch the shield absorb first.
            WarfareEventManager.TriggerGameEntityShot(target, Player.ActionScene.Ship.GetComponent<Gunship>(), Warfare.WeaponType.Pounder_Standard, damage, shieldBypass);
        }

        [Fact]
        public void HeldGatlingOverheatsThenCoolsOnItsTimers()
        {
            StartRun();
            // The -1 sentinels make a missing event fail the range checks below.
            float overheated = -1f, inactive = -1f;
            UIManager.OnGatlingOverheated += () => overheated = Time.time;
            UIManager.OnGatlingInactive += () => inactive = Time.time;
            float start = Time.time;
            Player.Commands.Run("press GatlingHUD down");
            Engine.Run(6f);
            // The check's bounds are 41 × 0.1 = 4.1 s and 41 × (0.1 + 2/60) ≈ 5.47 s.
            Player.Commands.Run("press GatlingHUD up");
            // 40 heat ticks of 0.1 s after the first (each a frame or two late, as the timer is re-registered
            // from its own callback), then a 1 s jam and 2 s of cooling.
            Assert.InRange(overheated - start, 4.1f, 41 * (0.1f + 2 * Time.Step));
            // The 4 s covers the 1 s jam and 2 s of cooling. The 2.9–3.3 s window leaves room for
            // the same frame lateness.
            Engine.Run(4f);
            Assert.InRange(inactive - overheated, 2.9f, 3.3f);
            // The ship's 3D gatling bar: 1 when cold.
            Assert.Equal(1f, Find<Hud3d>().gatling.material.mainTextureOffset.y);
        }

        [Fact]
        public void ShipsHullBarDropsWithTheHull()
        {
            Gunship ship = StartRun();
            Hud3d hud = Find<Hud3d>();
            // The 0.5 tweak scales the bar. For example, a hull at 0.5 gives an offset of (1 −
            // 0.5) × 0.5 = 0.25.
            hud.hullTweak = 0.5f;
            WarfareEventManager.TriggerGameEntityCollision(ship, ship.MaxHitpoint / 2f, Vector3.zero, Vector3.zero);
            Engine.Run(0.1f);
            float hull = MathUtility.Percentage01(ship.Hitpoint, ship.MaxHitpoint);
            // Confirms the collision actually took hull, so the bar check below is not trivially
            // at full.
            Assert.True(hull < 1f);
            Assert.Equal((1f - hull) * 0.5f, hud.hull.material.mainTextureOffset.y, 3);
        }

        [Fact]
        public void TierThreeEnemiesAtLevelOneHaveTheirBaseHull()
        {
            StartRun();
            // Tier3 is index 2 of the per-type data. At level one, 0.95 + 0.05 = 1, so the spawned
            // MaxHitpoint equals the base.
            foreach (Warfare.EnemyType type in new[] { Warfare.EnemyType.Fatbird, Warfare.EnemyType.Wingbot })
                LevelCreationEventManager.TriggerCreateEnemy(type, Warfare.Tier.Tier3, Warfare.WeaponLayout.Gatling,
                    Warfare.Tier.Tier1, false, new VectorInt3(0, 0, 1), "CannonFodder");
            // Base times 0.95 plus 0.05 a level.
            Assert.Equal(Player.EnemyData.Fatbird[2].maxHitpointBase, Find<Fatbird>().MaxHitpoint, 3);
            Assert.Equal(Player.EnemyData.Wingbot[2].maxHitpointBase, Find<Wingbot>().MaxHitpoint, 3);
        }

        [Fact]
        public void SmartPounderAimsAtWhereItsTargetWillBe()
        {
            StartRun();
            LevelCreationEventManager.TriggerCreateEnemy(Warfare.EnemyType.Fatbird, Warfare.Tier.Tier1, Warfare.WeaponLayout.Pounder,
                Warfare.Tier.Tier1, false, new VectorInt3(0, 0, 3), "Bomber");
            EnemyPounder pounder = Find<EnemyPounder>();
            // Set after spawning and before any time runs, so every aim in the 2 s uses the smart
            // mode.
            pounder.isSmartGun = true;
            Engine.Run(2f);
            // The ship sits a little below the pounder's line: the barrel pitches down to where the ship will be.
            Assert.True(Quaternion.Angle(Quaternion.identity, pounder.turretBarrel.transform.localRotation) > 1f);
        }

        [Fact]
        public void PounderShellTakesAShieldedEnemysShieldBeforeItsHull()
        {
            StartRun();
            LevelCreationEventManager.TriggerCreateEnemy(Warfare.EnemyType.Fatbird, Warfare.Tier.Tier1, Warfare.WeaponLayout.Gatling,
                Warfare.Tier.Tier1, false, new VectorInt3(0, 0, 1), "CannonFodder");
            Fatbird fatbird = Find<Fatbird>();
            float hull = fatbird.Hitpoint;
            // The shield must start at exactly 20 for the 20/20 split below to hold.
            Assert.Equal(20f, Shield(fatbird));
            Player.Commands.Run("swipe up");
            Engine.Run(1.5f);
            // The 40 of the shell: 20 to the shield, the rest to the hull.
            Assert.Equal(0f, Shield(fatbird));
            Assert.Equal(hull - 20f, fatbird.Hitpoint, 3);
        }

        [Fact]
        public void APooledPounderShellCarriesTheDamageUpgradeOnceEachTimeItIsFired()
        {
            StartRun();
            // With the shell's base of 40, one upgrade gives 40 + 10 = 50. Each of the three
            // shots, including the reused one, must show exactly 50.
            PlayerProgressionKeeper.Instance.Progression.PounderDamage.Enhancement = 10f;
            // The pool holds two shells, so the third shot reuses the first.
            for (int shot = 0; shot < 3; shot++)
            {
                Player.Commands.Run("swipe up");
                PounderBullet shell = null;
                // Waits up to 60 frames (1 s) for the shell. If none appears, shell stays null and
                // the check below throws.
                for (int frame = 0; shell == null && frame < 60; frame++)
                {
                    Engine.Run(Time.Step);
                    shell = Find<PounderBullet>();
                }
                Assert.Equal(50f, shell.bulletDamage);
                // Leaves 2.5 s before the next shot.
                Engine.Run(2.5f);
            }
        }

        [Fact]
        public void SectorTriggerBringsTheSquadStepByStepAndEachKillPaysItsYield()
        {
            StartRun();
            Player.Commands.Run("swipe right");
            EnemyGenerator generator = Find<EnemyGenerator>();
            // The expected spawn list comes from the first squad of the level data, flattened
            // stage by stage and step by step.
            EnemySquadData squad = generator.currentSquadDataHolder.Find(Player.LevelData.Squads[0]);
            List<string> spawned = new List<string>();
            List<int> expected = new List<int>(), paid = new List<int>();
            PlayerProgressionKeeper.Instance.OnEnemyRewards += (r1, r3) => paid.Add(r1);
            bool allDead = false;
            GamePlayEventManager.OnCondition += (c, p) => allDead |= c == GameConstants.StockConditions.DEATH_ALLENEMIES;
            // At most 400 × 0.1 = 40 s of simulated time before giving up.
            for (int i = 0; i < 400 && !allDead; i++)
            {
                Engine.Run(0.1f);
                // A copy is taken because killed enemies may leave the list while it is walked.
                // Skipping non-Alive members records each enemy once.
                foreach (EnemyBehaviourController member in generator.activeEnemies.ToArray())
                {
                    if (member.enemy.State != Warfare.State.Alive) continue;
                    spawned.Add(member.enemy.EnemyType + " " + member.enemy.EnemyTier);
                    // The yield is computed before the shot, while the enemy is still alive.
                    expected.Add(YieldFormulas.EnemyR1Yield(member.enemy));
                    Shoot(member.enemy, 1e4f, 1f);
                }
            }

            Assert.True(allDead);
            // Order matters: spawns must follow the stage and step order of the squad data.
            Assert.Equal(squad.stageData.SelectMany(s => s.stepData).Select(p => p.type + " " + p.chassisTier), spawned);
            Assert.Equal(expected, paid);
            Assert.Equal(spawned.Count, PlayerProgressionKeeper.Instance.EnemiesKilled);
        }

        [Fact]
        public void ShieldedBossLosesShieldFirstAndPaysItsRewardWhenKilled()
        {
            StartRun();
            List<string> names = new List<string>();
            // Names are only collected at stage 2, when the boss HUD shows the name.
            WarfareEventManager.OnBossEntering += (b, stage) => { if (stage == 2) names.Add(Find<BossHUD>().bossName.text); };
            GamePlayEventManager.TriggerTrigger(GameConstants.TriggerType.SPAWN_BOSS, new[] { "Corruptor" });
            Engine.Run(8f);
            Corruptor boss = Find<Corruptor>();
            Assert.Equal(new[] { "CORRUPTOR" }, names);
            float hull = boss.Hitpoint, shield = Shield(boss);
            Assert.True(shield > 0f);

            // Half the shield with no bypass must leave the hull untouched.
            Shoot(boss, shield / 2f, 0f);
            Assert.Equal(shield / 2f, Shield(boss), 3);
            Assert.Equal(hull, boss.Hitpoint);
            int before = PlayerProgressionKeeper.Instance.R1Collected;
            // 100000 exceeds any shield and hull, so this shot kills.
            Shoot(boss, 1e5f, 0f);
            Engine.Run(4f);

            PlayerProgressionKeeper keeper = PlayerProgressionKeeper.Instance;
            Assert.Equal(1, keeper.BossesKilled);
            Assert.Equal(YieldFormulas.BossR1Yield(boss), keeper.LastBossR1Yield);
            Assert.Equal(YieldFormulas.BossR3Yield(boss), keeper.LastBossR3Yield);
            // Only requires that at least the boss's yield was added to the collected R1.
            Assert.True(keeper.R1Collected - before >= keeper.LastBossR1Yield);
            Assert.Equal(keeper.LastBossR1Yield.ToString(), Find<BossHUD>().r1Amount.text);
        }
    }
}
