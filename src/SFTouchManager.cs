/*
 * Turns raw touches into taps, holds, flicks and hold ends, and raises them through
 * ControlEventManager. Touches are tracked only between a level start and a level finish.
 * OnLevelStarted allocates the per-finger records, and OnLevelFinished ends any holds and drops
 * the records, which also stops Update. Each touch gets a FingerData record at Began; Stationary
 * and Moved may turn it into a hold or a flick, and Ended or Canceled closes it and clears its
 * slot. Touches that begin over the NGUI layer are marked and produce no events.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class SFTouchManager : MonoBehaviour
{
    private static readonly float squareOfThree = 1.732f;

    public float moveThresholdInCm = 0.4f;
    public float tapTimeThreshold = 0.1f;
    public float swipeTimeThreshold = 0.2f;
    public float swipeDistanceInCm = 0.8f;
    public float maxFlickAngle = 15.0f;
    public float holdTimeTresold = 0.21f;

    /// <summary>
    /// One slot per touch fingerId; a slot is null when that finger is not tracked, and the whole
    /// array is null outside a level.
    /// </summary>
    private FingerData[] fingerData;
    private float minSwipeDistance = 100f;
    private float moveThreshold;
    private float maxFlickRatio;
    private Camera nguiCamera;
    private string[] nguiLayers = new string[] { "2D UI" };
    private float pixelPerCm;

    void OnEnable()
    {
        GameManager.OnLevelStarted += OnLevelStarted;
        GameManager.OnLevelFinished += OnLevelFinished;
        // Pixels per centimetre from dots per inch. At 326 dpi that is about 128 px/cm, so the 0.8
        // cm swipe is about 103 px. Screen.dpi is 0 when unknown; then the scale is the one that
        // keeps the swipe at its 100 px default.
        pixelPerCm = Screen.dpi > 0f ? Screen.dpi / 2.54f : minSwipeDistance / swipeDistanceInCm;
        // Both distances are kept in pixels so they can be compared directly with touch positions;
        // for example, 0.4 cm at 128 px/cm is a move threshold of about 51 px.
        minSwipeDistance = swipeDistanceInCm * pixelPerCm;
        moveThreshold = moveThresholdInCm * pixelPerCm;
    }

    void OnLevelFinished(bool b)
    {
        Kill();
    }

    void OnLevelStarted()
    {
        Initialize();
    }

    void OnDisable()
    {
        GameManager.OnLevelStarted -= OnLevelStarted;
        GameManager.OnLevelFinished -= OnLevelFinished;
    }

    void Initialize()
    {
        fingerData = new FingerData[12];
        // Takes the tangent of half the angle: 15 degrees gives tan(7.5°) ≈ 0.132.
        maxFlickRatio = Mathf.Tan((maxFlickAngle / 2.0f) * Mathf.Deg2Rad);

        // If no UI camera is found for the 2D UI layer, nguiCamera keeps its previous value.
        if (UICamera.FindCameraForLayer(LayerMask.NameToLayer("2D UI")) != null)
        {
            nguiCamera = UICamera.FindCameraForLayer(LayerMask.NameToLayer("2D UI")).camera;
        }
    }

    void Kill()
    {
        if (fingerData != null)
        {
            for (int i = 0; i < fingerData.Length; i++)
            {
                // Only fingers that are holding get an end event; handlers that saw a hold start
                // would otherwise never see it end.
                if (fingerData[i] != null && fingerData[i].holding)
                {
                    ControlEventManager.TriggerEndHold(i);
                    fingerData[i] = null;
                }
            }
            // A null array makes Update skip all touch handling until the next level start.
            fingerData = null;
        }
    }

    void Update()
    {
        if (fingerData != null)
        {
            for (int i = Input.touches.Length - 1; i > -1; i--)
            {
                Touch touch = Input.touches[i];
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        // A new record replaces any earlier one for this fingerId, which restarts
                        // its timer and flags.
                        fingerData[touch.fingerId] = new FingerData(touch.position, Time.time);
                        if (!UIUtility.UIHandledByOther(nguiCamera, nguiLayers, touch.position))
                        {
                            fingerData[touch.fingerId].nGUI = false;
                        }
                        else
                        {
                            fingerData[touch.fingerId].nGUI = true;
                        }
                        break;
                    case TouchPhase.Stationary:
                        // A hold begins once the finger has rested longer than holdTimeTresold
                        // (0.21 s by default) outside the UI; setting holding means the event
                        // fires only once per touch.
                        if (fingerData[touch.fingerId] != null &&
                            (Time.time - fingerData[touch.fingerId].startTime) > holdTimeTresold &&
                               fingerData[touch.fingerId].nGUI == false && fingerData[touch.fingerId].holding == false)
                        {
                            fingerData[touch.fingerId].holding = true;
                            ControlEventManager.TriggerStartHoldPosition(touch.fingerId, fingerData[touch.fingerId].startPosition);
                        }
                        break;
                    case TouchPhase.Moved:
                        if (fingerData[touch.fingerId] != null)
                        {
                            // Comparing squared lengths avoids a square root. Drift within
                            // moveThreshold leaves the touch stationary, so a slightly wobbling
                            // finger can still tap or hold.
                            if ((touch.position - fingerData[touch.fingerId].startPosition).sqrMagnitude > (moveThreshold * moveThreshold)
                                && fingerData[touch.fingerId].nGUI == false)
                            {
                                fingerData[touch.fingerId].stationary = false;
                            }

                            if ((Time.time - fingerData[touch.fingerId].startTime) > holdTimeTresold &&
                                fingerData[touch.fingerId].stationary && fingerData[touch.fingerId].nGUI == false && fingerData[touch.fingerId].holding == false)
                            {
                                fingerData[touch.fingerId].holding = true;
                                ControlEventManager.TriggerStartHoldPosition(touch.fingerId, fingerData[touch.fingerId].startPosition);
                            }

                            // A flick needs more than minSwipeDistance within swipeTimeThreshold,
                            // with no earlier flick and no hold; for example, 103 px in 0.15 s
                            // qualifies, but the same distance at 0.25 s does not.
                            if ((touch.position - fingerData[touch.fingerId].startPosition).sqrMagnitude > (minSwipeDistance * minSwipeDistance) &&
                                (Time.time - fingerData[touch.fingerId].startTime) < swipeTimeThreshold &&
                                    fingerData[touch.fingerId].swipeFlag &&
                                        (fingerData[touch.fingerId].holding == false && fingerData[touch.fingerId].nGUI == false))
                            {
                                TriggerSwipe(CheckFlickType((touch.position - fingerData[touch.fingerId].startPosition), maxFlickRatio), touch.fingerId);
                            }
                        }
                        break;
                    case TouchPhase.Ended:
                        if (fingerData[touch.fingerId] != null)
                        {
                            // The same flick test runs on release, so a flick can also be
                            // recognised from the final position.
                            if ((touch.position - fingerData[touch.fingerId].startPosition).sqrMagnitude > (minSwipeDistance * minSwipeDistance) &&
                                (Time.time - fingerData[touch.fingerId].startTime) < swipeTimeThreshold &&
                                    fingerData[touch.fingerId].swipeFlag &&
                                        (fingerData[touch.fingerId].holding == false && fingerData[touch.fingerId].nGUI == false))
                            {
                                TriggerSwipe(CheckFlickType((touch.position - fingerData[touch.fingerId].startPosition), maxFlickRatio), touch.fingerId);
                            }

                            // A tap needs a release within tapTimeThreshold (0.1 s) and no
                            // movement past moveThreshold; it reports the start position, not the
                            // release point.
                            if ((Time.time - fingerData[touch.fingerId].startTime) < tapTimeThreshold &&
                                    fingerData[touch.fingerId].stationary &&
                                        fingerData[touch.fingerId].nGUI == false)
                            {
                                ControlEventManager.TriggerTapPosition(fingerData[touch.fingerId].startPosition);
                            }
                            if (fingerData[touch.fingerId].holding)
                            {
                                ControlEventManager.TriggerEndHold(touch.fingerId);
                            }
                            // Clearing the slot stops a later phase for this fingerId from using
                            // this touch's data.
                            fingerData[touch.fingerId] = null;
                        }
                        break;
                    case TouchPhase.Canceled:
                        if (fingerData[touch.fingerId] != null)
                        {
                            // A cancelled touch ends its hold before being dropped.
                            if (fingerData[touch.fingerId].holding)
                            {
                                ControlEventManager.TriggerEndHold(touch.fingerId);
                            }
                            fingerData[touch.fingerId] = null;
                        }
                        break;
                }
            }
        }
    }

    void TriggerSwipe(FlickType fType, int fingerId)
    {
        switch (fType)
        {
            case FlickType.DOWN:
                ControlEventManager.TriggerVFlick(false);
                break;
            case FlickType.UP:
                ControlEventManager.TriggerVFlick(true);
                break;
            case FlickType.LEFT:
                ControlEventManager.TriggerHFlick(false);
                break;
            case FlickType.RIGHT:
                ControlEventManager.TriggerHFlick(true);
                break;
        }
        // Clearing swipeFlag stops the Moved and Ended tests from firing a second flick for the
        // same touch; it is cleared even for NONE, which raises nothing.
        fingerData[fingerId].swipeFlag = false;

    }

    /// <summary>
    /// Per-touch state: swipeFlag starts true and means no flick has fired yet, and stationary
    /// starts true and means the touch has not moved past moveThreshold.
    /// </summary>
    private class FingerData
    {
        public Vector2 startPosition;
        public float startTime;
        public bool nGUI;
        public bool swipeFlag;
        public bool stationary;
        public bool holding;

        public FingerData(Vector2 startPosition, float startTime)
        {
            this.startPosition = startPosition;
            this.startTime = startTime;
            swipeFlag = true;
            stationary = true;
        }
    };

    public static GameObject GetTouchAwareObject(Vector2 screenPosition)
    {
        Ray touchRay = Camera.main.ScreenPointToRay(screenPosition);
        RaycastHit hitInfo;
        // 1 << 9 is 512, so the unbounded ray only hits colliders on layer 9; the method returns
        // null when nothing is hit.
        int raycastLayerMask = 1 << 9;
        if (Physics.Raycast(touchRay, out hitInfo, float.PositiveInfinity, raycastLayerMask))
        {
            return hitInfo.collider.gameObject;
        }
        else
        {
            return null;
        }
    }

    public static FlickType CheckFlickType(Vector2 direction, float maxFlickRatio)
    {
        // Horizontal wins when |x| ≥ |y| / 1.732. For (30, 40), 40 / 1.732 ≈ 23.1 and 30 ≥ 23.1,
        // giving RIGHT; for (10, 40), 10 < 23.1, giving UP.
        if (Mathf.Abs(direction.x) >= (Mathf.Abs(direction.y) / squareOfThree))
        {
            //horizontal flick
            if (direction.x > 0)
            {
                return FlickType.RIGHT;
            }
            else if (direction.x < 0)
            {
                return FlickType.LEFT;
            }
        }
        else
        {
            //vertical flick
            if (direction.y > 0)
            {
                return FlickType.UP;
            }
            else if (direction.y < 0)
            {
                return FlickType.DOWN;
            }
        }
        // Reached for a zero vector: x = 0 passes the horizontal test but is neither positive nor
        // negative.
        return FlickType.NONE;
    }
}
