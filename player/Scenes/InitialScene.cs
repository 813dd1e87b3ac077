// Scene 1 "Initial", as the editor scene held it: start-up services, the game's data and the scene loader.
// GameLifeCycle and SceneLoader share one object, which GameLifeCycle keeps through later scenes.
using UnityEngine;

namespace Player
{
    public static class InitialScene
    {
        public static void Build()
        {
            // Initialize's isDebugMode and isTVMode stay false, as in a release build.
            new GameObject("Initialize").AddComponent<Initialize>();
            new GameObject("PluginManager").AddComponent<PluginManager>();

            GameObject lifeCycle = new GameObject("GameLifeCycle");
            lifeCycle.AddComponent<GameLifeCycle>();
            SceneLoader loader = lifeCycle.AddComponent<SceneLoader>();
            loader.initialScene = SceneNames.Initial;
            loader.menuScene = SceneNames.Menu;
            loader.menuUI = SceneNames.MenuUI;
            loader.actionScene = SceneNames.Action;
            loader.actionUI = SceneNames.ActionUI;

            new GameObject("SystemInfoProvider").AddComponent<SystemInfoProvider>();
            new GameObject("UmengManager").AddComponent<UmengManager>();

            // GameData, Session and SocialNetworking are found with FindObjectOfType from every scene,
            // so they sit on one object that stays.
            GameObject data = new GameObject("GameData");
            Object.DontDestroyOnLoad(data);
            GameData gameData = data.AddComponent<GameData>();
            gameData.upgradeShopData = Resources.Load<TextAsset>("UpgradeShop");
            gameData.dummyLeaderboardData = Resources.Load<TextAsset>("DummyLeaderboard");
            gameData.initialCores = 1000;
            gameData.initialShards = 50;
            gameData.scoreMultiplierIncreaseAmount = 1;
            gameData.scoreMultiplierIncreaseCost = Cost(global::Cost.CostType.Shard, 5);
            gameData.nofBoostsScoreMultiplierPackage = 4;
            gameData.scoreMultiplierIncreasePackageCost = Cost(global::Cost.CostType.Shard, 15);
            gameData.headstartMilestoneRequirement = 2;
            gameData.headstartCost = Cost(global::Cost.CostType.Shard, 5);
            gameData.nofBoostsHeadstartPackage = 4;
            gameData.headstartPackageCost = Cost(global::Cost.CostType.Shard, 15);
            gameData.storeData = new StoreData();
            gameData.tutorialParams = new TutorialParameters();
            data.AddComponent<Session>();
            data.AddComponent<SocialNetworking>();
            // MissionDefinitions sets up the missions on enable, so it stays alive through the runs too (MissionData.cs).
            MissionData.Fill(data.AddComponent<MissionDefinitions>());
        }

        static Cost Cost(Cost.CostType type, int amount)
        {
            Cost cost = new Cost();
            cost.type = type;
            cost.amount = amount;
            return cost;
        }
    }
}
