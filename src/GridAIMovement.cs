using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;

/// <summary>
/// Singleton grid of cell states shared by all enemies. Axis z is depth, obstacles enter at z - 1
/// and move one cell towards z = 0 per frame. Cells behind an obstacle are marked Unsafe for
/// safeBufferSize cells.
/// </summary>
public class GridAIMovement {

    public delegate void NewFrameEvent();
    public static event NewFrameEvent NewFrame;
    public delegate void OnGridInitializedEvent(bool reinitialized);
    public static event OnGridInitializedEvent OnGridInitialized;
    public delegate void OnPlayerMovedEvent();
    public static event OnPlayerMovedEvent OnPlayerMoved;
    public delegate void BossMovementEvent(Boss boss, BossMovement movement);
    public static event BossMovementEvent OnBossMovementFinished;

    /// <summary>
    /// Double-checked locking below reads this field outside the lock, so it is declared volatile.
    /// </summary>
    private static volatile GridAIMovement instance;
    private int x;
    private int y;
    private int z;
    private int yActive;
    private int zActive;
    private float cellSize;
    private float halfCellSize;
    private float frameDuration;
    private int safeBufferSize;
    private System.Random random = new System.Random();


    private Movement.CellState[][][] cells; //1st index is x (column), 2nd index is y (row), 3rd index is z (depth)
    private List<VectorInt3> obstacleCells;
    private int gridUpdateCount;
    private VectorInt3 playerCell;
    private Vector3 gridAnchorPosition;



    public static GridAIMovement Instance {
        get {
            if (instance == null) {
                lock (syncLock) {
                    if (instance == null) {
                        // Falls back to a 5x3x7 grid with no obstacles, 50 unit cells, yActive 3,
                        // zActive 3 and a safe buffer of 1, so callers never get null.
                        Debug.LogWarning("Access to Grid AI Movement instance before initialization. Initializing with defaults." +
                            "\nThis is probably due to an error in the initialization logic, please check your code!");
                        instance = new GridAIMovement();
                        instance.Initialize(50f, new bool[5, 3, 7], 3, 3, 100f, 1, Vector3.zero, Vector3.zero);
                    }
                }
            }
            return instance;
        }
    }

    private GridAIMovement() {
    }

    private static object syncLock = new object();

    public static void Release() {
        lock (syncLock) {
            instance = null;
        }
    }

    /// <summary>
    /// A second call while an instance exists keeps the old grid and only raises OnGridInitialized
    /// and the release below. Call Release first to rebuild with new sizes.
    /// </summary>
    public static void Initialize (float cellSize, bool[,,] obstacles, int yActive, int zActive, float frameDuration, int safeBufferSize,
        Vector3 playerPosition, Vector3 playerReferencePosition, bool reinitialize) {
        lock (syncLock) {
            if (instance == null) {
                instance = new GridAIMovement();
                instance.Initialize(cellSize, obstacles, yActive, zActive, frameDuration, safeBufferSize, playerPosition, playerReferencePosition);
            }
        }
        // Raised after the instance exists, so handlers can read Instance.GridAnchorPosition
        // without hitting the default fallback.
        if (OnGridInitialized != null) {
            OnGridInitialized(reinitialize);
        }

        // release player position cell (assumed to be at (0,0,0))
        PathInfo info = instance.UpdatePosition(instance.Cell2Coordinates(new VectorInt3(0, 0, 0)),
            instance.Cell2Coordinates(new VectorInt3(0, 0, 0)), Movement.Intent.StayClose, Movement.Agility.Fast, false, false, false);
        // The StayClose update above reserves a cell near the player as a side effect. Releasing
        // the last path point frees that reservation, so startup leaves no phantom enemy.
        instance.ReleaseDestination(info.Path[info.Path.Count - 1]);
    }


    public static void TriggerOnPlayerMoved() {
        if (OnPlayerMoved != null) {
            OnPlayerMoved();
        }
    }

    public static void TriggerBossMovementFinished(Boss boss, BossMovement movement) {
        if (OnBossMovementFinished != null) {
            OnBossMovementFinished(boss, movement);
        }
    }

