/*
 * Drives the menu scene from scene 1 through named buttons and checks the results in the
 * progression keeper, in labels and in the options. OpenMenu runs three seconds of frames and
 * asserts the menu is loaded before any click. Each Click sends OnClick to the object found by
 * name and then runs half a second of frames. Restart keeps SaveDir, so a second OpenMenu shows
 * only what was saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The menu scene as the player builds it, from scene 1 on, driven by clicks.</summary>
    public class MenuTests : GameTest
    {
        static void OpenMenu()
        {
            Player.Program.RegisterScenes();
            Application.LoadLevel(1);
            Engine.Run(3f);
            Assert.Equal(Player.SceneNames.Menu, Application.loadedLevelName);
        }

        static void Click(string name)
        {
            // A name that no object has gives null and then a NullReferenceException, so a wrong
            // name fails loudly. DontRequireReceiver only spares an object that has no OnClick
            // handler.
            GameObject.Find(name).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Engine.Run(0.5f);
        }

        /// <summary>Quits as the player does (saving) and starts again from scene 1 with the same save.</summary>
        void Restart()
        {
            // Quit must come before ResetWorld, which destroys every object and nulls the game's
            // singletons and static handlers. The same SaveDir is passed so that the save survives
            // the reset.
            Application.Quit();
            ResetWorld(SaveDir);
            OpenMenu();
        }

        /// <summary>
        /// The keeper is read afresh on every use because ResetWorld sets static instance fields to
        /// null. A cached keeper would be stale after Restart.
        /// </summary>
        static PlayerProgressionKeeper Keeper { get { return PlayerProgressionKeeper.Instance; } }

        [Fact]
        public void MainMenuOpensAScreenGoesBackAndExitsOnTheBackKey()
        {
            OpenMenu();
            Click("HangarButton");
            Assert.True(GameObject.Find("Hangar") != null && GameObject.Find("MainMenu") == null);
            Assert.True(Find<Idempotency>().UIOn);
            Click("HangarBack");
            Assert.True(GameObject.Find("MainMenu") != null && GameObject.Find("Resources") != null);
            // The key stays down for one step in the main menu, and that alone must request a
            // quit.
            Input.SetKey(KeyCode.Escape, true);
            Engine.Step();
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void UpgradeRaisesLevelAndTakesCoresIsRefusedPastTheCoresHeldAndIsKept()
        {
            OpenMenu();
            Click("HangarButton");
            Click("GatlingUpgrade");
            // The first click buys level 1 and leaves 500 cores. The bar shows 1 of 7 steps, and
            // the next price reads 1000.
            Assert.Equal(1, Keeper.Progression.GetUpgrade(Upgrade.UpgradeType.Gatling_Damage).Level);
            Assert.Equal(500, Keeper.Score.R1);
            // The precision argument 3 compares both values rounded to three decimals, about
            // 0.143.
            Assert.Equal(1f / 7f, Find<HangarMenu>().gatlingProgress.value, 3);
            Assert.Equal("1000", Find<HangarMenu>().gatlingPrice.text);

            // With 500 cores against a price of 1000, the click is refused: the level and the
            // cores stay as they were. Before the core doubler is unlocked the dialogue points to
            // it; after that, the approval window reports too few cores.
            Click("GatlingUpgrade");
            Assert.Equal(1, Keeper.Progression.GetUpgrade(Upgrade.UpgradeType.Gatling_Damage).Level);
            Assert.Equal(500, Keeper.Score.R1);
            Assert.Equal(Localization.Get("redirect_to_shop_for_core_doubler"), GameObject.Find("DialogueWindow").GetComponentInChildren<UILabel>().text);
            Keeper.Progression.CoreDoublerUnlocked = true;
            Click("GatlingUpgrade");
            Assert.Equal(Localization.Get("not_enough_cores"), GameObject.Find("ApprovalWindow").GetComponentInChildren<UILabel>().text);

            // After a quit and reload, the one upgrade and its cost are still in place.
            Restart();
            Assert.Equal(1, Keeper.Progression.GetUpgrade(Upgrade.UpgradeType.Gatling_Damage).Level);
            Assert.Equal(500, Keeper.Score.R1);
        }

        [Fact]
        public void PilotAidAndExchangeSpendShardsAndAreRefusedWhenShort()
        {
            OpenMenu();
            Click("HangarButton");
            Click("HacksTab");
            Click("PilotAidBuy");
            // Buying pilot aid leaves 35 shards and an increase amount of 4.
            Assert.Equal(35, Keeper.Score.R3);
            Assert.Equal(4, Keeper.Progression.ScoreMultiplierIncreaseAmount);

            // At 35 shards the 50-shard exchange is refused. Topping up by 15 to exactly 50 lets
            // it through, leaving 0 shards and 1150 cores, which the Cores label must also show.
            Click("Exchange50");
            Assert.Equal(35, Keeper.Score.R3);
            Assert.Equal(Localization.Get("redirect_to_shop"), GameObject.Find("DialogueWindow").GetComponentInChildren<UILabel>().text);
            Keeper.AddToBankR3(15);
            Click("Exchange50");
            Assert.Equal(0, Keeper.Score.R3);
            Assert.Equal(1150, Keeper.Score.R1);
            Assert.Equal("1150", GameObject.Find("Cores").GetComponent<UILabel>().text);
        }

        [Fact]
        public void OptionsReachTheirListenersAndSurviveASaveAndReload()
        {
            List<string> heard = new List<string>();
            // These handlers go onto static events. GameTest's Dispose nulls delegate fields, so
            // they do not outlive this test.
            UIManager.OnSoundVolumeChanged += (on, volume) => heard.Add("sound " + on + " " + volume);
            UIManager.OnMusicVolumeChanged += (on, volume) => heard.Add("music " + on + " " + volume);
            OpenMenu();
            Click("OptionsButton");
            // Clearing drops whatever opening the options screen reported, so only the clicks
            // below count.
            heard.Clear();
            Click("SoundToggle");
            Find<OptionsMenu>().musicVolume.value = 0.25f;
            Click("TurkishToggle");
            Click("BatterySavingToggle");
            Click("TutorialToggle");
            // Only the sound and music changes reach these listeners. The language, battery and
            // tutorial toggles must not add entries.
            Assert.Equal(new[] { "sound False 1", "music True 0.25" }, heard);
            Assert.Equal("GERİ", GameObject.Find("OptionsBack").GetComponent<UILabel>().text);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.True(PlayerPrefsDAO.Instance.GetLevelProgression().TutorialCompleted);

            // Resetting the frame rate first means that a 30 after Restart can only come from the
            // saved option, not from the value left behind.
            Application.targetFrameRate = -1;
            Restart();
            Assert.Equal(30, Application.targetFrameRate);
            // A Turkish label on the start button shows that the language choice was kept.
            Assert.Equal("BAŞLA", GameObject.Find("StartButton").GetComponent<UILabel>().text);
            Click("OptionsButton");
            OptionsMenu options = Find<OptionsMenu>();
            Assert.False(options.soundToggle.value);
            Assert.Equal(0.25f, options.musicVolume.value);
            Assert.True(options.turkishToggle.value && options.batterySavingToggle.value);
            Assert.False(options.tutorialToggle.value);
        }

        [Fact]
        public void SocialLeaderboardListsTheDummyRowsWithThePlayersRowAtItsHighestScore()
        {
            OpenMenu();
            // The highest score is set before the social screen opens, so the player's row is
            // built with it.
            Keeper.Score.HighestScore = 70000;
            Click("SocialButton");
            List<string> rows = new List<string>();
            LeaderboardRow you = null;
            // Enumerating a Transform walks its children in order, so rows gets the displayed
            // order.
            foreach (Transform child in Find<SocialMenu>().container)
            {
                LeaderboardRow row = child.GetComponent<LeaderboardRow>();
                rows.Add(row.rankLabel.text + row.nameLabel.text + " " + row.scoreLabel.text);
                if (row.nameLabel.text == "You") you = row;
            }
            // The player's 70000 must sit third, between 120000 and 60000, with the ranks numbered
            // from 1.
            Assert.Equal(new[] { "1.Ace 250000", "2.Viper 120000", "3.You 70000", "4.Falcon 60000", "5.Rookie 15000" }, rows);
            Assert.Equal(you.playerColor, you.playerBg.color);
            // The player's row uses the player colour for its background and hides its extra
            // background.
            Assert.False(you.extraBg.activeSelf);
        }
    }
}
