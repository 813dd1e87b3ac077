// Stand-in for the Umeng analytics SDK for Unity (Umeng.Analytics, Umeng.GA). Nothing is sent anywhere:
// each call is appended to the class's Records list and logged as one line.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        /// <summary>Every call made, oldest first, e.g. "onResume(key, channel)".</summary>
        public static readonly List<string> Records = new List<string>();

        public static string AppKey { get; private set; }

        public static string ChannelId { get; private set; }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            AppKey = appKey;
            ChannelId = channelId;
            Record(Records, "StartWithAppKeyAndChannelId(" + appKey + ", " + channelId + ")");
        }

        public static void SetLogEnabled(bool value)
        {
            Record(Records, "SetLogEnabled(" + value + ")");
        }

        public static void onPause()
        {
            Record(Records, "onPause()");
        }

        public static void onResume(string appKey, string channelId)
        {
            Record(Records, "onResume(" + appKey + ", " + channelId + ")");
        }

        public static void onKillProcess()
        {
            Record(Records, "onKillProcess()");
        }

        internal static void Record(List<string> records, string call)
        {
            records.Add(call);
            Debug.Log("[umeng] " + call);
        }
    }

    public static class GA
    {
        public enum PaySource
        {
            移动
        }

        /// <summary>Every call made, oldest first, e.g. "Pay(10, 移动, 1)".</summary>
        public static readonly List<string> Records = new List<string>();

        public static void StartLevel(string level)
        {
            Analytics.Record(Records, "StartLevel(" + level + ")");
        }

        public static void FinishLevel(string level)
        {
            Analytics.Record(Records, "FinishLevel(" + level + ")");
        }

        public static void Use(string item, int amount, double price)
        {
            Analytics.Record(Records, "Use(" + item + ", " + amount + ", " + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
        }

        public static void Pay(double cash, PaySource source, double coin)
        {
            Analytics.Record(Records, "Pay(" + cash.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + source + ", " + coin.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
        }
    }
}

namespace UMGameAnalyticsLibForAndroid
{
    // Named only in a `using` line under UNITY_ANDROID (GameData); the marker makes the namespace exist.
    internal static class NamespaceMarker
    {
    }
}
