using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartupTests : GameTest
    {
        [Fact]
        public void SplashAsksForSceneOneAfterFourSeconds()
        {
            StartGame();
            Engine.Run(3.9f);
            Assert.Equal(0, Application.loadedLevel);
            Engine.Run(0.2f);
            Assert.Equal(Player.SceneNames.Initial, Application.loadedLevelName);
        }

        [Fact]
        public void SerializerSavesAndLoadsThroughItsBinder()
        {
            string file = Path.Combine(SaveDir, "record.bin");
            StoreData data = new StoreData();
            data.maxiShardPackSize = 777;
            new Serializer().SaveRecord(file, data);
            StoreData back = (StoreData)new Serializer().LoadRecord(file);
            Assert.Equal(777, back.maxiShardPackSize);
            Assert.Equal(data.miniShardPackSize, back.miniShardPackSize);
        }
    }
}
