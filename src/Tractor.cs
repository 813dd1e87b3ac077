/*
 * Moves an anchor left and right between evenly spaced lanes, easing it toward a target lane each
 * frame while the level is neither paused nor the player offline. Lane positions are rebuilt when
 * level creation starts, and each move request steps the target by one lane. When tractedShip is
 * set, the ship's lane and x position limit how far the anchor may lead and pull it back to the
 * outermost passable lane once the ship crosses a limit. A ship-stopped event fires once each time
 * the ship settles near the anchor.
 */
using UnityEngine;
using System.Collections.Generic;
public class Tractor : MonoBehaviour {

    public GameObject tractedShip = null;
    /// <summary>
    /// Extra distance past half a lane beyond the outermost passable lane that the ship may drift
    /// before the anchor is pulled back.
    /// </summary>
    public float maxShipStrayOffsetFromLimits = 0.0f;
    public float horizontalStep = 0.5f;

    /// <summary>
    /// When true, moves are accepted even while the anchor's lane differs from the ship's lane.
    /// </summary>
    public bool stackMotion = false;
    /// <summary>
    /// Extra lanes added on each side of the passable ones; this value also limits how far
    /// currentLane may lead shipLane when stepping right.
    /// </summary>
    public int maxLaneStray = 0;
    public bool showGizmoLanes = false;

    public int maxPassableLaneCount = 7;

    private Vector3 movementTarget = Vector3.zero;
    private Vector3 currentVelocity = Vector3.zero;

    private Vector2 dragStartPosition = Vector2.zero;
    private Vector2 dragEndPosition = Vector2.zero;

    private float dragToSoftenMovement = 0.05f;
    public float dragRepeatMaxDelay;
    public float dragRepeatMinDelay;

    public float dragDeadZone;

    public AnimationCurve dragSensitivityResponse;

    public float dragClip;

    public ControlMovementType horizontalControlType;

    public float swipeHorizontalMovementThreshold = 20.0f;

    /// <summary>
    /// Ship x bounds from RecalculateLimits; leftestLane and rightestLane are the centers of the
    /// outermost passable lanes.
    /// </summary>
    private float leftLimit = 0.0f;
    private float rightLimit = 0.0f;

    private float leftestLane = 0.0f;
    private float rightestLane = 0.0f;

    private int laneCount = 0;

    /// <summary>
    /// currentLane is the anchor's target lane index; shipLane is the lane tractedShip is in, or -1
    /// when it is in none.
    /// </summary>
    private int currentLane = 0;
    private int shipLane = 0;
    private float[] lanePositions = null;
    public float swipeTime;
    private float swipeTimer = 0.0f;
    /// <summary>
    /// Latched so the stopped events go out once per stop instead of every frame.
    /// </summary>
    private bool shipStoppedEventSent = false;

    private bool isPaused = false;
    private bool isOffline = false;


    private void OnEnable(){
        LevelCreationEventManager.OnChangePassableLaneCount += OnChangePassableLaneCount;
        GameManager.OnLevelPaused += OnLevelPaused;
        LevelCreationEventManager.OnLevelCreationStart += OnLevelCreationStart;

        WarfareEventManager.OnPlayerDying += OnPlayerDying;
        GameManager.OnPlayerRevived += OnPlayerRevived;
        GamePlayEventManager.OnMoveShip += OnMoveShip;
    }

    private void OnPlayerRevived(bool b){
        if(b)
            isOffline = false;
    }

