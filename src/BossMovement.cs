/*
 * Moves a boss along grid paths with Go tweens when asked. Move requests a path from
 * GridAIMovement, turns it into a spline or a single position tween on the local transform, and
 * starts it. The completion callback clears tryingToReachDestination and reports through
 * GridAIMovement.TriggerBossMovementFinished. Level pause events pause and resume the tween, and
 * disabling destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossMovement : MonoBehaviour {
  public Boss bossBody;
  public GoEaseType easeType = GoEaseType.QuadInOut;
  public float speed = 20;

  /// <summary>
  /// Last point of the most recent path, starting at the spawn position; a one-point path is
  /// compared against it.
  /// </summary>
  private Vector3 dest;
  private bool canMove;
  /// <summary>
  /// Set when a tween starts and cleared only by its completion callback or by OnEnable, so a tween
  /// destroyed on disable cannot leave Move blocked.
  /// </summary>
  private bool tryingToReachDestination;
  private GoTween tween;
  private GoTweenConfig tweenConfig;

  private Transform uTransform;

  // Use this for initialization
	void Start () {
    uTransform = transform;
    dest = uTransform.localPosition;
    tweenConfig = new GoTweenConfig();
	}
	
	void OnEnable () {
    GameManager.OnLevelPaused += OnLevelPaused;
    WarfareEventManager.OnBossDying += OnBossDying;
    canMove = true;
    tryingToReachDestination = false;
	}
	
        void OnDisable () {
    GameManager.OnLevelPaused -= OnLevelPaused;
    WarfareEventManager.OnBossDying -= OnBossDying;
    Clean();
  }

    /// <summary>
    /// Request the movement to the destination.
    /// </summary>
    /// <returns><code>true</code> if the movement could start, <code>false</code> otherwise.</returns>
    public bool Move(Movement.DestinationType destType, VectorInt3 destCell, VectorInt3 destDiff) {
        bool result = false;
        if (canMove && !tryingToReachDestination) {
            // The destination cell's x is shifted by half of GridAIMovement.Instance.X before the
            // path is requested.
            var path = GridAIMovement.Instance.UpdatePosition(uTransform.localPosition, destType, destCell + new VectorInt3(GridAIMovement.Instance.X/2, 0, 0), destDiff);
            int cnt = path.Path.Count;
            // Duration comes from the straight-line distance to the path's last point, not the
            // route length: a last point 40 units away at speed 20 gives 2 seconds however many
            // corners lie between.
            float distance = Vector3.Distance(uTransform.localPosition, path.Path[cnt - 1]);
            float time = distance / speed;
            dest = path.Path[cnt - 1];
            // The config is reused for every move, so the previous tween's properties are cleared
            // first.
            tweenConfig.clearProperties();
            if (cnt > 1) {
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
                        // Reorders [p0, p1, p2, p3] into [p0, p3, p1, p2] before the spline is
                        // built.
                        routingPath.Add(path.Path[3]);
                        routingPath.AddRange(path.Path.GetRange(1, 2));
                        routingSpline = new GoSpline(routingPath);
                        break;
                    default:
                        // Paths of five or more points get their first and last points repeated,
                        // so [A, B, C, D, E] becomes [A, A, B, C, D, E, E].
                        routingPath = new List<Vector3>(path.Path.Count + 2);
                        routingPath.Add(path.Path[0]);
                        routingPath.AddRange(path.Path);
                        routingPath.Add(path.Path[cnt - 1]);

                        routingSpline = new GoSpline(routingPath);
                        break;
                }
                tweenConfig.localPath(routingSpline);
                tweenConfig.setEaseType(easeType);
                tweenConfig.onComplete(
                    (c) => {
                        OnMovementFinished();
                    }
                );
                tween = Go.to(uTransform, time, tweenConfig);

                tryingToReachDestination = true;
                result = true;
            } else if (cnt == 1 && dest != uTransform.localPosition) {
                tweenConfig.localPosition(dest);
                tweenConfig.setEaseType(easeType);
                tweenConfig.onComplete(
                    (c) => {
                        OnMovementFinished();
                    }
                );
                tween = Go.to(uTransform, time, tweenConfig);

                tryingToReachDestination = true;
                result = true;
            }
        }
        return result;
    }
    private void OnMovementFinished() {
        tryingToReachDestination = false;
        GridAIMovement.TriggerBossMovementFinished(bossBody, this);
    }
    private void OnLevelPaused(bool paused, bool tutorial) {
        if(tween != null) {
            if(paused) {
                tween.pause();
            } else {
                tween.play();
            }
        }
    }
    private void OnBossDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity,float> attackers) {
        // Only stage 0 of this boss's own death blocks new moves; a tween already running keeps
        // going.
        if (stage == 0 && bossBody == entity) {
            canMove = false;
        }
    }
    private void Clean() {
        if (tween != null) {
            tween.destroy();
            tween = null;
        }
    }
    
    bool CanMove {
        get { return canMove; }
        set { canMove = value; }
    }
}
