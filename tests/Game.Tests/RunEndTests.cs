/*
 * Covers the money side and the end of a run. This includes core pickups and the core doubler,
 * timed boosts, the headstart offer, revive pricing, banking at level finish, and the death,
 * revive, results and new-run flow. Tests either open the action scene and let simulated time run,
 * or build only scene 1 and call the keeper and booster directly. The expected numbers assume a
 * fresh save holding 1000 cores (R1) and 50 shards (R3): collecting 5 and 1 gives 1005 and 51.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RunEndTests : GameTest
    {
        static string Text(string label)
        {
            // Throws a NullReferenceException, failing the test, when no object has that name.
            return GameObject.Find(label).GetComponent<UILabel>().text;
        }

        /// <summary>Crash damage past the hull, then the explosion, the slow-down and the wait before the offer.</summary>
        static void KillShip()
        {
            WarfareEventManager.TriggerGameEntityCollision(Player.ActionScene.Ship.GetComponent<Gunship>(), 1e6f, Vector3.zero, Vector3.zero);
            Engine.Run(4f);
        }

        [Fact]
        public void CollectedCoresAddToTheRunAndTwiceWithTheDoubler()
        {
            OpenScene();
            int taken = 0;
            // Counts every pickup event, so the expected totals come from what the run actually
            // spawned rather than a fixed number.
            CollectibleEventManager.OnR1Collected += amount => taken += amount;
            Engine.Run(2f);
            PlayerProgressionKeeper keeper = PlayerProgressionKeeper.Instance;
            Assert.True(taken > 0);
            Assert.Equal(taken, keeper.R1Collected);
            Assert.Equal(taken.ToString(), Text("r1"));

            // From here each pickup counts twice. For example, 7 cores before and 3 after give
            // R1Collected = 7 + 2 * 3 = 13.
            keeper.Progression.CoreDoublerUnlocked = true;
            int before = taken;
            taken = 0;
            Engine.Run(1.5f);
            Assert.True(taken > 0);
            Assert.Equal(before + 2 * taken, keeper.R1Collected);
        }

        [Fact]
        public void TimedBoostEndsAfterItsDurationOrWithTheLevel()
        {
            Engine.Build(Player.InitialScene.Build);
            List<float> ended = new List<float>();
            Booster.Instance.OnMagnetBoostEnd += enhancement => ended.Add(Time.time);
            float start = Time.time;
            Booster.Instance.TriggerBoost(new Boost(Boost.BoostType.Magnet, Boost.BoostLifeSpan.Time_Limited, 1f, 2f));
            Engine.Run(3f);
            // Over 3 s the boost ends once, about 2 s after it starts; the range allows for frame
            // steps.
            Assert.Single(ended);
            Assert.InRange(ended[0] - start, 1.95f, 2.1f);
            // The level's timers are dropped when it finishes, so its boosts end there.
            Booster.Instance.TriggerBoost(new Boost(Boost.BoostType.Magnet, Boost.BoostLifeSpan.Time_Limited, 1f, 2f));
            GameManager.TriggerLevelFinished(false);
            // The second boost ends at once on level finish, with no time run.
            Assert.Equal(2, ended.Count);
        }

        [Fact]
        public void HeadstartOfferedAtTheStartLaunchesTheHeadstart()
        {
            OpenScene();
            // Sets a best milestone of 2 before any time runs, ahead of the headstart offer.
            PlayerProgressionKeeper.Instance.Score.MaxMilestoneReached = 2;
            bool launched = false;
            LevelCreationEventManager.OnHeadstartUpdate += active => launched = active;
            Engine.Run(1f);
            Player.Commands.Run("click headstartButton");
            Assert.True(launched);
            // The headstart took 5 of the save's 50 shards.
            Assert.Equal(45, PlayerProgressionKeeper.Instance.Score.R3);
            Assert.Null(GameObject.Find("headstartButton"));
            // The headstart widens the camera to 75 over 2 s.
            Engine.Run(2.1f);
            // Checked after 2.1 s, so the 2 s widening is over.
            Assert.Equal(75f, Camera.main.fieldOfView);
        }

        [Fact]
        public void RevivePriceRisesAsTheCodeSaysAndIsRefusedWhenShardsAreShort()
        {
            Engine.Build(Player.InitialScene.Build);
            PlayerProgressionKeeper keeper = PlayerProgressionKeeper.Instance;
            keeper.OnLevelStarted();
            Booster booster = Booster.Instance;
            // The first offer a run (ReviveScreen.reviveOffersShown) is the free one of Score.R4; then the price follows ReviveCount.
            ReviveScreen.reviveOffersShown = 1;
            // The first offer of the run costs 0, and that revive succeeds.
            Assert.Equal(0, booster.DetermineRevivePrice());
            Assert.True(booster.Revive());
            ReviveScreen.reviveOffersShown = 2;
            keeper.Milestone = 3;
            // The second offer at milestone 3 costs 30, which leaves 50 - 30 = 20 shards after the
            // revive.
            Assert.Equal(30, booster.DetermineRevivePrice());
            Assert.True(booster.Revive());
            Assert.Equal(20, keeper.Score.R3);
            // 10 * (3 + 1 * 1.23^2 * (0.25 + 0.2)) = 36.8
            Assert.Equal(36, booster.DetermineRevivePrice());
            // 36.8 shows as 36, so the price is truncated. With 20 shards against 36, the revive
            // is refused, no shards are taken, and the price does not rise.
            Assert.False(booster.Revive());
            Assert.Equal(20, keeper.Score.R3);
            Assert.Equal(36, booster.DetermineRevivePrice());
        }

        [Fact]
        public void FinishingARunBanksTheCurrenciesAndKeepsOnlyTheHigherScore()
        {
            Engine.Build(Player.InitialScene.Build);
            PlayerProgressionKeeper keeper = PlayerProgressionKeeper.Instance;
            keeper.OnLevelStarted();
            CollectibleEventManager.TriggerR1Collected(5);
            CollectibleEventManager.TriggerR3Collected(1);
            GameManager.TriggerLevelFinished(false);
            PlayerScore saved = PlayerPrefsDAO.Instance.GetScore();
            // 1000 + 5 cores and 50 + 1 shards are banked when the level finishes.
            Assert.Equal(1005, saved.R1);
            Assert.Equal(51, saved.R3);
            Assert.Equal(125, saved.HighestScore);

            keeper.OnLevelStarted();
            CollectibleEventManager.TriggerR1Collected(1);
            GameManager.TriggerLevelFinished(false);
            saved = PlayerPrefsDAO.Instance.GetScore();
            // The second run adds its core to the bank (1005 + 1), but its lower score leaves
            // HighestScore at 125.
            Assert.Equal(1006, saved.R1);
            Assert.Equal(125, saved.HighestScore);
        }

        [Fact]
        public void DeathOffersReviveAndDecliningEndsInResultsThenANewRun()
        {
            OpenScene();
            Engine.Run(2f);
            KillShip();
            // Score.R4 starts at one free revive a run.
            Assert.Equal("FREE REVIVE", Text("ReviveButton"));
            Player.Commands.Run("click ReviveButton");
            Engine.Run(1f);
            Assert.Null(GameObject.Find("ReviveScreen"));
            // The free revive closes the screen and brings the ship back to Alive.
            Assert.Equal(Warfare.State.Alive, Player.ActionScene.Ship.GetComponent<Gunship>().State);

            PlayerProgressionKeeper keeper = PlayerProgressionKeeper.Instance;
            KillShip();
            // Shards from the current run and from the save count together; the paid revive takes
            // its price out of that combined pool.
            int price = Booster.Instance.DetermineRevivePrice(), shards = keeper.R3Collected + keeper.Score.R3;
            Assert.True(price > 0);
            Assert.Equal("REVIVE FOR " + price + " SHARDS", Text("ReviveButton"));
            Player.Commands.Run("click ReviveButton");
            Assert.Equal(shards - price, keeper.R3Collected + keeper.Score.R3);

            Engine.Run(1f);
            KillShip();
            // Declining leads first to the missions result panel, then to the run results.
            Player.Commands.Run("click ReviveCancel");
            Engine.Run(1f);
            Assert.NotNull(GameObject.Find("ResultScavengerDescription"));
            Player.Commands.Run("click ToRunResults");
            Engine.Run(1f);
            Assert.Equal(keeper.R1Collected.ToString(), Text("ResultsCores"));
            Assert.Equal(keeper.LevelScore.ToString("n0", CultureInfo.InvariantCulture), Text("ResultsScore"));
            PlayerScore saved = PlayerPrefsDAO.Instance.GetScore();
            // The results match the run, and its cores are banked on top of the starting 1000.
            Assert.Equal(1000 + keeper.R1Collected, saved.R1);
            Assert.Equal(keeper.LevelScore, saved.HighestScore);

            Player.Commands.Run("click ResultsNewRun");
            Engine.Run(4f);
            Assert.Equal(Player.SceneNames.Action, Application.loadedLevelName);
            Assert.Null(GameObject.Find("ResultsPanel"));
            // The new run reloads the action scene; its loading screen shows the localized tip for
            // the last tip index.
            Assert.Equal(2, keeper.NumberOfRuns);
            Assert.Equal(UIUtility.NguiLocalize("tip_" + keeper.LastTipShown), Find<TipsScreenReverse>().tipLabel.text);
        }
    }
}