    /// <summary>
    /// Only stage 0 of dying stops motion; a revive with true restores it.
    /// </summary>
    private void OnPlayerDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers){
        if(stage == 0){
            isOffline = true;
        }
    }

    private void OnLevelPaused(bool isPaused, bool tutorial){
        this.isPaused = isPaused;
    }

    private void OnLevelCreationStart(){
        Initialize();
    }

    private void OnDisable(){
        LevelCreationEventManager.OnChangePassableLaneCount -= OnChangePassableLaneCount;
        GameManager.OnLevelPaused -= OnLevelPaused;
        LevelCreationEventManager.OnLevelCreationStart -= OnLevelCreationStart;

        WarfareEventManager.OnPlayerDying -= OnPlayerDying;
        GameManager.OnPlayerRevived -= OnPlayerRevived;
        GamePlayEventManager.OnMoveShip -= OnMoveShip;
    }

    /// <summary>
    /// Resetting movementTarget to the current position drops any move left over from the previous
    /// level.
    /// </summary>
    private void Initialize(){
        SetLanes();
        movementTarget = transform.position;
        SetTractionJointParameters();
    }

    private void Update(){
        if(!isPaused && !isOffline){
            UpdateMotion();
        }
    }

    private void SetLanes(){
        // Example: 7 passable lanes and maxLaneStray 1 give 9 lanes, with currentLane starting at
        // middle index 4.
        laneCount = maxPassableLaneCount + 2*maxLaneStray;
        currentLane = laneCount/2;

        lanePositions = new float[laneCount];

        for(int i = 0; i < laneCount; i++){
            if(i == 0){
                // The first lane is placed so the row is centered on x = 0: with 9 lanes and step
                // 0.5, lane 0 sits at -2.25 + 0.25 = -2.0 and lane 8 at 2.0.
                lanePositions[i] = 0.0f - ((float)laneCount)*(horizontalStep/2.0f) + horizontalStep/2.0f;
            }else{
                lanePositions[i] = lanePositions[i-1] + horizontalStep;
            }
        }

        // Integer division splits the passable lanes around the center one, 7 giving 3 per side.
        RecalculateLimits(maxPassableLaneCount/2, maxPassableLaneCount/2);
    }

    private void RecalculateLimits(int leftLaneCount, int rightLaneCount){
        // Example with 3 lanes per side, step 0.5 and stray offset 0: leftestLane is -1.5 and
        // leftLimit -1.75, halfway into the next lane outward.
        leftLimit = 0.0f - ((float)leftLaneCount)*horizontalStep - maxShipStrayOffsetFromLimits - horizontalStep/2.0f;
        leftestLane = 0.0f - (float)leftLaneCount*horizontalStep;
        rightLimit = ((float)rightLaneCount)*horizontalStep + maxShipStrayOffsetFromLimits + horizontalStep/2.0f;
        rightestLane = (float)rightLaneCount*horizontalStep;
    }

    private void SetTractionJointParameters(){
        if(tractedShip != null){
        }
    }

    private void OnMoveShip(bool right){
        if(!isPaused)
            MoveShip(right);
    }

    /// <summary>
    /// Without a ship the anchor only eases toward movementTarget with its lane held at the middle;
    /// snapping within 0.2 units cuts off the long SmoothDamp tail.
    /// </summary>
    private void UpdateMotion(){
        if(tractedShip == null){
            currentLane = laneCount/2;

            Vector3 goal = Vector3.SmoothDamp(transform.position, movementTarget, ref currentVelocity, dragToSoftenMovement);

            if(Mathf.Abs(goal.x - movementTarget.x) < 0.2)
                goal = movementTarget;

            transform.position = new Vector3(goal.x, goal.y, transform.position.z);
        }else{
            shipLane = GetShipLane(tractedShip.transform.position);

            Vector3 goal = Vector3.SmoothDamp(transform.position, movementTarget, ref currentVelocity, dragToSoftenMovement);

            if(Mathf.Abs(goal.x - movementTarget.x) < 0.2)
                goal = movementTarget;

            // Past a limit, a target beyond the outermost passable lane is pulled back to it, and
            // the anchor jumps straight to the target instead of easing.
            if(tractedShip.transform.position.x < leftLimit)
            {
                if(movementTarget.x < leftestLane){
                    movementTarget = new Vector3(leftestLane, movementTarget.y, movementTarget.z);
                    // With 9 lanes and 7 passable this is lane 1, the leftmost passable lane; the
                    // right branch gives 7 + 1 - 1 = 7.
                    currentLane = (laneCount - maxPassableLaneCount)/2;
                    GamePlayEventManager.TriggerShipMovementAudio(false, false);
                }

                goal = movementTarget;
            }

            if(tractedShip.transform.position.x > rightLimit)
            {
                if(movementTarget.x > rightestLane){
                    movementTarget = new Vector3(rightestLane, movementTarget.y, movementTarget.z);
                    currentLane = maxPassableLaneCount + (laneCount - maxPassableLaneCount)/2 - 1;
                    GamePlayEventManager.TriggerShipMovementAudio(true, false);
                }

                goal = movementTarget;
            }

            transform.position = new Vector3(goal.x, goal.y, transform.position.z);

            // The ship counts as stopped within a fifth of a lane of the anchor, 0.1 units for
            // step 0.5.
            if(Mathf.Abs(tractedShip.transform.position.x - goal.x) < horizontalStep/5.0f){
                if(!shipStoppedEventSent){
                    GamePlayEventManager.TriggerShipStopped();
                    GridAIMovement.TriggerOnPlayerMoved();
                    shipStoppedEventSent = true;
                }
            }else{
                shipStoppedEventSent = false;
            }
        }
    }

    /// <summary>
    /// Bank and audio events fire on every unpaused request, even when the lane step below is not
    /// taken.
    /// </summary>
    public void MoveShip(bool right){
        if(!isPaused){
            GamePlayEventManager.TriggerShipBank(right);
            GamePlayEventManager.TriggerShipMovementAudio(right, true);

            if(tractedShip != null){
                shipLane = GetShipLane(tractedShip.transform.position);
            }
            else{
                currentLane = laneCount/2;
            }

            // Unless stackMotion is set, a step is taken only when anchor and ship share a lane,
            // so a move has to finish before the next one starts.
            if(stackMotion || (currentLane == shipLane)){
                if(right){
                    // With maxLaneStray 1 the anchor may still step while 1 lane right of the
                    // ship, so it can lead by up to 2 lanes.
                    if((currentLane - shipLane) <= maxLaneStray)
                        ++currentLane;

                    if(currentLane > laneCount - 1)
                        currentLane = laneCount - 1;

                    float end = lanePositions[currentLane];

                    if(currentLane < laneCount && Mathf.Abs(lanePositions[currentLane] - end) < horizontalStep/2.0f)
                        end = lanePositions[currentLane];

                    // z is set to 0, but UpdateMotion keeps the anchor's own z, so only x and y of
                    // the target are used.
                    movementTarget = new Vector3(end, transform.position.y, 0.0f);
                }else{
                    if((currentLane - shipLane) <= maxLaneStray)
                        --currentLane;

                    // Clamping keeps the index inside lanePositions.
                    if(currentLane < 0)
                        currentLane = 0;

                    float end = lanePositions[currentLane];

                    if(currentLane > 0 && Mathf.Abs(lanePositions[currentLane] - end) < horizontalStep/2.0f)
                        end = lanePositions[currentLane];

                    movementTarget = new Vector3(end, transform.position.y, 0.0f);
                }
            }
        }
    }

    /// <summary>
    /// Each lane covers the open interval half a step either side of its center; a position exactly
    /// on a boundary or outside all lanes gives -1.
    /// </summary>
    private int GetShipLane(Vector3 position){
        for(int i = 0; i < laneCount; i++){
            if(position.x > lanePositions[i] - horizontalStep / 2.0f && position.x < lanePositions[i] + horizontalStep / 2.0f)
                return i;
        }

        return -1;
    }

    private void OnChangePassableLaneCount(int leftLaneCount, int rightLaneCount){
        ChangePassableLaneCount(leftLaneCount, rightLaneCount);
    }

    /// <summary>
    /// The passable count includes the center lane, so 2 and 3 give 6; only the limits are
    /// recalculated, and the lane array keeps its size.
    /// </summary>
    public void ChangePassableLaneCount(int leftLaneCount, int rightLaneCount){
        maxPassableLaneCount = leftLaneCount + rightLaneCount + 1;
        RecalculateLimits(leftLaneCount, rightLaneCount);
    }

    /// <summary>
    /// In the editor the lanes are rebuilt from inspector values so they draw outside play mode;
    /// the target lane shows red, stray lanes yellow and passable lanes cyan.
    /// </summary>
    void OnDrawGizmos(){
        Gizmos.color = Color.white;
        Gizmos.DrawWireCube(transform.position, new Vector3(2.0f, 2.0f, 2.0f));
        Gizmos.DrawWireSphere(new Vector3(movementTarget.x, movementTarget.y, transform.position.z), 0.5f);

        if(showGizmoLanes){
            if(!Application.isPlaying){
                SetLanes();
            }

            for(int i = 0; i < laneCount; i++){
                float pos = lanePositions[i];

                if(movementTarget.x == pos)
                    Gizmos.color = Color.red;
                else if(i < (laneCount - maxPassableLaneCount)/2 || i >= (laneCount + maxPassableLaneCount)/2)
                    Gizmos.color = Color.yellow;
                else
                    Gizmos.color = Color.cyan;

                Gizmos.DrawCube(new Vector3(pos, 0, transform.position.z + 125f), new Vector3(horizontalStep - 2, 0.1f, 1000));

                Gizmos.color = Color.yellow;
                Gizmos.DrawWireCube(new Vector3(pos, 25f, transform.position.z + 125f), new Vector3(horizontalStep - 2, 50f, 1000));
            }
        }
    }
}
