using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// It is the job of the engineer to call the Create, Initialize initial once (4 step) just once per level.
/// AIUpdate is called per lapsed time per refresh rate. This is responsible for the AI slice generation
/// and concomitant movement. Kill is responsible for releasing the AiMovement portion/gamesingleInstance.
/// This is to be called when the level has finished.
/// </summary>
public class GridMaster
{
   int gridSliceIndex;
   bool[,,] currentGrid;
   /// <summary>
   /// Each slice is 9 by 4 cells and covers 25 units of z.
   /// </summary>
   Queue<bool[,]> aiGridQueue;
   private float lastZPos;

   GameObject debugFolder;
   AStarPathFinder aStarPathFinder;
   GridAIMovement gridAIMovement;
   Vector3 currentPlayerPosition;
   float refreshTime;
   float newObjectLength;

   public GridMaster()
   {

   }

   public void Kill()
   {
      GridAIMovement.Release();
      currentGrid = null;
      aiGridQueue = null;
   }

   #region CREATOR, INITIALIZER AND DATA FLUSH
   /// <summary>
   /// Initialize the level specific parameters
   /// </summary>
   public void Initialize(float refreshTime)
   {
      this.refreshTime = refreshTime;
      aiGridQueue = new Queue<bool[,]>();
      aStarPathFinder = AStarPathFinder.Instance;
   }

   /// <summary>
   /// Assign the AI movement behavior per level basis and initialize the grid introducing the latter to the AI framework.
   /// </summary>
   public void InitializeTheGrid(int baseDistance, int freeCellFactor, 
      int partialCellFactor, int unsafeCellFactor, float movingTargetZPosition)
   {
      aStarPathFinder.Initialize(baseDistance, freeCellFactor, partialCellFactor, unsafeCellFactor);

      gridAIMovement = GridAIMovement.Instance;
   }

   /// <summary>
   /// Initialize the AI Movement per level basis. This part refreshes the AI gamesingleInstance for the new task in this level.
   /// All the necesarily behavior change must be handled in this part like number of lane change or AI Height change.
   /// </summary>
   public void InitializeAIMovement(int activeAiY, int activeAiZ, int safeBufferSize, Vector3 playerPosition, int cellZShiftAmount, bool reInitialize)
   {
      int n = aiGridQueue.Count;
      // The first cellZShiftAmount slices are drawn but left out of the initial grid. The AI
      // target start is moved forward 25 units for each one left out.
      bool[,,] currentGrid = new bool[9, 4, n - cellZShiftAmount];
      
      for (int i = 0; i < n; i++)
      {
         bool[,] gridSlice = aiGridQueue.Dequeue();        
         // lastZPos is the centre of slice i. For example, i = 2 gives 62.5.
         lastZPos = (i + 0.5f) * 25f;

         LevelCreationEventManager.TriggerDrawGridSlice(gridSlice);
         if (i > cellZShiftAmount - 1)
         {
            for (int j = 0; j < 9; j++)
            {
               for (int k = 0; k < 4; k++)
               {
                  currentGrid[j, k, i - cellZShiftAmount] = gridSlice[j, k];
               }
            }
         }
      }
        
      GridAIMovement.Initialize(25, currentGrid, activeAiY, activeAiZ,
         refreshTime, safeBufferSize, playerPosition, 
         new Vector3(playerPosition.x, playerPosition.y, playerPosition.z + (25 * cellZShiftAmount)), reInitialize);
   }
   #endregion

   public void RefreshPlayerPosition(Vector3 playerPosition)
   {
      currentPlayerPosition = playerPosition;
   }

   /// <summary>
   /// Runtime update of AI Move
   /// </summary>
   public void AiUpdate()
   {
      bool[,] currentSlice = null;
      if (aiGridQueue != null)
      {
         if (aiGridQueue.Count > 0)
         {
            currentSlice = aiGridQueue.Dequeue();
         }
      }

      if (currentSlice != null)
      {
         lastZPos += 25;
         LevelCreationEventManager.TriggerDrawGridSlice(currentSlice);
         gridSliceIndex++;
         LevelCreationEventManager.TriggerRefreshPlayerPosition();
         gridAIMovement.UpdateGrid(currentSlice, currentPlayerPosition, refreshTime);
      }
   }

