/*
 * Checks the developer tools against the fresh world that GameTest builds for each test. The tools
 * covered are refreshing test data from a local server process, copying weapon stats between two
 * controllers through a file, scanning one obstacle into a grid, and the F6 key under the
 * DebugMode preference. Each test builds its inputs in code or under SaveDir, drives the engine by
 * steps, runs or an OnClick message, and then asserts on the singletons and components it can
 * reach.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The developers' tools: the test-data tester, the DebugMode keys, the road-block scanner, the weapon-stat files.</summary>
    public class DebugToolTests : GameTest
    {
        [Fact]
        public void RefreshTestDataReplacesTheUpgradeShopWithTheServersAnswer()
        {
            // The server's stored data: this device, and test data of a shop whose core prices are 321
            // and a progression at multiplier 3.
            string data = Directory.CreateDirectory(Path.Combine(SaveDir, "server")).FullName;
            // The device list holds a single entry, keyed by this machine's identifier, with an
            // empty record.
            File.WriteAllText(Path.Combine(data, "devices.json"), "{\"" + SystemInfo.deviceUniqueIdentifier + "\": {}}");
            PlayerProgression progression = new PlayerProgression();
            progression.Multiplier = 3;
            string shop = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "UpgradeShop.json"));
            // The regex turns every "amount": followed by digits in the bundled shop file into
            // 321. The assertion before the click shows that the loaded shop still holds another
            // value, so a 321 afterwards can only come from the refreshed data.
            File.WriteAllText(Path.Combine(data, "upgrades.json"), "{\"upgradeShop\": " + Regex.Replace(shop, "\"amount\": \\d+", "\"amount\": 321")
                + ", \"playerProgression\": " + Json(progression) + "}");

            // Disposing kills the server process, so it also stops when an assertion throws.
            using (new GameServerProcess(data))
            {
                Player.Program.RegisterScenes();
                Application.LoadLevel(1); // keeps GameData and MissionDefinitions
                Application.LoadLevel(Player.DebugScenes.TestData);
                Assert.NotEqual(321, GameData.Instance.UpgradeShop.GatlingDamageUpgrades[0].Cost.amount);

                GameObject.Find("RefreshTestData").SendMessage("OnClick");
                UISprite background = Find<TesterButton>().buttonBackground;
                // The loop stops once the button is no longer yellow, or after 500 passes of one
                // step plus a 10 ms sleep (at least 5 seconds). The sleep gives the separate
                // server process real time to answer. If the loop runs out while the button is
                // still yellow, the green assertion fails.
                for (int i = 0; i < 500 && background.color == Color.yellow; i++)
                {
                    Engine.Step();
                    System.Threading.Thread.Sleep(10);
                }

                Assert.Equal(Color.green, background.color);
                Assert.Equal(321, GameData.Instance.UpgradeShop.GatlingDamageUpgrades[0].Cost.amount);
                Assert.Equal(3, PlayerProgressionKeeper.Instance.Progression.Multiplier);
                Assert.Equal(2, MissionSystem.Instance.ActiveScavengerMission.Info.ActiveMission);
            }
        }

        /// <summary>
        /// The stats are written by a boss controller and read back by an enemy controller.
        /// Comparing their JSON text checks every serialized field of a tier at once.
        /// </summary>
        [Fact]
        public void WeaponStatsWrittenByOneControllerReadBackEqualIntoAnother()
        {
            string file = Path.Combine(SaveDir, "weapons.txt");
            BossWeaponController boss = new GameObject("Boss").AddComponent<BossWeaponController>();
            boss.weaponBaseStatsTier1 = Stats(1f);
            boss.weaponBaseStatsTier2 = Stats(2f);
            boss.weaponBaseStatsTier3 = Stats(3f);
            boss.Serialize(file);

            EnemyWeaponController enemy = new GameObject("Enemy").AddComponent<EnemyWeaponController>();
            enemy.DeSerialize(file);

            Assert.Equal(Json(boss.weaponBaseStatsTier1), Json(enemy.weaponBaseStatsTier1));
            Assert.Equal(Json(boss.weaponBaseStatsTier3), Json(enemy.weaponBaseStatsTier3));
        }

        [Fact]
        public void ScannerRoomMarksTheCellsAnObstacleCovers()
        {
            // A 20-unit box standing on the floor in the middle of the block: cell x 4, y 0, z 4.
            GameObject rock = Engine.CreatePrefab("Rock");
            rock.AddComponent<BoxCollider>().size = new Vector3(20f, 20f, 20f);
            ObstaclePart part = new ObstaclePart();
            part.prefab = rock;
            part.localPosition = new Vector3(0f, 12.5f, 0f);
            part.localRotation = Quaternion.identity;
            RoadBlockType block = new RoadBlockType();
            block.obstacles.Add(part);

            ScannerRoom scanner = new GameObject("ScannerRoom").AddComponent<ScannerRoom>();
            Grid grid = scanner.DoTest(block);

            // The grid is read both on the scanner and on the returned Grid. Assert.Single with
            // true demands that exactly one entry of the returned data is set, so the box may mark
            // no neighbouring cell.
            Assert.True(scanner.grid[4, 0, 4]);
            Assert.Single(grid.data, true);
            // After the scan, no object with this name may be left in the scene.
            Assert.Null(GameObject.Find("RoadBlockScan_SafeToDelete"));
        }

        [Fact]
        public void F6InDebugModeRaisesTheShipsHullBy50()
        {
            Player.Program.RegisterScenes();
            Application.LoadLevel(1);
            Application.LoadLevel(Player.SceneNames.Action);
            // One second of frames lets the action scene start before the ship is looked up.
            Engine.Run(1f);
            Gunship ship = Find<Gunship>();
            WarfareEventManager.TriggerGameEntityCollision(ship, 200f, Vector3.zero, Vector3.zero);
            // The hull is read after the hit, so both later checks compare against the damaged
            // value.
            float hull = ship.Hitpoint;

            // Without the DebugMode preference, the key press must leave the hull unchanged.
            PressF6();
            Assert.Equal(hull, ship.Hitpoint);

            PlayerPrefs.SetInt("DebugMode", 1);
            // The same press, now with DebugMode set to 1, must add exactly 50.
            PressF6();
            Assert.Equal(hull + 50f, ship.Hitpoint);
        }

        /// <summary>
        /// Holds F6 down for exactly one step and releases it for the next, so each call is a
        /// single press and the key is up again before the next call.
        /// </summary>
        static void PressF6()
        {
            Input.SetKey(KeyCode.F6, true);
            Engine.Step();
            Input.SetKey(KeyCode.F6, false);
            Engine.Step();
        }

        /// <summary>
        /// Scales each tier's values by its number: gatling range ×10, laser damage rate ×20,
        /// pounder range ×40. Tier 3, for example, gives 30, 60 and 120, so no two tiers serialize
        /// alike and a mixed-up tier would show in the JSON.
        /// </summary>
        static WeaponStats Stats(float tier)
        {
            GatlingStats gatling = new GatlingStats();
            gatling.range = tier * 10f;
            LaserStats laser = new LaserStats();
            laser.laserDamageRate = tier * 20f;
            PounderStats pounder = new PounderStats();
            pounder.range = tier * 40f;
            return new WeaponStats(gatling, laser, pounder);
        }

        static string Json(object o)
        {
            // The same writer builds the progression stored for the server and the strings
            // compared in the weapon test.
            return Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(o);
        }
    }
}
