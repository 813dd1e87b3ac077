/*
 * Drives an enemy across the grid on GridAIMovement's frame ticks. Each NewFrame counts maxWait
 * down, and when it reaches zero while the enemy is free it requests a path. The path plays either
 * as a spline tween with a closing rotation in one flow, or as a single position tween. Player
 * moves, after a random delay through a reused timer, and Intent changes cut the wait to one
 * frame. Death or escape stops planning and releases the destination.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyMovement : MonoBehaviour {
  public Enemy enemyBody;
  public bool occupyFullCell;
  public Movement.Agility agility = Movement.Agility.Fast;
  public GoEaseType easeType = GoEaseType.QuadInOut;
  public float speed = 20; // 20 looks fine
  public int movementProbabilityPerCent = 80;
  public int responseTimeInMS = 100;

  public float minRotateDuration = .4f;
  public float maxRotateDuration = .8f;

  private Movement.Intent intent;
  /// <summary>
  /// Frames left before the next path request; 1 means the next NewFrame plans again, since it
  /// decrements to 0 first.
  /// </summary>
  private int maxWait;
  private Vector3 dest;
  private bool canMove;
  private bool tryingToReachDestination;
  private bool mustChangePosition;
  private bool waitingForResponse;

  private GoTween singleLengthPathTween;

  private GoTween mTween;
  private GoTween rTween;
  private GoTweenConfig mConfig;
  private GoTweenConfig rConfig;
  private GoTweenFlow flow;

  private CountdownTimer timer;

  private Transform myTransform;

	// Use this for initialization
	void Start () {
    myTransform = transform;
    dest = myTransform.localPosition;
    mConfig = new GoTweenConfig();
    rConfig = new GoTweenConfig();
	}
	
  void OnEnable () {
    GameManager.OnLevelPaused += OnLevelPaused;
    GridAIMovement.NewFrame += NewFrame;
    GridAIMovement.OnPlayerMoved += OnPlayerMoved;
    WarfareEventManager.OnEnemyDying += OnEnemyDying;
    WarfareEventManager.OnEnemyEscaping += OnEnemyEscaping;
    canMove = true;
    tryingToReachDestination = false;
    mustChangePosition = true;
    waitingForResponse = false;
    transform.localRotation = Quaternion.identity;
    // A new timer is built on each enable; OnPlayerMoved re-arms and re-registers this same
    // instance for every response.
    timer = new CountdownTimer(LanverenUtility.GenerateId(), 0, CountdownScope.Level, false, s => {
      WaitForResponse(s);
    }, null);
  }

  void OnDisable () {
    Clean();
    GameManager.OnLevelPaused -= OnLevelPaused;
    GridAIMovement.NewFrame -= NewFrame;
    GridAIMovement.OnPlayerMoved -= OnPlayerMoved;
    WarfareEventManager.OnEnemyDying -= OnEnemyDying;
    WarfareEventManager.OnEnemyEscaping -= OnEnemyEscaping;
  }
	
	// Periodically called by GridAIMovement
  // A cycle is defined by the time occupied between two different cells
  public void NewFrame() {
    if (maxWait > 0) {
      maxWait--;
    }
    
    if (maxWait == 0 && canMove && !tryingToReachDestination) {
      var path = GridAIMovement.Instance.UpdatePosition(myTransform.localPosition, dest, intent, agility, false, false, occupyFullCell);
      // A partial path caps the wait at one frame, so the route is requested again on the next
      // tick instead of after path.MaxWait.
      if (path.PathPartial && path.MaxWait > 1) {
        maxWait = 1;
        mustChangePosition = false;
      } else {
        maxWait = path.MaxWait;
        mustChangePosition = true;
      }
      
      int cnt = path.Path.Count;
      // Duration uses the full route length: from (0,0,0) through [(1,0,0), (1,2,0)] the distance
      // is 1 + 2 = 3, which at speed 20 takes 0.15 seconds.
      float distance = Vector3.Distance(myTransform.localPosition, path.Path[0]);
      for (int i = 0; i < cnt - 1; i++) {
        distance += Vector3.Distance(path.Path[i], path.Path[i + 1]);
      }
      float time = distance / speed;
      dest = path.Path[cnt - 1];
      mConfig.clearProperties();
      rConfig.clearProperties();
      if (cnt > 1) {
        tryingToReachDestination = true;
        GoSpline routingSpline = null;
        List<Vector3> routingPath;
        switch (cnt) {
          case 2:
          case 3:
            routingSpline = new GoSpline(path.Path);
            break;
          case 4:
            // for 2x2 boss, the path to follow must be:
            // targetCell cell0 cell2 targetCell
            routingPath = new List<Vector3>(4);
            routingPath.Add(path.Path[0]);
            routingPath.Add(path.Path[3]);
            routingPath.AddRange(path.Path.GetRange(1, 2));
            routingSpline = new GoSpline(routingPath);
            break;
          default:
            routingPath = new List<Vector3>(path.Path.Count + 2);
            routingPath.Add(path.Path[0]);
            routingPath.AddRange(path.Path);
            routingPath.Add(path.Path[cnt - 1]);

            routingSpline = new GoSpline(routingPath);
            break;
        }
        mConfig.localPath(routingSpline, false, GoLookAtType.TargetTransform);
        mConfig.setEaseType(easeType);
        rConfig.localRotation(Quaternion.identity);
        rConfig.setEaseType(GoEaseType.QuadOut);
        // The turn back to identity lasts a fifth of the move, clamped to [minRotateDuration,
        // maxRotateDuration], and is inserted so it ends with the move: 3 seconds gives 0.6
        // starting at 2.4, while 1 second gives 0.2, raised to 0.4 and starting at 0.6.
        float rotateTime = time / 5;
        rotateTime = Mathf.Clamp(rotateTime, minRotateDuration, maxRotateDuration);
        mTween = new GoTween(myTransform, time, mConfig);
        rTween = new GoTween(myTransform, rotateTime, rConfig);
        flow = new GoTweenFlow();
        flow.insert(0f, mTween);
        flow.insert(time - rotateTime, rTween);

        flow.setOnCompleteHandler(
          (c) => {
            MovementFinished();
          }
        );
        flow.autoRemoveOnComplete = true;
        flow.play();
      } else if (cnt == 1 && dest != myTransform.localPosition) {
        tryingToReachDestination = true;
        mConfig.localPosition(dest);
        mConfig.setEaseType(easeType);
        mConfig.onComplete(
          (c) => {
            MovementFinished();
          }
        );
        singleLengthPathTween = Go.to(myTransform, time, mConfig);
      }
    }
  }

  private void OnPlayerMoved() {
    if (canMove && !waitingForResponse) {
      // Whether to respond is decided by comparing MathUtility.NextRandom(1, 100) with
      // movementProbabilityPerCent; waitingForResponse blocks another response until the timer
      // fires.
      bool respond = MathUtility.NextRandom(1, 100) < movementProbabilityPerCent;
      if (respond) {
        waitingForResponse = true;
        // The delay is a random number of milliseconds up to responseTimeInMS, converted to
        // seconds, so 50 becomes 0.05.
        float howMuchLater = MathUtility.NextRandom(0, responseTimeInMS) / 1000f;
        timer.Duration = howMuchLater;
        timer.Remaining = timer.Duration;
        timer.Obsolete = false;
        TimerUtility.Instance.RegisterTimer(timer);    
      }
    }
  }

  private void OnEnemyDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers) {
    if (stage == 0 && enemyBody == entity) {
      canMove = false;
      // dest holds the last planned endpoint, which is handed back to GridAIMovement.
      GridAIMovement.Instance.ReleaseDestination(dest);
    }
  }

  private void OnEnemyEscaping(WarfareEntity entity) {
    if (enemyBody == entity) {
      canMove = false;
      GridAIMovement.Instance.ReleaseDestination(dest);
    }
  }

  private void MovementFinished() {
    tryingToReachDestination = false;
  }

  private void WaitForResponse(string timer) {
    // Runs when the response timer fires; maxWait 1 makes the next NewFrame plan a new path.
    maxWait = 1;
    waitingForResponse = false;
    mustChangePosition = false;
  }

  private void OnLevelPaused(bool paused, bool tutorial) {
    if(flow != null) {
      if(paused) {
        flow.pause();
      } else {
        flow.play();
      }
    }
    if(singleLengthPathTween != null) {
      if(paused) {
        singleLengthPathTween.pause();
      } else {
        singleLengthPathTween.play();
      }
    }
  }
  /// <summary>
  /// Destroys the flow, each tween and the one-point tween, and clears the references so pause
  /// events no longer reach them.
  /// </summary>
  private void Clean() {
    if(flow != null) {
      flow.destroy();
      flow = null;
    }
    if (mTween != null) {
      mTween.destroy();
      mTween = null;
    }
    if (rTween != null) {
      rTween.destroy();
      rTween = null;
    }
    if (singleLengthPathTween != null) {
      singleLengthPathTween.destroy();
      singleLengthPathTween = null;
    }
  }

  public bool CanMove {
    get { return canMove; }
    set { canMove = value; }
  }

  public Movement.Intent Intent {
    get { return intent; }
    set { 
      intent = value;
      // A new intent triggers a replan on the next frame unless the enemy cannot move or a pending
      // response will set the same wait itself.
      if (canMove && !waitingForResponse) {
        maxWait = 1;
      }
    }
  }
}