   /// <summary>
   /// Fill in the queue with grid slices and push in that in the AI Move gamesingleInstance. The entire data slices this queue per round trip.
   /// </summary>
   public void QueueGrid(float partZ, GameObject lastRoadBlockObject)
   {
      if (currentGrid != null)
      {
         int xSequence = currentGrid.GetLength(0);
         int ySequence = currentGrid.GetLength(1);
         int zSequence = currentGrid.GetLength(2);
         int xIndicator = 0;

         // A grid narrower than 9 columns is centred. For example, 5 columns start at index 2.
         xIndicator = (9 - xSequence) / 2;

         // A 200 unit block gives 8 slices. Only the first zSteps z-layers of the decoded grid are
         // copied.
         int zSteps = (int)(newObjectLength / 25);

         if (zSteps < zSequence)
         {
            Debug.Log("zSteps < currentGridZSize");
         }

         for (int k = 0; k < zSteps; k++)
         {
            // Cells outside the decoded width default to true.
            bool[,] gridSlice = new bool[9, 4];
            for (int j = 0; j < 9; j++)
            {
               for (int i = 0; i < 4; i++)
               {
                  gridSlice[j, i] = true;
               }
            }

            for (int i = 0; i < xSequence; i++)
            {
               for (int j = 0; j < ySequence; j++)
               {
                  gridSlice[i + xIndicator, j] = currentGrid[i, j, k];
               }
            }
            aiGridQueue.Enqueue(gridSlice);
         }
      }
      // The slice index restarts with every block that is queued.
      gridSliceIndex = 0;
   }

   public bool DebugCheckIfGridSliceIsEmpty(bool[,] gridSlice)
   {
      bool isThereASpace = false;
      if (gridSlice != null)
      {
         for (int i = 0; i < gridSlice.GetLength(0); i++)
         {
            for (int j = 0; j < gridSlice.GetLength(1); j++)
            {
               if (gridSlice[i, j])
               {
                  isThereASpace = true;
                  break;
               }
            }
         }
         if (!isThereASpace)
         {
            return true;
         }
      }
      return false;
   }

   /// <summary>
   /// Decode the new grid from AIBehavior
   /// </summary>
   public void DecodeNewGrid(RoadBlockType currentRoadBlock)
   {
      if (currentRoadBlock != null)
      {
         // Every block is treated as 200 units long, whether or not it has an AI grid. Without a
         // grid, the previous decoded grid stays in place.
         newObjectLength = 2 * 100;
         if (currentRoadBlock.aiGrid != null)
         {
            SectorManager sectorManager = SectorManager.Instance;
            if(currentRoadBlock != null && sectorManager != null)
               currentGrid = SectorManager.Instance.Decode(currentRoadBlock.aiGrid.data.ToArray()) as bool[,,];
         }
      }
   }

   /// <summary>
   /// Due to the fact that the grid only accomodates maximum of 4 columns extended laterally, and even with the center becomes not identical
   /// anymore, I think to meet the situation there is no point at all of using the center of the ship as the spearhead, rather letting the center column
   /// of the grid be the spearhead as it is in the game as reference. I can say of doing this, I must drop the safezone rule wrt to x axis 
   /// </summary> 
   public bool[,,] ShiftGrid(bool[,,] rawGrid)
   {
      // Each y layer moves down by one. The top layer is left false and the bottom layer is
      // dropped.
      bool[,,] shiftedGrid = new bool[rawGrid.GetLength(0), rawGrid.GetLength(1), rawGrid.GetLength(2)];
      for (int i = 0; i < rawGrid.GetLength(0); i++)
      {
         for (int j = 1; j < rawGrid.GetLength(1); j++)
         {
            for (int k = 0; k < rawGrid.GetLength(2); k++)
            {
               shiftedGrid[i, j - 1, k] = rawGrid[i, j, k];
            }
         }
      }
      return shiftedGrid;
   }
}
