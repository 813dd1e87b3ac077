/*
 * Scripts the fixed content of the tutorial run. It places collectibles and spawns the enemies for
 * each numbered stage by raising LevelCreationEventManager events, and it passes ship-move
 * requests on to GamePlayEventManager. Because the class is Serializable, its public fields can be
 * set from the inspector on a component that holds it.
 */
using UnityEngine;

[System.Serializable]
public class TutorialStage
{
	public Transform tutorialWingbot;
	public Transform tutorialFatbird;
	public GameObject enemyTeleportFx;
	
	Transform uParent;
	
	public TutorialStage()
	{	
		
	}

	/// <summary>
	/// The calls fall into groups by their second argument: 700, 900, 1100, 1150, 1450 and 1475. R1
	/// items fill the first four groups with counts of 4 or 2, and R3 items fill the last two with
	/// a count of 1. Within a group the last argument varies, for example -1, 0 and 1 at 1100, and
	/// -1.5, -0.5, 0.5 and 1.5 at 1150.
	/// </summary>
	public void PlaceCollectibles()
	{
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R1, 700.0f, 4, -1.0f);
		
		
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R1, 900.0f, 4, 1.0f);
		
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R1, 1100.0f, 4, -1.0f);
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R1, 1100.0f, 4, 0.0f);
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R1, 1100.0f, 4, 1.0f);
		
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R1, 1150.0f, 2, -1.5f);
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R1, 1150.0f, 2, 0.5f);
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R1, 1150.0f, 2, -0.5f);
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R1, 1150.0f, 2,  1.5f);
		
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R3, 1450.0f, 1, 1.0f);
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R3, 1450.0f, 1, 0.0f);
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R3, 1450.0f, 1, -1.0f);
		
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R3, 1475.0f, 1, 1.5f);
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R3, 1475.0f, 1, 0.5f);
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R3, 1475.0f, 1, -0.5f);
		LevelCreationEventManager.TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType.R3, 1475.0f, 1, -1.5f);
	}
	
	/// <summary>
	/// The flag is passed through unchanged, and GamePlayEventManager's listeners decide what true
	/// and false mean.
	/// </summary>
	public void TriggerMoveShip(bool axis)
	{
		GamePlayEventManager.TriggerMoveShip(axis);
	}
	
	/// <summary>
	/// Maps a stage number to one spawn routine: 1 spawns a single Wingbot, 2 a single Fatbird, and
	/// 3 both. Any other value, including 0 or a negative number, only logs a warning and spawns
	/// nothing.
	/// </summary>
	public void GenerateTutorialEnemies(int stage)
	{
		switch(stage)
		{
		case 1:
			GenerateSingleWingbot();
			break;
		case 2:
			GenerateSingleCannonFodderFatbird();
			break;
		case 3:
			GenerateMultiPounderFodder();
			break;
		default:
			DebugWrapper.LogWarning(string.Format("Tutorial Enemy Stage {0} is not defined.", stage));
			break;
		}
	}

	void GenerateSingleWingbot()
	{
		// This enemy is tagged "ShieldTester", while every other tutorial enemy uses
		// "CannonFodder".
		LevelCreationEventManager.TriggerCreateEnemy(Warfare.EnemyType.Wingbot, Warfare.Tier.Tier1, Warfare.WeaponLayout.Gatling, Warfare.Tier.Tier1, false, new VectorInt3( 0, 0, 0 ), "ShieldTester", true);
	}
	
	void GenerateSingleCannonFodderFatbird()
	{
		LevelCreationEventManager.TriggerCreateEnemy(Warfare.EnemyType.Fatbird, Warfare.Tier.Tier1, Warfare.WeaponLayout.Gatling, Warfare.Tier.Tier1, false, new VectorInt3( 0, 0, 0 ), "CannonFodder", true);
	}
	
	void GenerateMultiPounderFodder()
	{
		// The two enemies differ in their VectorInt3 argument, (0,1,0) against (0,0,0), and in
		// their weapon layout, Laser2 against Gatling.
		LevelCreationEventManager.TriggerCreateEnemy(Warfare.EnemyType.Wingbot, Warfare.Tier.Tier1, Warfare.WeaponLayout.Laser2, Warfare.Tier.Tier1, false, new VectorInt3( 0, 1, 0 ), "CannonFodder", true);
		LevelCreationEventManager.TriggerCreateEnemy(Warfare.EnemyType.Fatbird, Warfare.Tier.Tier1, Warfare.WeaponLayout.Gatling, Warfare.Tier.Tier1, false, new VectorInt3( 0, 0, 0 ), "CannonFodder", true);
	}
	
}
