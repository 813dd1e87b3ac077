using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

#if UNITY_ANDROID
using UMGameAnalyticsLibForAndroid;
#endif

public class GameData : MonoBehaviour
{
	#region singleton
	private static volatile GameData instance;
	private static object syncLock = new System.Object();
	
	public static GameData Instance
	{
		get {
			if (instance == null) 
			{
				lock (syncLock) 
				{
					if (instance == null)
					{
						instance = GameObject.FindObjectOfType(typeof(GameData)) as GameData;
					}
				}
			}
			
			return instance;
		}
	}
	#endregion

	// plucked values
	public int launchCountBeforeAskingReview = 5;
	public int coreRewardForFbLogin = 1000;

	// inspector values
	public TextAsset upgradeShopData;
	public TextAsset dummyLeaderboardData;

	public int initialCores;
	public int initialShards;

	public int scoreMultiplierIncreaseAmount; 
	public Cost scoreMultiplierIncreaseCost;
	public int nofBoostsScoreMultiplierPackage;
	public Cost scoreMultiplierIncreasePackageCost;

	public int headstartMilestoneRequirement;
	public Cost headstartCost;
	public int nofBoostsHeadstartPackage;
	public Cost headstartPackageCost;

	public StoreData storeData;
	public TutorialParameters tutorialParams;

	// internal
	private UpgradeShop upgradeShop;
	private List<ShardPack> shardPacks;

	void Awake() 
	{
		upgradeShop = JsonReader.Deserialize<UpgradeShop>(upgradeShopData.text);
		PrepareShardPacks();
	}

	private void PrepareShardPacks()
	{
		shardPacks = new List<ShardPack>();

		shardPacks.Add(new ShardPack(IAPType.reclaim_01_shard_mini_pack, storeData.miniShardPackSize));
		shardPacks.Add(new ShardPack(IAPType.reclaim_01_shard_small_pack, storeData.smallShardPackSize));
		shardPacks.Add(new ShardPack(IAPType.reclaim_01_shard_standard_pack, storeData.standardShardPackSize));
		shardPacks.Add(new ShardPack(IAPType.reclaim_01_shard_large_pack, storeData.largeShardPackSize));
		shardPacks.Add(new ShardPack(IAPType.reclaim_01_shard_super_pack, storeData.superShardPackSize));
		shardPacks.Add(new ShardPack(IAPType.reclaim_01_shard_maxi_pack, storeData.maxiShardPackSize));
	}

	public UpgradeShop UpgradeShop
	{
		get { return upgradeShop; }
		set { upgradeShop = value; }
	}

	public LeaderboardWrapper DummyLeaderboard
	{
		get
		{
			LeaderboardWrapper leaderboard = JsonReader.Deserialize<LeaderboardWrapper>(dummyLeaderboardData.text);
			return leaderboard;
		}
	}

	public int LaunchCountBeforeAskingReview
	{
		get { return launchCountBeforeAskingReview; }
	}

	public int InitialCores
	{
		get { return initialCores; }
	}

	public int InitialShards
	{
		get { return initialShards; }
	}
	public int CoreRewardForFbLogin
	{
		get { return coreRewardForFbLogin; }
	}

	public int ScoreMultiplierIncreaseAmount
	{
		get { return scoreMultiplierIncreaseAmount; }
		set { scoreMultiplierIncreaseAmount = value; }
	}

	public Cost ScoreMultiplierIncreaseCost
	{
		get { return scoreMultiplierIncreaseCost; }
		set { scoreMultiplierIncreaseCost = value; }
	}

	public int NofBoostsScoreMultiplierPackage
	{
		get { return nofBoostsScoreMultiplierPackage; }
		set { nofBoostsScoreMultiplierPackage = value; }
	}

	public Cost ScoreMultiplierIncreasePackageCost
	{
		get { return scoreMultiplierIncreasePackageCost; }
		set { scoreMultiplierIncreasePackageCost = value; }
	}
	
	public int HeadstartMilestoneRequirement
	{
		get { return headstartMilestoneRequirement; }
		set { headstartMilestoneRequirement = value; }
	}

	public Cost HeadstartCost
	{
		get { return headstartCost; }
		set { headstartCost = value; }
	}

	public int NofBoostsHeadstartPackage
	{
		get { return nofBoostsHeadstartPackage; }
		set { nofBoostsHeadstartPackage = value; }
	}

	public Cost HeadstartPackageCost
	{
		get { return headstartPackageCost; }
		set { headstartPackageCost = value; }
	}

	public StoreData StoreData
	{
		get { return storeData; }
		set { storeData = value; }
	}

	public TutorialParameters TutorialParams
	{
		get { return tutorialParams; }
	}

	public List<ShardPack> ShardPacks
	{
		get { return shardPacks; }
		set { shardPacks = value; }
	}
}
