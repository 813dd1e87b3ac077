/*
 * Drives the shop UI through the billing plugin's static answer flag and call log, then checks
 * shard counts, gift flags, saved progress and analytics records. Shared static state is reset in
 * the constructor, and each test starts the game and opens the shop before buying.
 */
using Android;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The black market: the menu's shop buying through the billing stand-in.</summary>
    public class StoreTests : GameTest
    {
        public StoreTests()
        {
            // The plugin's answer flag, its call log and the analytics records are static, so each
            // test clears them to start from an unpaid answer and empty logs.
            BillingPlugin.AnswerPaid = false;
            BillingPlugin.Calls.Clear();
            Umeng.GA.Records.Clear();
        }

        /// <summary>Starts the game, waits for the menu and opens the shop from the main panel.</summary>
        static void OpenShop()
        {
            StartGame();
            // Seven seconds of frames let the start sequence reach the menu before the shop button
            // is looked up.
            Engine.Run(7f);
            Click("ShopButton");
            Engine.Run(0.5f);
        }

        static void Click(string name)
        {
            // If no object has this name, Find returns null and the test fails here.
            GameObject.Find(name).SendMessage("OnClick");
        }

        static int Shards
        {
            get { return PlayerProgressionKeeper.Instance.Score.R3; }
        }

        [Fact]
        public void UnpaidAnswerAndStorePurchaseOutsideDebugModeGrantNothing()
        {
            OpenShop();
            Assert.Equal("2元", GameObject.Find("MiniShardPackPrice").GetComponent<UILabel>().text);
            Assert.Equal("1元", GameObject.Find("Gift1Price").GetComponent<UILabel>().text);
            Assert.Equal("5元", GameObject.Find("HeadstartPackPrice").GetComponent<UILabel>().text);
            int shards = Shards;

            Click("MiniShardPackBuy");
            // The revive and mission-skip prompts buy through Store.PurchaseItem, which grants only in DebugMode.
            Store.Instance.PurchaseItem(IAPType.reclaim_01_shard_maxi_pack.ToString(), 1);

            // A single entry shows the direct PurchaseItem call made no billing call.
            Assert.Equal(new[] { "Buy pack2 -> unpaid" }, BillingPlugin.Calls);
            Assert.Equal(shards, Shards);
            Assert.DoesNotContain(Umeng.GA.Records, r => r.StartsWith("Pay"));
        }

        [Fact]
        public void PaidAnswerDeliversAShardPackSavesItAndAGiftSetsItsFlag()
        {
            OpenShop();
            int shards = Shards;
            // The finally block restores the unpaid answer even when an assertion throws.
            BillingPlugin.AnswerPaid = true;
            try
            {
                Click("MiniShardPackBuy");
                // With 500 shards before, a paid mini pack must leave 620, both in memory and in
                // the saved score.
                Assert.Equal(shards + 120, Shards);
                Assert.Equal(shards + 120, PlayerPrefsDAO.Instance.GetScore().R3);
                Assert.Contains("Pay(2, 移动, 120)", Umeng.GA.Records);

                Click("Gift1Buy");
                Assert.True(PlayerProgressionKeeper.Instance.Progression.GiftUnlocked1);
                Assert.True(PlayerPrefsDAO.Instance.GetProgression().GiftUnlocked1);
                Assert.Equal(new[] { "Buy pack2 -> paid", "Buy gift1 -> paid" }, BillingPlugin.Calls);
            }
            finally
            {
                BillingPlugin.AnswerPaid = false;
            }
        }
    }
}
