/*
 * Checks the mission system and the first-run tutorial by driving the game as a player would. Each
 * test boots through StartGame and advances simulated time with Engine.Run. It then clicks UI
 * objects by name or fires game events directly, and asserts on the MissionSystem and
 * PlayerProgressionKeeper singletons. Saving is checked by calling ResetWorld(SaveDir), starting
 * again and reading the state back. The timings carry meaning: 4.1 s reaches scene 1, and 6.6 s is
 * enough for the menu to be clickable.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MissionAndTutorialTests : GameTest
    {
        /// <summary>
        /// The Instance is read on every access rather than cached, so after ResetWorld these
        /// return the rebuilt singletons.
        /// </summary>
        static MissionSystem Missions { get { return MissionSystem.Instance; } }
        static PlayerProgressionKeeper Keeper { get { return PlayerProgressionKeeper.Instance; } }

        /// <summary>The start up to scene 1, where the kept GameData object sets up the missions.</summary>
        static void StartToInitialScene()
        {
            StartGame();
            // At 4.1 s the scene loader exists; StartupTests shows that the menu scene follows 2.5
            // s later.
            Engine.Run(4.1f);
        }

        [Fact]
        public void MissionsMenuSkipTakesTheShardsAndOffersShardsWhenShort()
        {
            StartGame();
            Engine.Run(6.6f);
            Player.Commands.Run("click MissionsButton");
            Engine.Run(1f);
            Assert.Equal("COLLECT 20 CORES", GameObject.Find("ScavengerDescription").GetComponent<UILabel>().text);
            // The scavenger mission's skip costs 100 shards, against the 50 a fresh save holds.
            Assert.Equal("100", GameObject.Find("ScavengerSkipPrice").GetComponent<UILabel>().text);

            // With 50 shards against a price of 100, the skip takes nothing: the shards stay at
            // 50, the mission stays StandBy, and the purchase window opens instead.
            Player.Commands.Run("click ScavengerSkip");
            Engine.Run(0.5f);
            Assert.Equal(50, Keeper.Score.R3);
            Assert.Equal(Mission.MissionStatus.StandBy, Missions.ActiveScavengerMission.Status);
            Assert.NotNull(GameObject.Find("MissionsPurchaseWindow"));

            Player.Commands.Run("click PurchaseNo");
            // Raising the balance to 130 lets the second skip go through: 130 - 100 = 30 are left.
            Keeper.Score.R3 = 130;
            Player.Commands.Run("click ScavengerSkip");
            Engine.Run(1f);
            Assert.Equal(30, Keeper.Score.R3);
            Assert.Equal(Mission.MissionStatus.Completed, Missions.ActiveScavengerMission.Status);
            // A completed mission swaps its skip button for the completed marker.
            Assert.Null(GameObject.Find("ScavengerSkip"));
            Assert.NotNull(GameObject.Find("ScavengerCompleted"));
        }

        [Fact]
        public void FirstRunPlaysTheTutorialAndItsSavedCompletionKeepsItFromTheNextRun()
        {
            StartToRun();
            // A fresh save's first run starts with the tutorial and its swipe hint.
            Assert.True(Keeper.TutorialActive);
            Assert.NotNull(GameObject.Find("SwipeHint"));
            Player.Commands.Run("swipe left");
            // After the swipe and 12 s, the tutorial has moved on to its core hint.
            Engine.Run(12f);
            Assert.NotNull(GameObject.Find("CoreHint"));

            // The end screen's timer ends the tutorial so.
            GameManager.TriggerTutorialCompleted();
            Engine.Run(0.1f);
            Assert.Null(Find<TutorialUI>());
            // Completion is written through PlayerPrefsDAO, which is what the second run reads.
            Assert.True(PlayerPrefsDAO.Instance.GetLevelProgression().TutorialCompleted);

            // The save directory survives the reset, so the second run loads the completed
            // tutorial and shows no tutorial UI.
            ResetWorld(SaveDir);
            StartToRun();
            Assert.False(Keeper.TutorialActive);
            Assert.Null(Find<TutorialUI>());
        }

        /// <summary>The start, then the menu's start button, up to the tutorial's swipe hint on a first run.</summary>
        static void StartToRun()
        {
            StartGame();
            Engine.Run(6.6f);
            Player.Commands.Run("click StartButton");
            Engine.Run(10f);
        }

        [Fact]
        public void MissionLineBecomesItsMissionAndTheGoalScalesWithTheCycle()
        {
            // With a fresh save at cycle 0, the first warlord mission counts any enemy kill,
            // cumulatively, with a goal of 5.
            StartToInitialScene();
            MissionInfo warlord = Missions.ActiveWarlordMission.Info;
            Assert.Equal(Mission.Variable.EnemyAny, warlord.Variable);
            Assert.Equal(Mission.Lifetime.Cumulative, warlord.LifetimeType);
            Assert.Equal("mission_destroy_enemies", warlord.DescKey);
            Assert.Equal(5, Missions.ActiveWarlordMission.Goal);

            MissionProgression progression = Keeper.MissionProgression;
            progression.Cycle = 3;
            // Moves each of the three mission lines to index 1 at cycle 3. RefreshForTest rebuilds
            // the active missions from these values.
            progression.ScavengerMission = progression.SurvivorMission = progression.WarlordMission = 1;
            Missions.RefreshForTest();
            warlord = Missions.ActiveWarlordMission.Info;
            Assert.Equal(Mission.Variable.Enemy, warlord.Variable);
            Assert.Equal(Mission.Weapon.Gatling, warlord.WeaponType);
            Assert.Equal(Warfare.EnemyType.Wingbot, warlord.EnemyType);
            // (0.95 + 0.05 * cycle) * 2000
            Assert.Equal(2200, Missions.ActiveSurvivorMission.Goal);
        }

        [Fact]
        public void KillOrCollectionAdvancesOnlyTheMissionsThatCountIt()
        {
            StartToInitialScene();
            // Starts the level before the pickup and kill events are fired at the missions.
            GameManager.TriggerLevelStarted();
            CollectibleEventManager.TriggerR1Collected(4);
            // Four cores advance only the scavenger mission.
            Assert.Equal(4, Missions.ActiveScavengerMission.TrackedValue);
            Assert.Equal(0, Missions.ActiveWarlordMission.TrackedValue);

            // An enemy death with null objects and a Gatling weapon is enough to count as a kill.
            // The warlord mission and the survivor mission each advance by 1, and the scavenger
            // stays at 4.
            WarfareEventManager.TriggerEnemyDying(null, Vector3.zero, Quaternion.identity, 0, Warfare.CauseOfDeath.Continuous_Damage, null, Warfare.WeaponType.Gatling_Normal, null);
            Assert.Equal(1, Missions.ActiveWarlordMission.TrackedValue);
            Assert.Equal(4, Missions.ActiveScavengerMission.TrackedValue);
            Assert.Equal(1, Missions.ActiveSurvivorMission.TrackedValue);
        }

        [Fact]
        public void CompletingAllThreeRaisesTheRankAndTheNextMissionsSurviveARestart()
        {
            StartToInitialScene();
            GameManager.TriggerLevelStarted();
            Missions.ActiveScavengerMission.ForceComplete();
            Missions.ActiveSurvivorMission.ForceComplete();
            // Two of the three completions leave the multiplier at 1; the third raises it to 2.
            Assert.Equal(1, Keeper.Progression.Multiplier);
            Missions.ActiveWarlordMission.ForceComplete();
            Assert.Equal(2, Keeper.Progression.Multiplier);

            // Finishing the level moves the scavenger line on to index 1.
            GameManager.TriggerLevelFinished(false);
            Assert.Equal(1, Missions.ActiveScavengerMission.Info.ActiveMission);

            ResetWorld(SaveDir);
            StartToInitialScene();
            // After a restart from the same save, the raised multiplier and the next scavenger
            // mission (shards, in StandBy) are still there.
            Assert.Equal(2, Keeper.Progression.Multiplier);
            Assert.Equal("mission_collect_shards", Missions.ActiveScavengerMission.DescKey);
            Assert.Equal(Mission.MissionStatus.StandBy, Missions.ActiveScavengerMission.Status);
        }
    }
}