    // updates the cell information and LOCKS the cells that are occupied by obstacles
    public void UpdateGrid(bool[,] obstacles, Vector3 playerPosition, float frameDuration) {
        // UpdateGrid assumes obstacles is at least x by y. It only frees cells that held
        // obstacles, so enemy reservations survive a frame.
        this.frameDuration = frameDuration;

        playerCell = PlayerCoordinates2Cell(playerPosition);

        // determine the new obstacle positions
        List<VectorInt3> tempObstacleCells = new List<VectorInt3>();
        for (int i = 0; i < obstacleCells.Count; i++) {
            // free the cell the obstacle was previously at
            cells[obstacleCells[i].x][obstacleCells[i].y][obstacleCells[i].z] = Movement.CellState.Free;
            // update the position of the obstacles
            if (obstacleCells[i].z >= 1) {
                // Obstacles at z = 0 are freed and dropped from the list, which is how they leave
                // the grid.
                tempObstacleCells.Add(new VectorInt3(obstacleCells[i].x, obstacleCells[i].y, obstacleCells[i].z - 1));
                cells[obstacleCells[i].x][obstacleCells[i].y][obstacleCells[i].z - 1] = Movement.CellState.Obstacle;
                if (safeBufferSize >= 1) {
                    for (int k = 1; k <= safeBufferSize; k++) {
                        // Buffer cells start at z - 2 here because the obstacle now sits at z - 1.
                        // With buffer 2 and an obstacle moving from 5 to 4, cells 3 and 2 become
                        // Unsafe.
                        if (obstacleCells[i].z - k - 1 >= 0) {
                            // the obstacles were already updated, don't overwrite those changes!
                            if (cells[obstacleCells[i].x][obstacleCells[i].y][obstacleCells[i].z - k - 1] != Movement.CellState.Obstacle) {
                                cells[obstacleCells[i].x][obstacleCells[i].y][obstacleCells[i].z - k - 1] = Movement.CellState.Unsafe;
                            }
                        }
                    }
                }
            }
        }


        // add new obstacles
        int zStart = z - 1;
        // New row always enters at the deepest slice, z - 1.
        for (int ix = 0; ix < x; ix++) {
            for (int iy = 0; iy < y; iy++) {
                // it's an obstacle
                if (obstacles[ix, iy]) {
                    // where in the grid
                    cells[ix][iy][zStart] = Movement.CellState.Obstacle;
                    // keep track of the obstacle cells
                    tempObstacleCells.Add(new VectorInt3(ix, iy, zStart));

                    if (safeBufferSize >= 1) {
                        // specify unsafe cells: zero indicates a collision (special case)
                        for (int k = 1; k <= safeBufferSize; k++) {
                            if (zStart - k >= 0 && cells[ix][iy][zStart - k] != Movement.CellState.Obstacle) {
                                // don't mark existing obstacles as unsafe!
                                cells[ix][iy][zStart - k] = Movement.CellState.Unsafe;
                            }
                        }
                    }

                }
            }
        }
        obstacleCells = tempObstacleCells;

        // Only this overload advances player progression. The other overload raises NewFrame
        // without it.
        PlayerProgressionKeeper.Instance.NewFrame();
        // trigger event
        if (NewFrame != null) {
            NewFrame();
        }
    }

