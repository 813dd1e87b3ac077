using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class EnemyGenerator : MonoBehaviour
{
	public enum EnemyGeneratorMode
	{
		NORMAL_OPERATION,
		SQUADTEST_MODE
	}
	
	#region Editor-visible Fields
	
	public EnemyGeneratorMode mode = EnemyGeneratorMode.NORMAL_OPERATION;
	public bool isOnSquadEditorTriggeredMode = false;	//Special flag used to reset back from Squad Mode to Normal Mode whenever the game is stopped
	
	public GameObject enemyTeleportFx;
	public GameObject enemyEscapeFx;
	
	//Enemy-related World Model scenery pieces
	public GameObject wingbotPrefab;
	public GameObject fatbirdPrefab;
	
	//Definition of enemy type to create
	public Warfare.EnemyType enemyType;
	public Warfare.Tier enemyTier;
	public Warfare.WeaponLayout weaponLayout;
	
	//Definition of weapons to use
	public Warfare.Tier weaponTier;
	
	//Test state related fields, unused in Normal operation: set the level to start at when in Test Mode
	public int testLevel;
	
	//Boss word model
	public BossPair[] bossRecord;
	
	//Enemy Databse Registers
	public List<EnemyBehaviourController> activeEnemies;
	public List<EnemyBehaviourController> teleportList;
	public List<BossBehaviourController> activeBosses;
	
	public EnemySquadData testModeSquadData;
	
	public EnemySquadDataHolder currentSquadDataHolder;
	
	public float enemyTeleportAwayMaxTime;
	
	#endregion
	
	#region Runtime-only Fields
	
	private bool isTestingMilestoneLevel;
	
	private int currentLevel = 1;
	private EnemySpawner enemySpawner;

	
	//Settings for launching in old creation mode
	public int oldModeDefaultMaxEnemy = 5;
	
	private int oldModeMaxEnemy;
	
	#region Squad Mode fields
	
	[SerializeField]
	private int squadModeStepIndex = 0;
	
	[SerializeField]
	private bool activeSquadGeneration = false;
	
	[SerializeField]
	private EnemySquadData currentlyProcessedSquadData = null;
	
	private Queue<EnemyParameters> enemyQueue = null;
	#endregion
	
	private SectorPooler sectorPooler;
	
	private string currentBoss;
	
	public string[] BossNameList
	{
		get
		{
			string[] names = new string[bossRecord.Length];
			for (int i = 0; i < bossRecord.Length; i++)
			{
				names[i] = bossRecord[i].name;
			}
			return names;
		}
	}
	
	private List<string> teleportAwayIds;
	
	private int milestone = 0;
	private bool isOnline = false;
	
	#endregion
	
	#region Generator Mode-Independent Methods
	
	private void OnEnable()
	{
		if (Application.isPlaying)
		{
			OnEnableRuntime();
		}
		else if (!Application.isPlaying && Application.isEditor)
		{
			OnEnableEditorTime();
		}
	}
	
	private void OnDisable()
	{
		if (Application.isPlaying)
		{
			OnDisableRuntime();
		}
	}
	
	#endregion
	
	#region Generator Mode: RUNTIME Payload
	
	private void OnEnableRuntime()
	{
		//Register subscribed events
		WarfareEventManager.OnEnemyKilled += OnEnemyKilled;
		
		WarfareEventManager.OnBossEntering += OnBossEntering;
		WarfareEventManager.OnBossKilled += OnBossKilled;
		
		WarfareEventManager.OnEnemyEscaping += OnEnemyEscaping;
		
		GameManager.OnPlayerRevived += OnPlayerRevived;
		GameManager.OnLevelPaused += OnLevelPaused;
		
		GamePlayEventManager.OnPlayerEntersMilestone += OnMilestoneChanged;
		GamePlayEventManager.OnTrigger += OnTrigger;
		
		LevelCreationEventManager.OnLevelCreationStart += OnLevelStarted;
		
		LevelCreationEventManager.OnCreateEnemy += OnCreateEnemy;
		
		activeEnemies = new List<EnemyBehaviourController>();
		activeBosses = new List<BossBehaviourController>();
		
		enemySpawner = gameObject.GetComponent<EnemySpawner>();
	}
	
	private void OnCreateEnemy(Warfare.EnemyType enemyTType, Warfare.Tier chassisTTier, Warfare.WeaponLayout weaponTLayout, Warfare.Tier weaponTTier, bool randomPosition, VectorInt3 creationPosition, string behaviour, bool tutorial = false)
	{
		CreateEnemy(enemyTType,chassisTTier,weaponTLayout,weaponTTier,randomPosition,creationPosition,behaviour, tutorial);
	}
	
	private void OnEnemyEscaping(WarfareEntity entity)
	{
		if(teleportList != null)
		{
			EnemyBehaviourController toteleport = null;

			for (int i = 0; i < teleportList.Count; i++)
			{
				EnemyBehaviourController current = teleportList[i];
				
				if (current.enemy == entity && current.meshTransform != null)
				{
					toteleport = current;
					break;
				}
			}
			
			if (toteleport != null)
			{
				GameObject teleportOut = WeaponFxManager.Instance.GetNextFreeOf(enemyEscapeFx);
				Transform tr = RoadMaster.Instance.MovingAnchorTransform;
				teleportOut.transform.parent = tr;		
				teleportOut.transform.position = toteleport.meshTransform.position;
				if(SoundSystem.Instance!= null && SoundSystem.Instance.SoundManager != null)
				{
					SoundSystem.Instance.SoundManager.PlaySound("Enemy_TeleportIn", 1.0f);
				}
				teleportOut.SetActive(true);

				Destroy(toteleport.gameObject);
			}

			teleportList.Remove(toteleport);
		}
	}
	
	private void OnDisableRuntime()
	{
		//Unregister subscribed events
		WarfareEventManager.OnEnemyKilled -= OnEnemyKilled;
		
		WarfareEventManager.OnBossEntering -= OnBossEntering;
		WarfareEventManager.OnBossKilled -= OnBossKilled;
		
		WarfareEventManager.OnEnemyEscaping -= OnEnemyEscaping;
		
		GameManager.OnPlayerRevived -= OnPlayerRevived;
		GameManager.OnLevelPaused -= OnLevelPaused;
		
		LevelCreationEventManager.OnLevelCreationStart -= OnLevelStarted;
		
		LevelCreationEventManager.OnCreateEnemy -= OnCreateEnemy;
		
		GamePlayEventManager.OnPlayerEntersMilestone -= OnMilestoneChanged;
		GamePlayEventManager.OnTrigger -= OnTrigger;
	}
	
	private void OnPlayerRevived(bool revived)
	{
		if(!revived)
		{
			isOnline = false;
			activeEnemies = null;
			activeBosses = null;
			enemySpawner = null;
		}
	}
	
	private void OnMilestoneChanged(int newMilestone)
	{
		if (!isTestingMilestoneLevel)
		{
			currentLevel = newMilestone;
		}
	}
	
	private void OnBossKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		BossBehaviourController toremove = null;
		
		for (int i = 0; i < activeBosses.Count; i++)
		{
			BossBehaviourController current = activeBosses[i];
			
			if (current.boss == entity)
			{
				toremove = current;
				break;
			}
		}
		
		activeBosses.Remove(toremove);
		
		currentBoss = string.Empty;
	}
	
	#endregion
	
	#region Generator Mode: EDITOR-TIME Payload
	
	private void OnEnableEditorTime()
	{
		if (sectorPooler == null)
		{
			sectorPooler = SectorEditorDataManager.Instance.SectorPool;
			sectorPooler.bossRecord = bossRecord;
		}
		
		SquadResourceHolder.SetEnemyGenerator(this);
		
		if (isOnSquadEditorTriggeredMode)
		{
			mode = EnemyGeneratorMode.NORMAL_OPERATION;
			isOnSquadEditorTriggeredMode = false;
		}
	}
	
	#endregion
	
	#region CONSIDERABLY REFING

	private void OnLevelStarted()
	{
		if (SectorManager.Instance.IsNormalOperation)
		{
			isTestingMilestoneLevel = false;
		}
		else {
			isTestingMilestoneLevel = true;
		}
		
		if (isTestingMilestoneLevel)
		{
			currentLevel = testLevel;
		}
		else {
			currentLevel = 1;
		}
		
		activeSquadGeneration = false;
		
		if (sectorPooler == null)
		{
			sectorPooler = SectorManager.Instance.SectorDataPooler;
			currentSquadDataHolder = SectorManager.Instance.EnemyDatabase;
		}
		
		isOnline = true;
	}
	
	private void OnStartTestSquad(string s)
	{
		StartSquadGeneration(testModeSquadData);
	}
	
	private void StartSquadGeneration(string squadName)
	{
		EnemySquadData data = currentSquadDataHolder.Find(squadName);
		if (data != null)
		{
			StartSquadGeneration(data);
		}
		else
		{
			DebugWrapper.LogError("[EnemyGenerator] The squad name you provided \"" + squadName + "\" doesn't exist. Are you sure it exists?");
		}
	}
	
	private void StartSquadGeneration(EnemySquadData squadData)
	{
		if (squadData.stageData.Count < 1)
		{
			DebugWrapper.Log("[EnemyGenerator] No steps in squad data");
			return;
		}
		
		activeSquadGeneration = true;
		currentlyProcessedSquadData = squadData;
		
		squadModeStepIndex = 0;
		
		ProcessSquadStep(currentlyProcessedSquadData.stageData[squadModeStepIndex]);
	}
	
	private void ProcessSquadStep(SquadStep squadStep)
	{
		if (!isOnline || !activeSquadGeneration)
		{
			return;
		}
		
		enemyQueue = new Queue<EnemyParameters>();
		Queue<EnemyParameters> stepQueue = enemyQueue;
		
		for (int c = 0; c < squadStep.stepData.Count; c++)
		{
			EnemyParameters param = squadStep.stepData[c];
			
			if (param.creationTimeOffset > 0)
			{
				enemyQueue.Enqueue(param);
				TimerUtility.Instance.RegisterTimer(param.creationTimeOffset, CountdownScope.Level, delegate(string s) { LateGeneration(stepQueue, param); });
			}
			else
			{
				CreateEnemy(param);
			}
		}
	}
	
	private void LateGeneration(Queue<EnemyParameters> stepQueue, EnemyParameters ep)
	{
		if (stepQueue.Count > 0)
		{
			stepQueue.Dequeue();
			CreateEnemy(ep);
		}
	}
	
	private void OnLevelPaused(bool b, bool t)
	{		
		if(isOnline)
		{
			for (int i = 0; i < activeEnemies.Count; i++)
			{
				EnemyBehaviourController current = activeEnemies[i];
				current.Pause(b);
			}
			
			for (int i = 0; i < activeBosses.Count; i++)
			{
				BossBehaviourController current = activeBosses[i];
				current.Pause(b);
			}
		}
	}
	
	private void OnEnemyKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
		if (activeEnemies != null)
		{
			EnemyBehaviourController toremove = null;
			
			for (int i = 0; i < activeEnemies.Count; i++)
			{
				EnemyBehaviourController current = activeEnemies[i];

				if (current.enemy == entity)
				{
					toremove = current;
					break;
				}
			}

			if (toremove != null)
			{
				activeEnemies.Remove(toremove);

				if (currentlyProcessedSquadData != null)
				{
					if (activeSquadGeneration && activeEnemies.Count < 1 && enemyQueue.Count < 1)
					{
						squadModeStepIndex++;

						if (currentlyProcessedSquadData.stageData.Count > squadModeStepIndex)
						{
							ProcessSquadStep(currentlyProcessedSquadData.stageData[squadModeStepIndex]);
						}
						else
						{
							//Last step within squad has concluded. Can't advance
							activeSquadGeneration = false;
							squadModeStepIndex = 0;
							GamePlayEventManager.TriggerCondition(GameConstants.StockConditions.DEATH_ALLENEMIES, string.Empty);
						}
					}
				}
			}
		}
	}
	
	private void StartOldModeEnemyCreation()
	{
		EnemySquadData squadData =  new EnemySquadData();
		squadData.name = "Old Mode Same Enemy Sequence";
		squadData.stageData = new List<SquadStep>();
		
		for (int i = 0; i < oldModeMaxEnemy; i++)
		{
			SquadStep step = new SquadStep();
			EnemyParameters par = new EnemyParameters();
			par.type = enemyType;
			par.chassisTier = enemyTier;
			par.weaponLayout = weaponLayout;
			par.weaponsTier = weaponTier;
			par.creationTimeOffset = 0;
			par.randomPosition = true;
			step.stepData.Add(par);
			
			squadData.stageData.Add(step);
		}
		
		StartSquadGeneration(squadData);
	}
	
	private void StartSequencedTeleportation()
	{
		activeSquadGeneration = false;
		currentlyProcessedSquadData = null;
		squadModeStepIndex = 0;
		
		teleportAwayIds = new List<string>();
		
		for (int i = activeEnemies.Count - 1; i > -1; i--)
		{
			float time = Random.Range(0.1f, enemyTeleportAwayMaxTime);
			
			teleportAwayIds.Add(TimerUtility.Instance.RegisterTimer(time, CountdownScope.Level, delegate(string s) {ProcessTeleportationStep(s);}));
		}
		
		teleportList = new List<EnemyBehaviourController>();
		teleportList.AddRange(activeEnemies);
		activeEnemies.Clear();
	}
	
	private void ProcessTeleportationStep(string s)
	{
		if(teleportAwayIds.Contains(s) && teleportList.Count > 0)
		{		
			EnemyBehaviourController teleportAway = teleportList[teleportList.Count - 1];
			WarfareEventManager.TriggerEnemyEscaping(teleportAway.enemy);
			
			teleportAwayIds.Remove(s);
		}
	}		
	
	private void OnTrigger(GameConstants.TriggerType type, string[] parameters)
	{
		if (isOnline && parameters != null)
		{
			if (mode != EnemyGeneratorMode.SQUADTEST_MODE)
			{
				switch (type)
				{
					case GameConstants.TriggerType.ENEMY_RETREAT:
						#if UNITY_EDITOR
						DebugWrapper.Log("[EnemyGenerator] Doing teleportation");
						#endif
						StartSequencedTeleportation();
						break;
						
					case GameConstants.TriggerType.SPAWN_ENEMY_SQUAD:
						if (parameters.Length > 0)
						{
							StartSquadGeneration(parameters[0]);
						}
						break;
						
					case GameConstants.TriggerType.SPAWN_BOSS:
						if (parameters.Length > 0)
						{
							BossGeneration(parameters[0]);
						}
						break;
					case GameConstants.TriggerType.CUSTOM_TRIGGER:
						if (parameters.Length > 0)
						{
							if (parameters[0] == "OMSG")
							{
								oldModeMaxEnemy =  oldModeDefaultMaxEnemy;
								StartOldModeEnemyCreation();
							}
						}
						break;
				}
			}
		}
	}

	private void BossGeneration(string codeName)
	{
		if (isOnline)
		{
			GameObject bossToCreate = null;
			GameObject tempBossContainer = null;

			BossBehaviourController bossBehControl = null;

			Vector3 insertionPosition = Vector3.zero;

			switch (codeName)
			{
				default:
					
					for(int i = 0; i < bossRecord.Length; i++)
					{
						BossPair bp = bossRecord[i];
						if(bp.name == codeName)
						{
							bossToCreate = bp.boss;
							insertionPosition = bp.insertionPosition;
						}
					}		
										
					break;
			}

			Vector3 target = GridAIMovement.Instance.Cell2Coordinates(new VectorInt3((int)insertionPosition.x, (int)insertionPosition.y, (int)insertionPosition.z) + new VectorInt3(GridAIMovement.Instance.X/2, 0, 0));
							
			tempBossContainer = Instantiate(bossToCreate) as GameObject;
			tempBossContainer.transform.parent = this.transform.parent;
			tempBossContainer.transform.localPosition = Vector3.zero;
			
			foreach (Transform child in tempBossContainer.transform)
			{
				child.localPosition = target;
			}
			
			bossBehControl = tempBossContainer.GetComponent<BossBehaviourController>();
			tempBossContainer.SetActive(false);
			
			activeBosses.Add(bossBehControl);
			currentBoss = codeName;
			WarfareEventManager.TriggerBossEntering(bossBehControl.boss, 0);
		}
	}
	
	private void OnBossEntering(WarfareEntity entity, int stage)
	{
		if (stage == 1)
		{
			for (int i = 0; i < activeBosses.Count; i++)
			{
				BossBehaviourController current = activeBosses[i];
				current.gameObject.SetActive(true);
				current.Initialize(1);
			}
		}
	}
	
	#region Generic/Normal Enemy Creation
	
	private void CreateEnemy(Warfare.EnemyType enemyTType, Warfare.Tier chassisTTier, Warfare.WeaponLayout weaponTLayout, Warfare.Tier weaponTTier, bool randomPosition, VectorInt3 creationPosition, string behaviour, bool tutorial = false)
	{
		if (!isOnline)
		{
			return;
		}
		
		int horizontalCell = 0;
		int verticalCell = 0;
		int depthCell = 0;
		
		if (randomPosition)
		{
			horizontalCell = Random.Range(-1, 1);
			verticalCell = Random.Range(0,1);
			depthCell = Random.Range(0, 4);
		}
		else
		{
			horizontalCell = creationPosition.x;
			verticalCell = creationPosition.y;
			depthCell = creationPosition.z;
		}
		
		float halfCell = 12.5f;
		
		Vector3 target = new Vector3(horizontalCell * 25, verticalCell * 25 + halfCell, (depthCell + 1) * 25 + halfCell);
		
		//Create preview FX
		GameObject teleportIn = WeaponFxManager.Instance.GetNextFreeOf(enemyTeleportFx);
		teleportIn.transform.parent = RoadMaster.Instance.MovingAnchorTransform;
		teleportIn.transform.localPosition = target;
		teleportIn.SetActive(true);
		
		GameObject enemy = enemySpawner.SpawnEnemy(target, currentLevel, enemyTType, chassisTTier, weaponTLayout, weaponTTier, behaviour, tutorial);
		
		EnemyBehaviourController tmp = enemy.GetComponent<EnemyBehaviourController>();
		
		if(SoundSystem.Instance!= null && SoundSystem.Instance.SoundManager != null)
		{
			SoundSystem.Instance.SoundManager.PlaySound("Enemy_TeleportIn", 1.0f);
		}
		
		if(tmp != null)
		{
			activeEnemies.Add(tmp);
		}
	}

	private void CreateEnemy()
	{
		CreateEnemy(enemyType, enemyTier, weaponLayout, weaponTier, true, new VectorInt3(0, 0 , 0), string.Empty);
	}
	
	private void CreateEnemy(EnemyParameters ep)
	{
		CreateEnemy(ep.type, ep.chassisTier, ep.weaponLayout, ep.weaponsTier, ep.randomPosition, new VectorInt3((int)ep.creationPosition.x, (int)ep.creationPosition.y, (int)ep.creationPosition.z), ep.behaviour);
	}
	#endregion
	
	#endregion
}

[System.Serializable]
public class BossPair
{
	public string name;
	public GameObject boss;
	public Vector3 insertionPosition;
}
