// Stand-in for the Android billing plugin that PluginManager reaches through
// AndroidJavaClass("com.lanveren.ReclaimPart1.egame.MainActivity").CallStatic<AndroidJavaObject>("getInstance").
// The Java plugin answered a purchase by UnitySendMessage to Store's OnPurchaseSucceeded / OnPurchaseFaile;
// this one answers unpaid unless a test sets AnswerPaid. "Exit" quits as the back key should.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Android
{
    public class BillingPlugin : AndroidJavaObject
    {
        /// <summary>The channel-0 activity class, the only one PluginManager reaches (its channel is fixed at 0).</summary>
        public const string ClassName = "com.lanveren.ReclaimPart1.egame.MainActivity";

        /// <summary>
        /// False (the default): every Buy answers unpaid through Store.OnPurchaseFaile. Only a test may set
        /// it true, making Buy answer paid through Store.OnPurchaseSucceeded.
        /// </summary>
        public static bool AnswerPaid;

        /// <summary>Every call made, oldest first, as logged, e.g. "Buy pack2 -> unpaid".</summary>
        public static readonly List<string> Calls = new List<string>();

        internal static readonly BillingPlugin Instance = new BillingPlugin();

        /// <summary>The plugin's product ids (as ShopMenu and PurchaseWindow pass them) and the IAPType names Store parses.</summary>
        private static readonly Dictionary<string, string> products = new Dictionary<string, string>
        {
            { "pack2", "reclaim_01_shard_mini_pack" },
            { "pack5", "reclaim_01_shard_small_pack" },
            { "pack10", "reclaim_01_shard_standard_pack" },
            { "pack16", "reclaim_01_shard_large_pack" },
            { "pack20", "reclaim_01_shard_super_pack" },
            { "pack30", "reclaim_01_shard_maxi_pack" },
            { "pack40", "reclaim_01_headstart_pack" },
            { "double", "reclaim_01_core_multiplier" },
            { "X5", "reclaim_01_score_x_pack" },
            { "gift1", "reclaim_gift1" },
            { "gift2", "reclaim_gift2" },
        };

        private BillingPlugin() : base(ClassName)
        {
        }

        public override void Call(string methodName, params object[] args)
        {
            string arg = args.Length > 0 ? Convert.ToString(args[0]) : null;
            string iapType;
            if (methodName == "Buy" && AnswerPaid && arg != null && products.TryGetValue(arg, out iapType))
            {
                Log("Buy " + arg + " -> paid");
                SendToStore("OnPurchaseSucceeded", iapType);
            }
            else if (methodName == "Buy")
            {
                Log("Buy " + arg + " -> unpaid");
                SendToStore("OnPurchaseFaile", arg);
            }
            else if (methodName == "Exit")
            {
                Log("Exit");
                Application.Quit();
            }
            else
            {
                Log(methodName + "(" + string.Join(", ", args) + ") -> nothing");
            }
        }

        private static void Log(string call)
        {
            Calls.Add(call);
            Debug.Log("[billing] " + call);
        }

        /// <summary>
        /// Delivers the answer as UnitySendMessage would: to a live object holding a Store, else to the
        /// Store singleton (src builds it with `new`, on no object). An exception in the game's handler is
        /// logged, not thrown back at the caller, as with a message from Java.
        /// </summary>
        private static void SendToStore(string method, string message)
        {
            Type storeType = Type.GetType("Store, Assembly-CSharp");
            if (storeType == null)
            {
                Debug.LogError("[billing] no Store class to answer");
                return;
            }
            Component live = UnityEngine.Object.FindObjectOfType(storeType) as Component;
            try
            {
                if (live != null)
                {
                    live.SendMessage(method, message);
                    return;
                }
                object store = storeType.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null, null);
                storeType.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(store, new object[] { message });
            }
            catch (Exception e)
            {
                Debug.LogError((e.InnerException ?? e).ToString());
            }
        }
    }
}
