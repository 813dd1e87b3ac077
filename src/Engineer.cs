/*
 * Builds an endless road ahead of a moving anchor and keeps the anchor's coordinates small.
 * Subscriptions are made in OnEnable, and level-creation start runs Initialize, which places
 * roadDepth blocks, each 200 units long, and sets up the AI grid. Update fires the triggers the
 * anchor has passed, ramps the speed, frees blocks left behind, and spawns one new block whenever
 * the anchor crosses a threshold. SyncFixedUpdate is hooked into the anchor's fixed update and
 * runs a field reset that shifts the anchor, blocks and pending triggers back by the anchor's z.
 * Update, spawning and reset all share spawnerZPosition, msxZ and the limitsList queue, and none
 * of this runs until Initialize has set isInitialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Engineer : MonoBehaviour
{
   /// <summary>
   /// Block type most recently handed out by the architect; GetNextRoadBlock overwrites it on every
   /// spawn.
   /// </summary>
   [NonSerialized][HideInInspector]public RoadBlockType currentRoadBlock;
   /// <summary>
   /// Number of blocks placed before play starts; with 4 blocks spaced 200 apart they sit at z 0,
   /// 200, 400 and 600.
   /// </summary>
   public int roadDepth = 4;
   /// <summary>
   /// Once the anchor's z passes this value in SyncFixedUpdate, everything is shifted back by the
   /// anchor's z.
   /// </summary>
   public float resetThresoldDistance;
   [NonSerialized] private SectorPooler sectorPooler;
   [NonSerialized] private Architect architect;
   public MovingAnchor movingTarget;
   public Tractor tractor;
   /// <summary>
   /// A block whose root is farther than this behind the anchor is returned to the pool.
   /// </summary>
   public float destroyPoint;
   /// <summary>
   /// Starting speed, raised by rank in Initialize, then ramped by UpdateSpeed and copied to the
   /// anchor every frame.
   /// </summary>
   public float movementSpeedUnitsPerSecond;
   public int activeAiY = 3;
   public int activeAiZ = 4;
   public bool generateTerrainParts = true;
   public bool generateObstacles = true;
   public bool generateRail = true;
   public bool generateCosmetics = true;
   public bool generateCollectibles = true;
   public bool generateEnemies = true;

   #region RoadManagementParameters
   /// <summary>
   /// World z where the next block root is placed; it grows by 200 per spawn and drops by the
   /// anchor's z on each field reset.
   /// </summary>
   private float spawnerZPosition;
   /// <summary>
   /// Lookahead fixed after the starting blocks: it equals spawnerZPosition at that moment, so with
   /// 4 blocks both are 800 and the spawn threshold starts at 0.
   /// </summary>
   private float horizonDistance;
   /// <summary>
   /// Root of the newest block; its z is recorded into msxZ to measure any drift of that block.
   /// </summary>
   public GameObject lastInstantiated;
   #endregion

   #region GridParameters
   public int baseDistance = 1;
   public int freeCellFactor = 10;
   public int partialCellFactor = 14;
   public int unsafeCellFactor = 18;
   public int safeBufferSize = 1;
   public int cellZShiftAmount = 2;
   #endregion

   /// <summary>
   /// z of lastInstantiated recorded at spawn and after each field reset; it is the reference for
   /// movementDelta.
   /// </summary>
   private float msxZ;
   /// <summary>
   /// How far the newest block has moved since msxZ was recorded; it is subtracted from both the
   /// spawn threshold and the next spawn position.
   /// </summary>
   private float movementDelta;

   private Vector3 spawnPosition;
   /// <summary>
   /// Speed UpdateSpeed ramps toward; speedChangeStep is the ramp rate in units per second and is
   /// zeroed on arrival.
   /// </summary>
   private float targetSpeed;
   private float speedChangeStep;

   [NonSerialized] private TreasureMaster treasureMaster;
   private GridMaster aiMasterGrid;

   private string lastTimerId;
   [HideInInspector]public bool isTesting;
    
   /// <summary>
   /// Used only when isTesting is set: the sector is fed to the architect and the squad data to
   /// SectorManager.
   /// </summary>
   [NonSerialized] public SectorBlockType testSector;
   [NonSerialized] public EnemySquadDataHolder testSquadDataholder;
   public bool reInitialize;
   /// <summary>
   /// With this on, each milestone the player enters raises currentBaseSpeed by
   /// targetSpeedIncreasePerMilestone, up to ultimateMaxSpeed, over accelerationDuration seconds.
   /// </summary>
   public bool accelerativeDesign;
   public bool accelerationIgnoresFirstMilestone;
   public float targetSpeedIncreasePerMilestone = 10;
   public float accelerationDuration = .5f;
   public float startingSpeedIncreasePerRank = 8;
   public int maxStartingSpeedAchievableWithRank = 200;
   public int ultimateMaxSpeed = 240;
   /// <summary>
   /// Sector name of the last spawned block; a change adds a FIRSTROADBLOCKINSECTOR display
   /// trigger.
   /// </summary>
   public string runtimeSectorName;

   // initialization flags
   private bool isInitialized;
   private bool isPaused;

   /// <summary>
   /// Left and right lane counts of one spawned block, queued in spawn order and applied to the
   /// tractor one at a time as later blocks spawn.
   /// </summary>
   private class Limiter
   {
      public Limiter(int left, int right, GameObject roadClone)
      {
         this.left = left;
         this.right = right;
         this.roadClone = roadClone;
      }
      public int left;
      public int right;
      public GameObject roadClone;
   }

   #region TriggerData
   /// <summary>
   /// A delayed trigger pinned to a world position; it fires when the anchor's z passes
   /// worldPosition.z.
   /// </summary>
   [Serializable]
   class TriggerData
   {
      public TriggerData(SectorTrigger trigger)
      {
         this.trigger = trigger;
      }
      public SectorTrigger trigger;
      public Vector3 worldPosition;

      /// <summary>
      /// Moves only z back by amt, the same shift the field reset applies to the anchor and blocks,
      /// so the trigger keeps its place on the road.
      /// </summary>
      public void FieldResetUpdate(float amt)
      {
         Vector3 newPosition = new Vector3(worldPosition.x, worldPosition.y, worldPosition.z - amt);
         worldPosition = newPosition;
      }
   }

   [NonSerialized] private List<TriggerData> triggerList;
   /// <summary>
   /// Created lazily on the first spawn; PlaceStartingRoadBlocks and Update read and remove index
   /// 0, so it must hold an entry at each spawn.
   /// </summary>
   [NonSerialized] private List<Limiter> limitsList;
   #endregion

   #region Clone instances
   /// <summary>
   /// Counter used to name block roots "Block1", "Block2" and so on.
   /// </summary>
   private int blockIndex;
   /// <summary>
   /// Kept in step with activeSequenceBlocks: CreateRoadBlock adds to both and FreeRoadBlock
   /// removes from both, and a sequence is matched to its clone by root transform.
   /// </summary>
   private List<GameObject> activeRoadBlockClones;
   [NonSerialized] private List<LanveRenLevelUtility.SequenceBlock> activeSequenceBlocks;
   /// <summary>
   /// The block whose root lies between 95 and 100 units ahead of the ship; headstart uses it to
   /// detect when the player reaches a chosen block.
   /// </summary>
   private GameObject theCloneThatPlayerIsOn;
   #endregion

   /// <summary>
   /// True during headstart; ThrowTrigger sends nothing and Update leaves the tractor's lane counts
   /// unchanged while it is set.
   /// </summary>
   private bool triggerOverride = false;
   /// <summary>
   /// Speed that relative speed changes are added to; set in Initialize and raised by milestones.
   /// </summary>
   private float currentBaseSpeed = 0;

   /// <summary>
   /// Each event subscribed here is unsubscribed in DeInitialize, which OnDisable calls.
   /// </summary>
   void OnEnable()
   {
      LevelCreationEventManager.OnLevelCreationStart += OnLevelCreationStart;
      GamePlayEventManager.OnChangeFlightSpeed += OnChangeRelativeFlightSpeed;
      GameManager.OnLevelPaused += OnLevelPaused;
      LevelCreationEventManager.OnRefreshPlayerPosition += RefreshPlayerPosition;
      LevelCreationEventManager.OnAIFrame += OnAIFrame;
      LevelCreationEventManager.OnHeadstartUpdate += OnHeadstart;
      GamePlayEventManager.OnMilestoneChanged += OnMilestoneChanged;
      GameManager.OnPlayerRevived += OnPlayerRevived;
      GameManager.OnLevelFinished += OnLevelFinished;
      GamePlayEventManager.OnPlayerEntersMilestone += OnPlayerEntersMilestone;
      SectorManager.Instance.IsNormalOperation = isTesting ? false : true;
   }

   private void OnLevelFinished(bool b)
   {
      DestroyEveryThing();
   }

   /// <summary>
   /// Set by the first DestroyEveryThing call; it makes later calls return at once and stops
   /// Update.
   /// </summary>
   bool gameOver = false;
   private void OnPlayerRevived(bool revived)
   {
      // Only a failed revive ends the run here.
      if(!revived)
         DestroyEveryThing();
   }

   /// <summary>
   /// Stops the anchor, destroys every block root, then destroys this GameObject, which leads Unity
   /// to call OnDisable and so DeInitialize.
   /// </summary>
   void DestroyEveryThing()
   { 
      if (gameOver)
         return;

      gameOver = true;
      if (movingTarget != null)
         movingTarget.willMove = false;

      for (int i = 0; i < activeRoadBlockClones.Count; i++)
         Destroy(activeRoadBlockClones[i]);
      
      Destroy(gameObject);
   }

   #region INITIALIZATION
   /// <summary>
   /// The order matters: speed must be final before the grid refresh time is derived from it, and
   /// triggerList, the pooler and aiMasterGrid must exist before PlaceStartingRoadBlocks, which
   /// spawns blocks and queues grid slices.
   /// </summary>
   void Initialize()
   {
      int playerMultiplier = PlayerProgressionKeeper.Instance.Progression.Multiplier;

      architect = Architect.Instance;

      RoadMaster.Instance.MovingAnchor = movingTarget;

      triggerOverride = false;

      // Example: a speed of 100, 8 per rank and a multiplier of 3 give 116; a multiplier of 1 adds
      // nothing, and the result is capped at maxStartingSpeedAchievableWithRank.
      movementSpeedUnitsPerSecond += startingSpeedIncreasePerRank * (playerMultiplier - 1);
      if (movementSpeedUnitsPerSecond > maxStartingSpeedAchievableWithRank)
         movementSpeedUnitsPerSecond = maxStartingSpeedAchievableWithRank;
      currentBaseSpeed = movementSpeedUnitsPerSecond;

      // From here on the anchor's fixed update calls SyncFixedUpdate, which drives field resets.
      movingTarget.syncFixedUpdate = SyncFixedUpdate;

      if (sectorPooler == null)
      {
         sectorPooler = SectorManager.Instance.SectorDataPooler;
      }

      activeRoadBlockClones = new List<GameObject>();
      activeSequenceBlocks = new List<LanveRenLevelUtility.SequenceBlock>();

      if (isTesting == false)
      {
         architect.Setup(sectorPooler, null);
      }
      else
      {
         architect.Setup(sectorPooler, testSector);
         SectorManager.Instance.ChangeSquadDatabase(testSquadDataholder);
      }
      
      aiMasterGrid = new GridMaster();
      // Time in seconds to cross one 25-unit grid slice at the starting speed; at 50 units per
      // second this is 0.5.
      aiMasterGrid.Initialize(25 / movementSpeedUnitsPerSecond);

      movingTarget.willMove = true;

      triggerList = new List<TriggerData>();
      // TreasureMaster must sit on the same GameObject.
      treasureMaster = GetComponent<TreasureMaster>();
      treasureMaster.Initialize(this);

      PlaceStartingRoadBlocks();

      aiMasterGrid.InitializeTheGrid(baseDistance, freeCellFactor, partialCellFactor, unsafeCellFactor, movingTarget.transform.position.z);

      isInitialized = true;
   }
   #endregion

   private void OnMilestoneChanged(int newMilestone){}

   /// <summary>
   /// The pause is kept both on the anchor, which stops its movement, and locally, which stops
   /// Update.
   /// </summary>
   private void OnLevelPaused(bool isPaused, bool tutorial)
   {
      if (isPaused)
      {
         movingTarget.willMove = false;
         this.isPaused = true;
      }
      else
      {
         movingTarget.willMove = true;
         this.isPaused = false;
      }
   }

   void OnLevelCreationStart()
   {
      Initialize();
   }

   void OnAIFrame()
   {
      aiMasterGrid.AiUpdate();
   }

   /// <summary>
   /// Example: with the anchor at 1000 and spawnerZPosition at 1800, the spawner becomes 800, and
   /// listeners, the anchor, pending triggers and every block root are each shifted back by 1000.
   /// </summary>
   void ExecuteFieldReset()
   {
      spawnerZPosition -= movingTarget.transform.position.z;
      float movingTargetZPosition = movingTarget.transform.position.z;

      // Notify LevelCreationEventManager the listeners that are listening, this will pass it to all components that are subscribed to this event
      LevelCreationEventManager.TriggerFieldReset(movingTargetZPosition);

      // Notify the movingTarget class that the field reset is over 
      movingTarget.OnFieldReset(movingTargetZPosition);

      // Notify all the triggers that there is a fieldreset
      {
         for (int i = 0; i < triggerList.Count; i++)
         {
            TriggerData triggerData = triggerList[i];
            triggerData.FieldResetUpdate(movingTargetZPosition);
         }
      }
      
      // Notify all the games objects inside the roadblocks that they need to transform their local positions
      {
         for (int i = 0; i < activeRoadBlockClones.Count; i++)
         {
            GameObject roadClone = activeRoadBlockClones[i];
            roadClone.transform.position = new Vector3(
               roadClone.transform.position.x,
               roadClone.transform.position.y,
               roadClone.transform.position.z - movingTargetZPosition);
         }
      }

      // msxZ is recorded after the shift so the reset itself does not show up as movementDelta.
      msxZ = lastInstantiated.transform.position.z;
   }


   /// <summary>
   /// This method is triggered in per fixed update, MovingTarget.FixedUpdate()
   /// </summary>
   public void SyncFixedUpdate()
   {
      // Check the initialzation boolean first
      if (!isInitialized)
         return;

      // Check if there is a pause
      if (isPaused)
         return;

      // Return if movingtarget is paused, this is especially useful when there are screens showing, such as level finished/level dead screens
      if (!movingTarget.willMove)
         return;

      // Check if the field reset threshold distance is reached
      if (movingTarget.transform.position.z > resetThresoldDistance)
         ExecuteFieldReset();
   }

   /// <summary>
   /// Triggers the anchor has passed fire first, then speed is ramped, old blocks are freed, and
   /// finally at most one block is spawned this frame.
   /// </summary>
   void Update()
   {
      if (!isInitialized)
         return;

      if (isPaused)
         return;

      // Return if the game has ended. 
      if (gameOver)
         return;

      // Return if movingtarget is paused, this is especially useful when there are screens showing, such as level finished/level dead screens
      if (!movingTarget.willMove)
         return;
      
      UpdateTriggers();

      UpdateSpeed();

      UpdateBlockActivity();

      movementDelta = msxZ - lastInstantiated.transform.position.z;

      movingTarget.movementSpeedUnitsPerSecond = movementSpeedUnitsPerSecond;

      // Example: spawner 1000, horizon 800 and delta 0 give a threshold of 200; each spawn adds
      // 200, so one block appears per 200 units travelled.
      float distanceThreshold = spawnerZPosition - horizonDistance - movementDelta;

      if (movingTarget.transform.position.z > distanceThreshold)
      {
         // Slices are queued before the next block is fetched, so they come from the grid decoded
         // for the previous block, and the AI queue lags spawning by one block.
         aiMasterGrid.QueueGrid(spawnerZPosition, lastInstantiated);
         InstantiateTheNewPart();

         if (!triggerOverride)
         {
            // Applies the oldest queued lane limits; with roadDepth 4, these belong to the block
            // spawned three spawns before the one just added.
            tractor.ChangePassableLaneCount(limitsList[0].left, limitsList[0].right);
         }

         limitsList.RemoveAt(0);
      }
   }

   #region road block management and running environment generation
   /// <summary>
   /// Drops references Unity has already destroyed, tracks which block the player is on, and frees
   /// at most one block per frame.
   /// </summary>
   void UpdateBlockActivity()
   {
      if (activeRoadBlockClones != null)
      {
         #region cleaning missing references
         for (int i = activeRoadBlockClones.Count - 1; i > -1; i--)
         {
            if (activeRoadBlockClones[i] == null)
            {
               activeRoadBlockClones.RemoveAt(i);
            }
         }
         #endregion
         GameObject toDestroy = null;
         for (int i = 0; i < activeRoadBlockClones.Count; i++)
         {
            GameObject clone = activeRoadBlockClones[i];
            if (clone != null)
            {
               // The test holds when the clone's z minus the ship's z minus 100 lies between -5
               // and 0; with the ship at 50, a clone at 148 gives -2.
               if (clone.transform.position.z - tractor.tractedShip.transform.position.z - 100 < 0)
               {
                  if (clone.transform.position.z - tractor.tractedShip.transform.position.z - 100 > -5)
                  {
                     if (theCloneThatPlayerIsOn != clone)
                     {
                        theCloneThatPlayerIsOn = clone;
                     }
                  }
               }
            }

            if (movingTarget.transform.position.z - clone.transform.position.z > destroyPoint)
            {
               toDestroy = clone;
               continue;
            }
         }
         // If several blocks are past destroyPoint, only the last one found is freed now; the rest
         // go on later frames.
         if (toDestroy != null)
         {
            FreeRoadBlock(toDestroy);
         }
      }
      // this is just a handler for the case when you want to create a stage in the middle of the game, example is head start
      if (triggerOverride)
      {
         // Headstart ends when the player reaches the block that was newest when headstart
         // finished.
         if (theCloneThatPlayerIsOn == headStartEndBlock && headStartEndBlock != null)
         {
            triggerOverride = false;
            headStartEndBlock = null;
         }
      }
   }

   /// <summary>
   /// Places a block at spawnerZPosition, corrected by movementDelta, then moves the spawner 200
   /// ahead, the length of one block.
   /// </summary>
   void InstantiateTheNewPart()
   {
      spawnerZPosition -= movementDelta;

      currentRoadBlock = GetNextRoadBlock();

      if (currentRoadBlock == null)
      DebugWrapper.Log("[Engineer] Object coming from queue is null!");

      spawnPosition = new Vector3(0, 0, spawnerZPosition);
      spawnerZPosition += 200;

      lastInstantiated = CreateRoadBlock(currentRoadBlock, spawnPosition);

      if (limitsList == null)
      {
         limitsList = new List<Limiter>();
      }
      // The tractor receives these lane counts later, when this entry reaches the head of
      // limitsList.
      limitsList.Add(new Limiter(currentRoadBlock.leftLaneCount, currentRoadBlock.rightLaneCount, lastInstantiated));

      ManageTriggers(currentRoadBlock, lastInstantiated.transform);
      // A fresh reference, so movementDelta is 0 until this block moves.
      msxZ = lastInstantiated.transform.position.z;
   }

   /// <summary>
   /// Immediate triggers fire now; others are cloned and pinned to world positions through the
   /// block transform. Display triggers are also added 80, 95 and 90 units behind the root for a
   /// new sector, a milestone's first block and the last sector.
   /// </summary>
   void ManageTriggers(RoadBlockType roadBlock, Transform cloneRoot)
   {
      for (int i = 0; i < roadBlock.triggerList.Count; i++)
      {
         SectorTrigger trigger = roadBlock.triggerList[i];
         if (trigger.activation == SectorTrigger.Activation.IMEDIATE)
         {
            ThrowTrigger(trigger.triggerType, trigger.parameters);
         }
         else
         {
            // Cloned so each spawned block keeps its own copy of the trigger.
            TriggerData data = new TriggerData(trigger.Clone());
            Vector3 worldPosition = cloneRoot.TransformPoint(trigger.localPosition);
            data.worldPosition = worldPosition;
            triggerList.Add(data);
         }
      }

      #region roblockinsector
      if (runtimeSectorName != roadBlock.sectorName)
      {
         runtimeSectorName = roadBlock.sectorName;

         Vector3 worldPosition = cloneRoot.TransformPoint(new Vector3(0, 0, -80));
         {
            SectorTrigger sectorStart = new SectorTrigger();
            sectorStart.triggerType = GameConstants.TriggerType.DISPLAY_CONTENT;
            sectorStart.parameters = new string[2];
            sectorStart.parameters[0] = "FIRSTROADBLOCKINSECTOR";
            sectorStart.parameters[1] = runtimeSectorName;

            TriggerData data = new TriggerData(sectorStart);
            data.worldPosition = worldPosition;
            triggerList.Add(data);
         }
      }
      #endregion

      #region FIRSTROADBLOCKINMILESTONE
      if (roadBlock.isFirst)
      {
         Vector3 worldPosition = cloneRoot.TransformPoint(new Vector3(0, 0, -95));
         {
            SectorTrigger sectorStart = new SectorTrigger();
            sectorStart.triggerType = GameConstants.TriggerType.DISPLAY_CONTENT;
            sectorStart.parameters = new string[1];
            sectorStart.parameters[0] = "FIRSTROADBLOCKINMILESTONE";

            TriggerData data = new TriggerData(sectorStart);
            data.worldPosition = worldPosition;
            triggerList.Add(data);
         }
         // Cleared on the block type itself, so reusing the same object does not repeat the
         // milestone trigger.
         roadBlock.isFirst = false;
      }
      #endregion

      #region FIRSTROADBLOCKINLASTSECTOR
      if (roadBlock.isLast)
      {
         Vector3 worldPosition = cloneRoot.TransformPoint(new Vector3(0, 0, -90));
         {
            SectorTrigger sectorStart = new SectorTrigger();
            sectorStart.triggerType = GameConstants.TriggerType.DISPLAY_CONTENT;
            sectorStart.parameters = new string[1];
            sectorStart.parameters[0] = "FIRSTROADBLOCKINLASTSECTOR";

            TriggerData data = new TriggerData(sectorStart);
            data.worldPosition = worldPosition;
            triggerList.Add(data);
         }
         roadBlock.isLast = false;
      }
      #endregion
   }
   /// <summary>
   /// During headstart every trigger is dropped here, both immediate and positional.
   /// </summary>
   void ThrowTrigger(GameConstants.TriggerType trigger, string[] parameters)
   {
      if(!triggerOverride)
         GamePlayEventManager.TriggerTrigger(trigger, parameters);
   }

   /// <summary>
   /// Walks backward so RemoveAt does not skip entries; a passed trigger is removed even when enemy
   /// squads are turned off and it does not fire.
   /// </summary>
   void UpdateTriggers()
   {
      for (int i = triggerList.Count - 1; i > -1; i--)
      {
         TriggerData triggerData = triggerList[i];

         if (movingTarget.transform.position.z > triggerData.worldPosition.z)
         {
            if (triggerData.trigger.triggerType == GameConstants.TriggerType.SPAWN_ENEMY_SQUAD)
            {
               if (generateEnemies)
               {
                  ThrowTrigger(triggerData.trigger.triggerType, triggerData.trigger.parameters);
               }
            }
            else
            {
               ThrowTrigger(triggerData.trigger.triggerType, triggerData.trigger.parameters);
            }

            triggerList.RemoveAt(i);
         }
      }
   }

   GameObject CreateRoadBlock(RoadBlockType roadBlock, Vector3 position)
   {
      blockIndex ++;
      
      LanveRenLevelUtility.SequenceBlock seq = new LanveRenLevelUtility.SequenceBlock();
      GameObject obj = new GameObject();
      obj.name = "Block" + blockIndex;
      obj.transform.position = position;
      
      // The pool builds the block's parts under the new root, honouring the generation flags.
      seq = LanveRenLevelUtility.Pool.RoadBlockType(roadBlock, obj.transform, generateTerrainParts, generateRail, generateObstacles, generateCosmetics);
      seq.root = obj.transform;
      
      activeRoadBlockClones.Add(obj);
      activeSequenceBlocks.Add(seq);

      // Treasure placement runs only when collectibles are on, and it is given the new root
      // transform.
      if (generateCollectibles)
         LevelCreationEventManager.TriggerPlaceTreasures(roadBlock, obj.transform);
      
      LevelCreationEventManager.TriggerRoadBlockCreationFrame();

      return obj;
   }

   /// <summary>
   /// Returns each pooled part of the block's sequence, then destroys the root and removes the
   /// block from both tracking lists.
   /// </summary>
   void FreeRoadBlock(GameObject roadBlockToFree)
   {
      LanveRenLevelUtility.SequenceBlock SeqToRelease = null;
      for (int i = 0; i < activeSequenceBlocks.Count; i++)
      {
         if (activeSequenceBlocks[i].root == roadBlockToFree.transform)
         {
            SeqToRelease = activeSequenceBlocks[i];
            break;
         }
      }

      if (SeqToRelease.terrains != null)
      {
         for (int j = 0; j < SeqToRelease.terrains.Length; j++)
         {
            // Checks both the array entry and its gameObject before freeing.
            if(SeqToRelease.terrains[j] != null)
            if (SeqToRelease.terrains[j].gameObject != null)
            {
               LanveRenLevelUtility.Pool.Free(SeqToRelease.terrains[j].gameObject);
            }
         }
      }

      if (SeqToRelease.obstacles != null)
      {
         for (int j = 0; j < SeqToRelease.obstacles.Length; j++)
         {
            if (SeqToRelease.obstacles[j] != null)
            if (SeqToRelease.obstacles[j].gameObject != null)
            {
               LanveRenLevelUtility.Pool.Free(SeqToRelease.obstacles[j].gameObject);
            }
         }
      }

      if (SeqToRelease.cosmetics != null)
      {
         for (int j = 0; j < SeqToRelease.cosmetics.Length; j++)
         {
            if (SeqToRelease.cosmetics[j] != null)
            if (SeqToRelease.cosmetics[j].gameObject != null)
            {
               LanveRenLevelUtility.Pool.Free(SeqToRelease.cosmetics[j].gameObject);
            }
         }
      }

      if (SeqToRelease.rail != null)
      {
         if (SeqToRelease.rail.gameObject != null)
         {
            LanveRenLevelUtility.Pool.Free(SeqToRelease.rail.gameObject);
         }
      }

      Destroy(SeqToRelease.root.gameObject);

      activeSequenceBlocks.Remove(SeqToRelease);
      activeRoadBlockClones.Remove(roadBlockToFree);
   }

   #endregion

   #region AI AND GRID MANAGEMENT

   /// <summary>
   /// Decoding here replaces the grid that the next QueueGrid call turns into slices.
   /// </summary>
   RoadBlockType GetNextRoadBlock()
   {
      currentRoadBlock = architect.GetNextRoadBlock();     
      aiMasterGrid.DecodeNewGrid(currentRoadBlock);
      return currentRoadBlock;
   }   

   /// <summary>
   /// The first QueueGrid call has no decoded grid yet and queues nothing; each later call queues
   /// 200/25 = 8 slices, which InitializeAIMovement consumes after the loop.
   /// </summary>
   void PlaceStartingRoadBlocks()
   {
      for (int i = 0; i < roadDepth; i++)
      {
         aiMasterGrid.QueueGrid(0, lastInstantiated);
         InstantiateTheNewPart();
      }
      msxZ = lastInstantiated.transform.position.z;
      aiMasterGrid.InitializeAIMovement(activeAiY, activeAiZ, safeBufferSize, tractor.tractedShip.transform.position, cellZShiftAmount, reInitialize);
      // The lookahead equals the total length already placed ahead of the start.
      horizonDistance = spawnerZPosition;
      // The first block's limits apply at once; the rest wait for spawns in Update.
      tractor.ChangePassableLaneCount(limitsList[0].left, limitsList[0].right);
      limitsList.RemoveAt(0);
   }

   void RefreshPlayerPosition()
   {
      if (tractor != null && tractor.tractedShip != null)
         aiMasterGrid.RefreshPlayerPosition(tractor.tractedShip.transform.position);
   }
   #endregion

   /// <summary>
   /// The ramp rate reaches the target in the given seconds: going from 100 to 140 in 0.5 seconds
   /// gives 80 per second.
   /// </summary>
   void OnFlightSpeed(int newSpeed, float seconds)
   {
      targetSpeed = newSpeed;
      speedChangeStep = (targetSpeed - movementSpeedUnitsPerSecond) / seconds;
   }

   void OnChangeRelativeFlightSpeed(int newSpeed, float seconds)
   {
      // The change is relative to currentBaseSpeed: a base of 120 and -20 give a target of 100,
      // and any value of -9000 or lower ramps to a stop.
      if(newSpeed > -9000)
         OnFlightSpeed((int)currentBaseSpeed + newSpeed, seconds);
      else
      {
         OnFlightSpeed(0, seconds);
      }
   }

   /// <summary>
   /// Clamping by the sign of the step stops the speed from overshooting the target, and
   /// Approximately snaps it exactly onto the target. The current speed is published to
   /// SectorManager every frame, even when unchanged.
   /// </summary>
   void UpdateSpeed()
   {
      if (movementSpeedUnitsPerSecond != targetSpeed && speedChangeStep != 0)
      {
         float speedChange = speedChangeStep * Time.deltaTime;
         movementSpeedUnitsPerSecond += speedChange;

         if (speedChangeStep > 0)
         {
            movementSpeedUnitsPerSecond = Mathf.Clamp(movementSpeedUnitsPerSecond, 0, targetSpeed);
         }
         else if (speedChangeStep < 0)
         {
            movementSpeedUnitsPerSecond = Mathf.Clamp(movementSpeedUnitsPerSecond, targetSpeed, Mathf.Infinity);
         }
         if (Mathf.Approximately(movementSpeedUnitsPerSecond, targetSpeed))
         {
            speedChangeStep = 0;
            movementSpeedUnitsPerSecond = targetSpeed;
         }
      }
      
      SectorManager.Instance.currentIntSpeed = (int)movementSpeedUnitsPerSecond;
      SectorManager.Instance.currentRealSpeed = movementSpeedUnitsPerSecond;
   }

   void OnDisable()
   {
      DeInitialize();
   }

   /// <summary>
   /// Start turns override on; the end marks the newest block, and override lifts in
   /// UpdateBlockActivity once the player reaches it.
   /// </summary>
   private void OnHeadstart(bool isStarted)
   {
      if (isStarted)
      {
         triggerOverride = true;
         headStartEndBlock = null;
      }
      else
      {
         headStartEndBlock = activeRoadBlockClones[activeRoadBlockClones.Count - 1];
      }
   }
   GameObject headStartEndBlock = null;

   /// <summary>
   /// milestone that will accelerate the gameplay
   /// </summary>
   private void OnPlayerEntersMilestone(int milestone)
   {
      // Milestone 0, and milestone 1 when it is set to be skipped, leave the base unchanged, but
      // the speed still ramps back to the base. Example: base 235, step 10 and a cap of 240 give
      // 240.
      if(accelerativeDesign)
      {
         if (milestone != 0)
         {
            if (milestone == 1 && accelerationIgnoresFirstMilestone)
            {
               
            }
            else
            {
               if (currentBaseSpeed < ultimateMaxSpeed)
               {
                  currentBaseSpeed = currentBaseSpeed + targetSpeedIncreasePerMilestone;
                  if (currentBaseSpeed > ultimateMaxSpeed)
                     currentBaseSpeed = ultimateMaxSpeed;
               }
            }
         }

         OnFlightSpeed((int)currentBaseSpeed, accelerationDuration);
      }
   }

   /// <summary>
   /// Releases the architect, treasure and AI grid singletons, then removes every subscription made
   /// in OnEnable.
   /// </summary>
   private void DeInitialize()
   {
      triggerOverride = false;
      // logic codes
      if (architect != null)
         architect.Kill();

      architect = null;
      Architect.Release();
     
      // treasure
      if(treasureMaster != null)
         treasureMaster.Kill();

      // ai
      if(aiMasterGrid!=null)
         aiMasterGrid.Kill();

      aiMasterGrid = null;

      GamePlayEventManager.OnChangeFlightSpeed -= OnChangeRelativeFlightSpeed;
      GameManager.OnLevelPaused -= OnLevelPaused;
      LevelCreationEventManager.OnRefreshPlayerPosition -= RefreshPlayerPosition;
      LevelCreationEventManager.OnLevelCreationStart -= OnLevelCreationStart;
      LevelCreationEventManager.OnHeadstartUpdate -= OnHeadstart;
      LevelCreationEventManager.OnAIFrame -= OnAIFrame;
      GamePlayEventManager.OnMilestoneChanged -= OnMilestoneChanged;
      GameManager.OnPlayerRevived -= OnPlayerRevived;
      GameManager.OnLevelFinished -= OnLevelFinished;
      GamePlayEventManager.OnPlayerEntersMilestone -= OnPlayerEntersMilestone;
   }
}
