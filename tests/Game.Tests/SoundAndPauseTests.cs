/*
 * Covers audio, music choice, pausing and leaving a run. Open loads the given scene and runs a
 * second of time. Source searches every AudioSource the engine holds for one playing a clip of the
 * given name, and Playing turns that into a yes or no. RunDistance uses the moving anchor's z as
 * the run's progress, so an unchanged value means the run is held still.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SoundAndPauseTests : GameTest
    {
        /// <summary>Scene 1's kept objects, a save whose tutorial is done, then the given scene.</summary>
        static void Open(string scene)
        {
            OpenScene(scene);
            Engine.Run(1f);
        }

        static AudioSource Source(string clip)
        {
            return Engine.AllGameObjects.SelectMany(g => g.GetComponents<AudioSource>())
                .FirstOrDefault(s => s.isPlaying && s.clip.name == clip);
        }

        static bool Playing(string clip)
        {
            return Source(clip) != null;
        }

        static float RunDistance
        {
            get { return Player.ActionScene.MovingAnchor.transform.position.z; }
        }

        [Fact]
        public void ButtonSoundTakesAChannelAtTheSavedVolumeAndSoundOffSilencesIt()
        {
            // The volume is set before the scene opens, and the loaded scene applies it to the
            // listener.
            PlayerPreferences.Instance.Data.SoundVolume = 0.4f;
            Open(Player.SceneNames.Menu);
            // Compared to 3 decimal places.
            Assert.Equal(0.4f, AudioListener.volume, 3);

            Player.Commands.Run("click OptionsButton");
            // The click plays on a pooled object named "Audio Channel…".
            Assert.StartsWith("Audio Channel", Source("UIClick").name);
            Engine.Run(1f);
            Player.Commands.Run("click SoundToggle");
            // The sound toggle sets the listener volume to 0.
            Assert.Equal(0f, AudioListener.volume);
        }

        [Fact]
        public void EachRunPlaysAnotherTrackThanTheLastAndKeepsIt()
        {
            Open(Player.SceneNames.Action);
            string last = null;
            for (int run = 0; run < 4; run++)
            {
                // The session stores the starting point last chosen. When its intro is empty, the
                // loop plays directly.
                var played = (MusicAndBgHandler.MusicPackage.StartingPoint)Session.Instance.Get("MUSIC_LASTPLAYED");
                Assert.True(Playing(played.intro != string.Empty ? played.intro : played.loop));
                // Reloading the action scene four times picks a different loop each time from the
                // one before.
                Assert.NotEqual(last, played.loop);
                last = played.loop;
                Application.LoadLevel(Player.SceneNames.Action);
                Engine.Run(1f);
            }
        }

        [Fact]
        public void PauseHoldsTheRunStillUntilTheResumeCountdownHasRun()
        {
            Open(Player.SceneNames.Action);
            Engine.Run(5f);
            int hits = 0;
            WarfareEventManager.OnPlayerShieldHit += (p, w) => hits++;
            Player.Commands.Run("click PauseButton");
            Engine.Run(0.5f);
            // The distance is recorded once the pause has settled, half a second after the click.
            float z = RunDistance;
            Assert.True(Player.ActionScene.PauseScreen.activeSelf);
            Assert.NotEqual("", GameObject.Find("BestScore").GetComponent<UILabel>().text);
            Assert.False(Player.ActionScene.Ship.GetComponentInChildren<Animator>().enabled);
            // While paused, the ship's animator is off and the engine sound has stopped.
            Assert.False(Playing("Player_Engine"));

            Player.Commands.Run("click ResumeButton");
            Assert.False(Player.ActionScene.PauseScreen.activeSelf);
            Engine.Run(3f);
            // For 3 s after resuming, the countdown holds the anchor still and no shield hits
            // land.
            Assert.Equal(z, RunDistance);
            Assert.Equal(0, hits);
            Assert.NotNull(GameObject.Find("ResumeScreen"));
            Engine.Run(1f);
            Assert.Null(GameObject.Find("ResumeScreen"));
            // After the fourth second the countdown is gone, the run moves again and the engine
            // sound is back.
            Assert.True(RunDistance > z);
            Assert.True(Playing("Player_Engine"));
        }

        [Fact]
        public void GoingToTheBackgroundPausesTheRunAndComingBackShowsTheCountdown()
        {
            Open(Player.SceneNames.Action);
            Player.Commands.Run("background");
            float z = RunDistance;
            Engine.Run(1f);
            // Going to the background pauses the run at once, with no click.
            Assert.Equal(z, RunDistance);
            Player.Commands.Run("foreground");
            // Coming back shows the countdown rather than resuming immediately.
            Assert.NotNull(GameObject.Find("ResumeScreen"));
            Engine.Run(4f);
            Assert.True(RunDistance > z);
        }

        [Fact]
        public void ExitRunBanksTheCoresAndReturnsToTheMenu()
        {
            Open(Player.SceneNames.Action);
            Engine.Run(3f);
            Assert.True(PlayerProgressionKeeper.Instance.R1Collected > 0);
            Player.Commands.Run("click PauseButton");
            Engine.Run(0.5f);
            Player.Commands.Run("click ExitRunButton");
            // The cores are already banked above the starting 1000 when the exit is clicked,
            // before the menu loads. The loading tip shows the localized text for the last tip
            // index.
            Assert.True(PlayerPrefsDAO.Instance.GetScore().R1 > 1000);
            Assert.Equal(UIUtility.NguiLocalize("tip_" + PlayerProgressionKeeper.Instance.LastTipShown), GameObject.Find("Tip").GetComponent<UILabel>().text);
            Engine.Run(4f);
            Assert.Equal(Player.SceneNames.Menu, Application.loadedLevelName);
        }
    }
}
