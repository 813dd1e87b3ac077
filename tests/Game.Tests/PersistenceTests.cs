using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PersistenceTests : GameTest
    {
        [Fact]
        public void PlayerPrefsDaoStoresAndReadsBackAProgressionUnderItsJsonKeys()
        {
            PlayerProgression progression = new PlayerProgression(true);
            progression.CoreDoublerUnlocked = true;
            progression.GatlingDamage.Level = 3;
            PlayerPrefsDAO.Instance.Insert(progression);

            string json = PlayerPrefs.GetString("player_progression");
            Assert.Contains("\"coreDoublerUnlocked\":true", json);
            PlayerProgression back = PlayerPrefsDAO.Instance.GetProgression();
            Assert.True(back.CoreDoublerUnlocked);
            Assert.Equal(3, back.GatlingDamage.Level);
            Assert.Equal(progression.HashData(), back.HashData());
        }
    }
}
