using UnityEngine;

/// <summary>
/// Static registry the level tooling reaches the scene's squad objects through. The enemy
/// generator registers itself here in editor-time mode; level building asks for the scene's
/// SectorListTester, whose GameObject also carries the TreasureMaster with the collectible
/// prefabs.
/// </summary>
public static class SquadResourceHolder
{
	private static EnemyGenerator enemyGenerator;

	public static void SetEnemyGenerator(EnemyGenerator generator)
	{
		enemyGenerator = generator;
	}

	/// <summary>
	/// The live SectorListTester in the loaded scenes, or null when there is none.
	/// </summary>
	public static SectorListTester GetSectorListTester()
	{
		return UnityEngine.Object.FindObjectOfType(typeof(SectorListTester)) as SectorListTester;
	}
}