    /**
     * (Better) grid update that reduces the number of operatins avoiding a lot of the 
     * cell overwriting.
     **/
    public void UpdateGrid(bool[,] obstacles, Vector3 playerPosition, float frameDuration, bool dummy) {
        this.frameDuration = frameDuration;

        playerCell = PlayerCoordinates2Cell(playerPosition);

        // determine the new obstacle positions
        int oldLength = obstacleCells.Count;
        // Iterating backwards while appending keeps indices 0..oldLength-1 as the old entries,
        // which RemoveRange then drops in one go.
        for(int i = obstacleCells.Count - 1; i >= 0; i--) {
            VectorInt3 cell = obstacleCells[i];
            // free the cell the obstacle was previously at
            cells[cell.x][cell.y][cell.z] = Movement.CellState.Free;
            // update the position of the obstacles
            if (cell.z >= 1) {
                // keep track of the obstacle cells
                VectorInt3 newCell = new VectorInt3(cell.x, cell.y, cell.z - 1);
                obstacleCells.Add(newCell);
            }
        }
        // remove the previous obstacles
        obstacleCells.RemoveRange(0, oldLength);

        // reverse the order of obstacles, so they will be processed from back to top
        // because they are inserted in back to top order, the list would still expand!
        if (gridUpdateCount++ % 2 == 0) {
            // The backwards copy reverses the list each frame. Reversing every other frame
            // restores the back-to-front order set in Initialize.
            obstacleCells.Reverse();
        }

        // add obstacles of new row
        int zStart = z - 1;
        for (int ix = 0; ix < x; ix++) {
            for (int iy = 0; iy < y; iy++) {
                // it's an obstacle
                if (obstacles[ix, iy]) {
                    // keep track of the obstacle cells
                    obstacleCells.Add(new VectorInt3(ix, iy, zStart));
                }
            }
        }

        // assign obstacles to grid & mark unsafe cells
        for (int i = 0; i < obstacleCells.Count; i++) {
            VectorInt3 cell = obstacleCells[i];

            // mark obstacle cell in the grid
            cells[cell.x][cell.y][cell.z] = Movement.CellState.Obstacle;

            // mark unsafe cells (not obstacles)
            if (safeBufferSize >= 1) {
                for (int k = 1; k <= safeBufferSize; k++) {
                    if (cell.z - k >= 0 && cells[cell.x][cell.y][cell.z - k] != Movement.CellState.Obstacle) {
                        // don't mark existing obstacles as unsafe!
                        cells[cell.x][cell.y][cell.z - k] = Movement.CellState.Unsafe;
                    }
                }
            }
        }

        // trigger event
        if (NewFrame != null) {
            NewFrame();
        }
    }

    /// <summary>
    /// Synchronized locks on this instance, so concurrent callers serialize with each other.
    /// UpdateGrid does not take the lock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)] // thread safety
    public PathInfo UpdatePosition(Vector3 current, Movement.DestinationType destType, VectorInt3 destCell, VectorInt3 destDiff) {
        VectorInt3 currentCell = Coordinates2Cell(current);
        List<Vector3> path = new List<Vector3>();

        VectorInt3 target;
        if (destType == Movement.DestinationType.Absolute) {
            target = destCell;
        } else {
            target = currentCell + destDiff;
        }

        // Only a Free target inside the grid is searched. Otherwise, or when no path exists, the
        // path is just the current cell.
        if (currentCell != target && Movement.PositionInGrid(target, cells) && cells[target.x][target.y][target.z] == Movement.CellState.Free) {
            List<VectorInt3> pathCells = AStarPathFinder.Instance.FindPath(currentCell, target, cells);

            if (pathCells != null) {
                for (int st = 0; st < pathCells.Count; st++) {
                    path.Add(Cell2Coordinates(pathCells[st]));
                }
            } else { // could not find a path
                path.Add(Cell2Coordinates(currentCell));
            }
        } else {
            path.Add(Cell2Coordinates(currentCell));
        }

        return new PathInfo(path, 0, 0.0f, false);
    }

