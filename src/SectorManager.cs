/*
 * Lazily created singleton holding the runtime sector pooler, sector database, level flow and
 * enemy squad database, together with the speed, normal-operation and tutorial flags. SetUp fills
 * only references that are still empty, so the first values stay until Kill clears them. Release
 * discards the whole instance instead. Decode turns the flat occupancy array produced by
 * ScannerRoom's encoding back into its 9×4×8 form.
 */
using UnityEngine;

public class SectorManager
{
	private static volatile SectorManager instance;

	private static object syncLock = new object();

	private int callCounter;

	public int currentIntSpeed;

	public float currentRealSpeed;

	private bool normalOperation;

	private bool isTutorialActive;

	private SectorPooler sectorDataPooler;

	private SectorDatabaseType sectorDatabase;

	private LevelFlow levelFlow;

	private EnemySquadDataHolder enemyDatabase;

	public static SectorManager Instance
	{
		get
		{
			if (instance == null)
			{
				lock (syncLock)
				{
					if (instance == null)
					{
						instance = new SectorManager();
						instance.callCounter = 0;
					}
				}
			}
			return instance;
		}
	}

	public static void Release()
	{
		lock (syncLock)
		{
			instance = null;
		}
	}

	public SectorPooler SectorDataPooler
	{
		get
		{
			return sectorDataPooler;
		}
	}

	public SectorDatabaseType SectorDatabase
	{
		get
		{
			return sectorDatabase;
		}
	}

	public LevelFlow CurrentLevelFlow
	{
		get
		{
			return levelFlow;
		}
	}

	public EnemySquadDataHolder EnemyDatabase
	{
		get
		{
			return enemyDatabase;
		}
	}

	public bool IsNormalOperation
	{
		get
		{
			return normalOperation;
		}
		set
		{
			normalOperation = value;
		}
	}

	public bool IsTutorialActive
	{
		get
		{
			return isTutorialActive;
		}
	}

	/// <summary>
	/// Each reference is set only while it is null, so later calls cannot replace it. Use
	/// ChangeSquadDatabase, or Kill followed by SetUp, to swap it. The tutorial flag is overwritten
	/// on every call.
	/// </summary>
	public void SetUp(SectorPooler sectorDataPooler, LevelFlow currentLevelFlow, SectorDatabaseType sectorDatabase, EnemySquadDataHolder enemySquadDatabase, bool isTutorialActive)
	{
		if (this.sectorDataPooler == null)
		{
			this.sectorDataPooler = sectorDataPooler;
		}
		if (this.sectorDatabase == null)
		{
			this.sectorDatabase = sectorDatabase;
		}
		if (levelFlow == null)
		{
			levelFlow = currentLevelFlow;
		}
		if (enemyDatabase == null)
		{
			enemyDatabase = enemySquadDatabase;
		}
		this.isTutorialActive = isTutorialActive;
	}

	/// <summary>
	/// Reads the array in the same x, y, z order that ScannerRoom.Encode writes. For example, entry
	/// 51 goes to (1,2,3). A null input yields an all-false grid. Input needs at least 288 entries
	/// or indexing throws, and any entries beyond 288 are ignored.
	/// </summary>
	public bool[,,] Decode(bool[] toDecode)
	{
		bool[,,] array = new bool[9, 4, 8];
		if (toDecode != null)
		{
			int num = 0;
			for (int i = 0; i < 9; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					for (int k = 0; k < 8; k++)
					{
						array[i, j, k] = toDecode[num];
						num++;
					}
				}
			}
		}
		return array;
	}

	public void ChangeSquadDatabase(EnemySquadDataHolder enemyDatabase)
	{
		this.enemyDatabase = enemyDatabase;
	}

	/// <summary>
	/// Clears only the four references and keeps the flags and speeds. This lets the next SetUp
	/// fill the references again.
	/// </summary>
	public void Kill()
	{
		sectorDataPooler = null;
		enemyDatabase = null;
		levelFlow = null;
		sectorDatabase = null;
	}
}
