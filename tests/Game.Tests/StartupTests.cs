/*
 * Checks startup and services. The serializer should round-trip a StoreData record. Booting
 * through the splash and loader should reach the menu after 6.6 s of simulated time. A local game
 * server process should receive the initialize call and then the device's system info.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartupTests : GameTest
    {
        [Fact]
        public void SerializerSavesAndLoadsThroughItsBinder()
        {
            string file = Path.Combine(SaveDir, "record.bin");
            StoreData data = new StoreData();
            data.maxiShardPackSize = 777;
            new Serializer().SaveRecord(file, data);
            StoreData back = (StoreData)new Serializer().LoadRecord(file);
            Assert.Equal(777, back.maxiShardPackSize);
            // A field left at its default also survives the round trip.
            Assert.Equal(data.miniShardPackSize, back.miniShardPackSize);
        }

        [Fact]
        public void StartReachesTheMenuSceneThroughSplashInitializeLifeCycleAndLoader()
        {
            StartGame();
            Engine.Run(4.1f);
            // Boot writes DebugMode as 0; the default of -1 would mean the key was never written.
            Assert.Equal(0, PlayerPrefs.GetInt("DebugMode", -1));
            Assert.NotNull(Find<SceneLoader>());
            Engine.Run(2.5f);
            Assert.Equal(Player.SceneNames.Menu, Application.loadedLevelName);
            // The SceneLoader is still there after the menu loads.
            Assert.NotNull(Find<SceneLoader>());
        }

        [Fact]
        public void ServerAsksForSystemInfoAndTheProviderPostsTheDevice()
        {
            // The server process keeps its files under the save directory and is disposed when the
            // block ends.
            using (GameServerProcess server = new GameServerProcess(Path.Combine(SaveDir, "server")))
            {
                StartGame();
                // Steps the engine, with 10 ms real waits, for at most 3000 tries (about 30 s)
                // until the systemInfo request shows up in the log.
                for (int i = 0; i < 3000 && !server.Log.Exists(l => l.Contains("/m/pub/system/systemInfo")); i++)
                {
                    Engine.Step();
                    System.Threading.Thread.Sleep(10);
                }
                lock (server.Log)
                {
                    // The initialize reply asks for system info. The provider then posts the
                    // device model, and the server answers SUCCESS.
                    Assert.Contains(server.Log, l => l.Contains("/m/pub/system/initialize") && l.Contains("REQUIRES_SYS_INFO"));
                    Assert.Contains(server.Log, l => l.Contains("/m/pub/system/systemInfo") && l.Contains(SystemInfo.deviceModel) && l.Contains("SUCCESS"));
                }
            }
        }
    }
}