    /// <summary>
    /// Main enemy step: choose a target by intent, cut the path to agility, release the previous
    /// reservation, reserve the new cell, and report how long the enemy may wait there.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)] // thread safety
    public PathInfo UpdatePosition(Vector3 current, Vector3 previousDest, Movement.Intent intent,
        Movement.Agility agility, bool mustChangePosition, bool positionInitialization, bool occupyCell) {

        VectorInt3 currentCell = Coordinates2Cell(current);
        // a little safeguard to be extra sure an entity never goes out of the grid
        if (!Movement.PositionInGrid(currentCell, cells)) {
            currentCell = Movement.RepositionInGrid(currentCell, cells, yActive, zActive);
        }
        VectorInt3 previousDestCell = Coordinates2Cell(previousDest);
        // a little safeguard to be extra sure an entity never goes out of the grid
        if (!Movement.PositionInGrid(previousDestCell, cells)) {
            previousDestCell = Movement.RepositionInGrid(previousDestCell, cells, yActive, zActive);
        }

        VectorInt3 target = DetermineTarget(currentCell, intent, mustChangePosition, positionInitialization);

        bool pathPartial = false;
        List<Vector3> path = new List<Vector3>();
        if (currentCell == target) {
            path.Add(Cell2Coordinates(currentCell));
        } else {
            List<VectorInt3> pathCells = AStarPathFinder.Instance.FindPath(currentCell, target, cells);

            if (pathCells != null) {
                // ValidatePath fills path and may move the target back to the last Free cell
                // within agility.
                ValidatedPath vp = ValidatePath(pathCells, current, agility, path);
                target = vp.Destination;
                pathPartial = vp.PathPartial;
            } else { // could not find a path
                path.Add(Cell2Coordinates(currentCell));
                target = currentCell;
                pathPartial = true;
            }
        }

        // count the cells ahead in the grid until the next obstacle or unsafe cell
        int waitCount;
        // waitCount ends at the first Obstacle or Unsafe cell ahead of the target, or at z when
        // none exists.
        for (waitCount = target.z + 1; waitCount < z; waitCount++) {
            if (cells[target.x][target.y][waitCount] == Movement.CellState.Obstacle
                || cells[target.x][target.y][waitCount] == Movement.CellState.Unsafe) {
                break;
            }
        }

        // don't set the current cell as partially enemy on the position initialization
        if (!positionInitialization) {
            // Release comes before occupy, so an enemy that stays put ends up reserving its own
            // cell again.
            ReleaseCell(previousDestCell);
        }
        // if it should be occupied, upgrade its state from Partially Enemy to Enemy if the tile is not an Obstacle or Unsafe
        OccupyCell(target, occupyCell);

        // Free cells between the target and the next hazard. A target at z 2 with Unsafe at 5
        // gives 5 - 2 - 1 = 2. With nothing ahead it gives z - target.z - 1.
        int waitValue = waitCount - target.z - 1;
        return new PathInfo(path, waitValue, frameDuration, pathPartial);
    }


    /// <summary>
    /// Sizes are taken from the obstacles array, so x, y and z always match the cells array.
    /// </summary>
    private void Initialize(float cellSize, bool[,,] obstacles, int yActive, int zActive, float frameDuration, int safeBufferSize,
        Vector3 playerPosition, Vector3 playerReferencePosition) {
        // Initialization of the grid
        this.frameDuration = frameDuration;
        this.cellSize = cellSize;
        halfCellSize = cellSize / 2.0f;
        x = obstacles.GetLength(0);
        y = obstacles.GetLength(1);
        z = obstacles.GetLength(2);
        this.yActive = yActive;
        this.zActive = zActive;
        this.frameDuration = frameDuration;
        this.safeBufferSize = safeBufferSize;

        // Enemies are static objects: their update in the motion memory is physical, 
        // so it will occur the first time the UpdatePosition function is called
        

        playerCell = PlayerCoordinates2Cell(playerPosition);

        // calculate grid anchor for camera tweening
        gridAnchorPosition = DetermineGridAnchorPosition(playerReferencePosition);

        // initialize the cells to free
        // first index is x (column), second index is y (row), third index is z (depth)
        cells = new Movement.CellState[x][][];
        // Jagged arrays use GetLength(0) as each level's length.
        for (int ic = 0; ic < cells.GetLength(0); ic++) {
            cells[ic] = new Movement.CellState[y][];
            for (int jr = 0; jr < cells[ic].GetLength(0); jr++) {
                cells[ic][jr] = new Movement.CellState[z];
            }
        }

        // set obstacles in order back to front since obstacles pass from back to front during the grid update
        // when the order is reversed, sometimes an obstacle 1 step in front of the player can be missed
        obstacleCells = new List<VectorInt3>();
        // keep track of how many times the grid update similar to a frame counter, to be able to switch the obstacle
        // list order so they remain in the correct order
        gridUpdateCount = 0;
        // z is the outer loop, so obstacleCells is ordered front (z = 0) to back, the order
        // UpdateGrid relies on.
        for (int zi = 0; zi < z; zi++) {
            for (int xi = 0; xi < x; xi++) {
                for (int yi = 0; yi < y; yi++) {
                    if (obstacles[xi, yi, zi]) {
                        cells[xi][yi][zi] = Movement.CellState.Obstacle;
                        // keep track of the obstacle cells
                        obstacleCells.Add(new VectorInt3(xi, yi, zi));

                        if (safeBufferSize >= 1) {
                            // specify unsafe cells 
                            for (int k = 1; k <= safeBufferSize; k++) {
                                if (zi - k >= 0 && cells[xi][yi][zi - k] != Movement.CellState.Obstacle) {
                                    // don't mark existing obstacles as unsafe!
                                    cells[xi][yi][zi - k] = Movement.CellState.Unsafe;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    //**********************************************************************
    //                          **********
    // ************************* IN PATHS *****************************
    //                          **********
    //**********************************************************************
    private ValidatedPath ValidatePath(List<VectorInt3> pathCells, Vector3 current, Movement.Agility agility, List<Vector3> path) {
        // agility check
        bool pathPartial = false;
        // Agility is used as the maximum number of steps. The path includes the start cell, so
        // Count - 1 is the step count.
        if ((int)agility < pathCells.Count - 1) {          
            // has a path greater than the agility
            pathCells.RemoveRange((int)agility + 1, pathCells.Count - (int)agility - 1);
            pathPartial = true;
        }
        // identify target before checking it as to ensure it is absolutely final
        VectorInt3 target = pathCells[pathCells.Count - 1];
        // agility check
        if (pathPartial) {
            // a path greater than the agility has been found and truncated
            while (pathCells.Count > 1 && cells[target.x][target.y][target.z] != Movement.CellState.Free) {
                pathCells.RemoveAt(pathCells.Count - 1);
                target = pathCells[pathCells.Count - 1];
            }
        }

        // a little precaution to ensure both the movement and the next target will always be safe
        // if the path does not have more than 1 point it will stay in place since its current position is always safe
        // this prevents going blindly into Unsafe or PartiallyEnemy cells
        int ignoreFirst = 0; // always ignore the first cell, it's the one the enemy already occupies
        // First point is the exact current position, not the cell centre, so motion starts from
        // where the entity really is.
        for (int ist = 0; ist < pathCells.Count; ist++, ignoreFirst++) {
            VectorInt3 pathCell = pathCells[ist];
            Movement.CellState state = cells[pathCell.x][pathCell.y][pathCell.z];
            if (ignoreFirst == 0) {
                path.Add(current);
            } else {
                // unsafe or partially enemy cell path points need adjusting
                if (ignoreFirst != 0 &&
                    (state == Movement.CellState.PartiallyEnemy || state == Movement.CellState.Unsafe)) {
                    // Points on Unsafe or reserved cells are pushed by a random evasion offset of
                    // up to half a cell.
                    path.Add(Cell2Coordinates(pathCell) + Movement.evasionMatrix[random.Next(0, Movement.evasionMatrix.Length)] * halfCellSize);
                } else {
                    // free or enemy
                    path.Add(Cell2Coordinates(pathCell));
                }
            }
        }

        return new ValidatedPath(pathPartial, target);
    }

    /// <summary>
    /// Tries the intent cell plus matrix[0] first, then random matrix offsets, 2 * matrix length
    /// tries in total. Returns current if none is Free within yActive and zActive.
    /// </summary>
    private VectorInt3 DetermineTarget(VectorInt3 current, Movement.Intent intent, bool mustChangePosition, bool positionInitialization) {
        // current behavior: seek the player, randomly if possible alongside z, y and x axis
        // if the target cell is occupied, any new movements will be blocked making the enemy
        // static at that position until the target is free again
        VectorInt3 target = playerCell;

        VectorInt3[] matrix = Movement.stayIntentMatrix;
        switch(intent) {
            case Movement.Intent.StayClose:
                target = playerCell;
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StayAway:
                // Any column, in the last active row and depth.
                target = new VectorInt3(random.Next(0, x), yActive - 1, zActive - 1);
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.FollowY0Z2:
                // All follow and static cases clamp depth to zActive - 1. y + 1 and x / 2 +/- 1
                // are left for the in-grid check below.
                target = new VectorInt3(playerCell.x, playerCell.y, Mathf.Min(playerCell.z + 2, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.FollowY0Z3:
                target = new VectorInt3(playerCell.x, playerCell.y, Mathf.Min(playerCell.z + 3, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.FollowY0Z4:
                target = new VectorInt3(playerCell.x, playerCell.y, Mathf.Min(playerCell.z + 4, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            // overdrive
            case Movement.Intent.FollowY1Z3:
                target = new VectorInt3(playerCell.x, playerCell.y + 1, Mathf.Min(playerCell.z + 3, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.FollowY1Z4:
                target = new VectorInt3(playerCell.x, playerCell.y + 1, Mathf.Min(playerCell.z + 4, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            // --

            // laser enemy has its own custom intent depending on attack phase
            case Movement.Intent.LaserTargeting:
                // overdrive
                target = new VectorInt3(playerCell.x, playerCell.y + 1, Mathf.Min(playerCell.z + 2, zActive - 1));
                // --
                matrix = Movement.stayIntentMatrix;
                break;

            // static sentinel intents
            case Movement.Intent.StaticX0Y0Z1:
                target = new VectorInt3(x / 2, 0, Mathf.Min(1, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX0Y0Z3:
                target = new VectorInt3(x / 2, 0, Mathf.Min(3, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX0Y0Z4:
                target = new VectorInt3(x / 2, 0, Mathf.Min(4, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX0Y1Z2:
                target = new VectorInt3(x / 2, 1, Mathf.Min(2, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            // overdrive
            case Movement.Intent.StaticX0Y1Z3:
                target = new VectorInt3(x / 2, 1, Mathf.Min(3, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX0Y1Z4:
                target = new VectorInt3(x / 2, 1, Mathf.Min(4, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX0Y2Z4:
                target = new VectorInt3(x / 2, 2, Mathf.Min(4, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX1Y0Z1:
                target = new VectorInt3(x / 2 + 1, 0, Mathf.Min(1, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX1Y0Z3:
                target = new VectorInt3(x / 2 + 1, 0, Mathf.Min(3, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX1Y0Z4:
                target = new VectorInt3(x / 2 + 1, 0, Mathf.Min(4, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX1Y1Z2:
                target = new VectorInt3(x / 2 + 1, 1, Mathf.Min(2, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX1Y1Z3:
                target = new VectorInt3(x / 2 + 1, 1, Mathf.Min(3, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX1Y1Z4:
                target = new VectorInt3(x / 2 + 1, 1, Mathf.Min(4, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX_1Y0Z1:
                target = new VectorInt3(x / 2 - 1, 0, Mathf.Min(1, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX_1Y0Z3:
                target = new VectorInt3(x / 2 - 1, 0, Mathf.Min(3, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX_1Y0Z4:
                target = new VectorInt3(x / 2 - 1, 0, Mathf.Min(4, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX_1Y1Z2:
                target = new VectorInt3(x / 2 - 1, 1, Mathf.Min(2, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX_1Y1Z3:
                target = new VectorInt3(x / 2 - 1, 1, Mathf.Min(3, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;
            case Movement.Intent.StaticX_1Y1Z4:
                target = new VectorInt3(x / 2 - 1, 1, Mathf.Min(4, zActive - 1));
                matrix = Movement.stayIntentMatrix;
                break;

        }



        // the first value on the list will be a direct translation of the intent,
        // as such the enemy won't go away from the intent position unless on startup (position initialization)
        int next = 0;
        for (int i = 0; i < matrix.GetLength(0) * 2; i++, next++) {
            VectorInt3 targetNext;
            if (i == 0) {
                targetNext = target + matrix[0];
            } else {
                // Index 0 is skipped after the first try, and repeats are possible because picks
                // are random.
                targetNext = target + matrix[random.Next(1, matrix.GetLength(0))];
            }
            if (Movement.PositionInGrid(targetNext, cells, yActive, zActive)) {
                // do not eval free as occupied, meaning an enemy with any other state can target itself and must (possible gap at update points)
                if (cells[targetNext.x][targetNext.y][targetNext.z] == Movement.CellState.Free
                    // cell is not free but the entity IS the current cell occupant, thus should stay there (e.g. tile with asset pass-through)
                    || targetNext == current && (cells[targetNext.x][targetNext.y][targetNext.z] == Movement.CellState.Enemy 
                    || cells[targetNext.x][targetNext.y][targetNext.z] == Movement.CellState.PartiallyEnemy)) {
                    // ensure the target is not the same cell as the current one
                    if (!mustChangePosition || !(targetNext == current)) {
                        return targetNext;
                    }
                }
            }
        }
        return current;
    }

    // by default are occupied (enemies don't enter the cell until next frame, until then they look at it occupied)
    // if no enemy will occupy the cell upon arrival, only reserve it temporarily to prevent other enemies from moving
    // into it, choosing for themselves other paths
    // if the path is partial, meaning it has stopped before reaching the target, there is no point passing all the way
    // to the occupied tile
    private void OccupyCell(VectorInt3 cell, bool occupyCell) {
        if (cells[cell.x][cell.y][cell.z] != Movement.CellState.Obstacle
            && cells[cell.x][cell.y][cell.z] != Movement.CellState.Unsafe) {
            if (occupyCell) {
                cells[cell.x][cell.y][cell.z] = Movement.CellState.Enemy;
            } else {
                cells[cell.x][cell.y][cell.z] = Movement.CellState.PartiallyEnemy;
            }
        }
    }

    /// <summary>
    /// Public release by world position. It leaves Obstacle and Unsafe intact and assumes the
    /// position lies inside the grid.
    /// </summary>
    public void ReleaseDestination(Vector3 currentDestination) {
        VectorInt3 currentDestinationCell = Coordinates2Cell(currentDestination);
       
        if (cells[currentDestinationCell.x][currentDestinationCell.y][currentDestinationCell.z] != Movement.CellState.Obstacle 
            && cells[currentDestinationCell.x][currentDestinationCell.y][currentDestinationCell.z] != Movement.CellState.Unsafe) {
            cells[currentDestinationCell.x][currentDestinationCell.y][currentDestinationCell.z] = Movement.CellState.Free;
        }
    }

    private void ReleaseCell(VectorInt3 oldCell) {
        if (cells[oldCell.x][oldCell.y][oldCell.z] != Movement.CellState.Obstacle
            && cells[oldCell.x][oldCell.y][oldCell.z] != Movement.CellState.Unsafe) {
            cells[oldCell.x][oldCell.y][oldCell.z] = Movement.CellState.Free;
        }
    }

    // defining 2D position with z = 1 instead of 0 so there is a safe space at the back to position the model
    // adjust 50% of the cell size so the center of the coordinates is the center of the grid
    // position 0,0,0 in the matrix is the bottom left corner, this recurrent pattern has 
    // been repeated in different parts of the code
    public Vector3 Cell2Coordinates(VectorInt3 cell) {
        return new Vector3(cellSize * cell.x + halfCellSize * (1 - x),
                    cellSize * cell.y + halfCellSize * (1 - y),
                    cellSize * cell.z + halfCellSize * (1 - z));
    }

    /// <summary>
    /// Inverse of Cell2Coordinates. Rounding snaps to the nearest centre, and results may fall
    /// outside the grid.
    /// </summary>
    public VectorInt3 Coordinates2Cell(Vector3 coord) {
        return new VectorInt3(Mathf.RoundToInt((coord.x - halfCellSize * (1 - x)) / cellSize),
                    Mathf.RoundToInt((coord.y - halfCellSize * (1 - y)) / cellSize),
                    Mathf.RoundToInt((coord.z - halfCellSize * (1 - z)) / cellSize));
    }

    /// <summary>
    /// Same as Coordinates2Cell, but relative to the centre cell, so x = 5 maps columns 0..4 to
    /// -2..2.
    /// </summary>
    public VectorInt3 Coordinates2CellAbsolute(Vector3 coord) {
        return new VectorInt3(Mathf.RoundToInt((coord.x - halfCellSize * (1 - x)) / cellSize) - x / 2,
                    Mathf.RoundToInt((coord.y - halfCellSize * (1 - y)) / cellSize) - y / 2,
                    Mathf.RoundToInt((coord.z - halfCellSize * (1 - z)) / cellSize) - z / 2);
    }

    /// <summary>
    /// Player depth is always 0, and y truncates rather than rounds.
    /// </summary>
    private VectorInt3 PlayerCoordinates2Cell(Vector3 coord) {
        // the first x and y index are at the center
        // coordinates are positive, start from the left
        // by calculating the double of the half size plus the cell size times the absolute position 
        // the grid will be properly centered (since its size is uneven)
        if (coord == Vector3.zero) {
            // (1 - x), (1 - y), (1 - z) are negative numbers so - with - will result in a positive number
            coord = new Vector3(halfCellSize * (1 - x), halfCellSize, halfCellSize);
        }

        return new VectorInt3(Mathf.RoundToInt((coord.x - halfCellSize * (1 - x)) / cellSize),
                    (int)(coord.y / cellSize),
                    0);
    }

    /// <summary>
    /// Anchor offset equals half the grid span. With y = 3 and cellSize 50, y is raised by 50. With
    /// z = 7, z is raised by 200.
    /// </summary>
    private Vector3 DetermineGridAnchorPosition(Vector3 playerReferencePosition) {
        // all viewports with the same aspect ratio 16:9, thus the values don't need to be mutable (nice!)
        // x centered (no need to offset position)
        // z needs an overall small offset downwards due to drastic camera angle to avoid cells covering important
        // visual indicators like the player target and the canvas information
        return new Vector3(playerReferencePosition.x, 
            playerReferencePosition.y + (y - 1) * halfCellSize,
            playerReferencePosition.z + (z + 1) * halfCellSize);
    }

    //DEBUG
    private void OutputCells(Movement.CellState[,,] cells) {
        for (int i = 0; i < cells.GetLength(0); i++) {
            for (int j = 0; j < cells.GetLength(1); j++) {
                for (int k = 0; k < cells.GetLength(2); k++) {
                    if (cells[i, j, k] != Movement.CellState.Free) {
                        DebugWrapper.Log(cells[i, j, k].ToString() + "(" + i + ", " + j + ", " + k + ")");
                    }
                }
            }
        }
    }

    public void OutputYSlice(int[,,] grid, int ySlice, int zDeep) {
        DebugWrapper.Log("Grid:");
        for (int k = 0; k < zDeep; k++) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(grid.GetLength(0));
            // Prints two rows, ySlice and ySlice + 1, so ySlice must be at most y - 2.
            for (int j = 0; j < 2; j++) {
                for (int i = 0; i < grid.GetLength(0); i++) {
                    sb.Append(grid[i, ySlice + j, k]).Append(" ");
                }
                sb.Append("\t");
            }
            DebugWrapper.Log(sb.ToString());
        }
    }

    public void OutputYSlice(int[][][] cells, int ySlice, int zDeep) {
        DebugWrapper.Log("Grid:");
        for (int k = 0; k < zDeep; k++) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(cells.GetLength(0));
            for (int j = 0; j < 2; j++) {
                for (int i = 0; i < cells.GetLength(0); i++) {
                    sb.Append(cells[i][ySlice + j][k]).Append(" ");
                }
                sb.Append("\t");
            }
            DebugWrapper.Log(sb.ToString());
        }
    }

    private void OutputYSlice(Movement.CellState[,,] cells, int ySlice, int zDeep) {
        DebugWrapper.Log("Grid:");
        for (int k = 0; k < zDeep; k++) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(cells.GetLength(0));
            for (int j = 0; j < 2; j++) {
                for (int i = 0; i < cells.GetLength(0); i++) {
                    sb.Append((int)cells[i, ySlice + j, k]).Append(" ");
                }
                sb.Append("\t");
            }
            DebugWrapper.Log(sb.ToString());
        }
    }

    private void OutputYSlice(Movement.CellState[][][] cells, int ySlice, int zDeep) {
        DebugWrapper.Log("Grid:");
        for (int k = 0; k < zDeep; k++) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(cells.GetLength(0));
            for (int j = 0; j < 2; j++) {
                for (int i = 0; i < cells.GetLength(0); i++) {
                    sb.Append((int)cells[i][ySlice + j][k]).Append(" ");
                }
                sb.Append("\t");
            }
            DebugWrapper.Log(sb.ToString());
        }
    }

    public void OutputYSlice(int slice, int zDeep) {
        OutputYSlice(cells, slice, zDeep);
    }



    public Vector3 GridAnchorPosition {
        get { return gridAnchorPosition; }
    }

    public int X {
        get { return x; }
        set { x = value; }
    }

    /// <summary>
    /// Returns the live array. Writes from outside change what pathfinding sees.
    /// </summary>
    public Movement.CellState[][][] Cells {
        get { return cells; }
    }
}
