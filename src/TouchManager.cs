/// <summary>
/// The class managing all touch-related events.
/// </summary>
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages touch related events.
/// </summary>
public class TouchManager : MonoBehaviour
{
    /// <summary>
    /// Tracks one finger from Began until its Ended or Canceled record is removed, collecting the
    /// flags ProcessTouches uses to choose between tap, hold, drag and swipe.
    /// </summary>
    private class FilteredTouch
    {
        /// <summary>
        /// Records Time.time at creation, so later elapsed-time checks measure from the frame the
        /// finger went down; phase starts as Began and both positions equal the start.
        /// </summary>
        public FilteredTouch(int fingerIndex, Vector2 startPosition)
        {
            this.fingerIndex = fingerIndex;
            this.startPosition = startPosition;
            currentPosition = startPosition;
            startTime = Time.time;
            currentPhase = TouchPhase.Began;
            hasMoved = false;
        }

        #region Getter & Setter
        public int FingerIndex
        {
            get
            {
                return fingerIndex;
            }
        }

        public Vector2 StartPosition
        {
            get
            {
                return startPosition;
            }
        }

        public Vector2 CurrentPosition
        {
            get
            {
                return currentPosition;
            }

            set
            {
                // The stored delta is the previous position minus the new one: going from (10, 10)
                // to (14, 10) stores (-4, 0).
                deltaPosition = currentPosition - value;
                currentPosition = value;
            }
        }

        public Vector2 DeltaPosition
        {
            get
            {
                return deltaPosition;
            }
        }

        public TouchPhase CurrentPhase
        {
            get
            {
                return currentPhase;
            }

            set
            {
                currentPhase = value;
            }
        }

        public float StartTime
        {
            get
            {
                return startTime;
            }
        }

        public bool HasMoved
        {
            get
            {
                return hasMoved;
            }

            set
            {
                hasMoved = value;
            }
        }

        public bool StartedInNGUISpace
        {
            get
            {
                return startedInNGUISpace;
            }

            set
            {
                startedInNGUISpace = value;
            }
        }

        public GameObject StartingObject
        {
            get
            {
                return startingObject;
            }

            set
            {
                startingObject = value;
            }
        }

        public bool HoldStarted
        {
            get
            {
                return holdStarted;
            }

            set
            {
                holdStarted = value;
            }
        }

        public bool DragStarted
        {
            get
            {
                return dragStarted;
            }

            set
            {
                dragStarted = value;
            }
        }

        public bool SwipeTriggered
        {
            get
            {
                return swipeTriggered;
            }

            set
            {
                swipeTriggered = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets the index of the filtered touch.
        /// </summary>
        /// <returns>The filtered touch index.</returns>
        /// <param name="touchDataList">Touch data list.</param>
        /// <param name="fingerIndex">Finger index.</param>
        public static int GetFilteredTouchIndex(List<FilteredTouch> touchDataList, int fingerIndex)
        {
            // Linear search that returns the first record with the finger id, or -1; if two
            // records share an id, the earlier one receives every update.
            for(int i = 0; i < touchDataList.Count; i ++)
            {
                if(touchDataList[i].fingerIndex == fingerIndex)
                {
                    return i;
                }
            }

            return -1;
        }

        // the finger id of the touch
        private int fingerIndex;

        // the position where the controller started being touched
        private Vector2 startPosition;

        // the last position observed from the touch
        private Vector2 currentPosition;

        // the speed of the current touch
        private Vector2 deltaPosition;

        // the most recent TouchPhase
        private TouchPhase currentPhase;

        // the time when this controller began being touched
        private float startTime;

        // does this touch move from its starting position?
        private bool hasMoved;

        // did the touch begin in the NGUI space?
        private bool startedInNGUISpace;

        // is the touch already over a collider?
        private GameObject startingObject;

        // if the touch has started as a hold
        private bool holdStarted;

        // if the touch has started as a drag
        private bool dragStarted;

        // if the touch has been already used to trigger a swipe
        private bool swipeTriggered;
    }

    /// <summary>
    /// Open touches in the order they began; FilterTouches adds and updates entries, ProcessTouches
    /// reads them and removes finished ones.
    /// </summary>
    private List<FilteredTouch> touchRecord;

    /// <summary>
    /// Tangent of half the flick angle, computed once in Start; changing maxFlickAngle afterwards
    /// has no effect on flick detection.
    /// </summary>
    private float maxFlickRatio;

    /// <summary>
    /// The touch movement threshold.
    /// </summary>
    public float moveThreshold = 1f;

    /// <summary>
    /// The touch maximum tap time threshold.
    /// </summary>
    public float tapTimeThreshold = 0.1f;

    /// <summary>
    /// The touch maximum swipe time threshold.
    /// </summary>
    public float swipeTimeThreshold = 0.2f;

    /// <summary>
    /// The min distance needed to validate a swipe.
    /// </summary>
    public float minSwipeDistance = 100f;

    /// <summary>
    /// The maximum flick angle.
    /// </summary>
    public float maxFlickAngle = 15f;

    /// <summary>
    /// Stays null when no NGUI camera renders the 2dUI layer; UIHandledByOther then returns false,
    /// so every touch is treated as outside the UI.
    /// </summary>
    private Camera nguiCamera;
    private string[] nguiLayers = new string[] { "2dUI" };

    void Start()
    {
        // Capacity 4 is only an initial size; the list grows if more fingers are down.
        touchRecord = new List<FilteredTouch>(4);
        // With the default 15 degrees this is tan(7.5°), about 0.132: a swipe must stay within 7.5
        // degrees of an axis to count as a flick.
        maxFlickRatio = Mathf.Tan((maxFlickAngle / 2f) * Mathf.Deg2Rad);
        if (UICamera.FindCameraForLayer(LayerMask.NameToLayer("2dUI")) != null)
        {
            nguiCamera = UICamera.FindCameraForLayer(LayerMask.NameToLayer("2dUI")).camera;
        }
    }

    void Update()
    {
        // Filtering must run first so that processing sees the phases and positions recorded in
        // this frame.
        FilterTouches();
        ProcessTouches();
    }

    private void FilterTouches()
    {
            // Only the stored records are updated here; no control events are raised until
            // ProcessTouches.
            if (Input.touchCount > 0)
        {
            int index;
            
            for (int i = 0; i < Input.touchCount; i++)
            {


                var touch = Input.touches[i];
                index = -1;

                switch (touch.phase)
                {
                    // Each Began creates a record even if one with the same finger id is still
                    // stored.
                    case TouchPhase.Began:
                        // new touch, save the fingerIndex
                        var newFilteredTouch = new FilteredTouch(touch.fingerId, touch.position);
                        touchRecord.Add(newFilteredTouch);
                        break;

                    case TouchPhase.Moved:
                        index = FilteredTouch.GetFilteredTouchIndex(touchRecord, touch.fingerId);
                        // Updates for a finger without a record are ignored here and in every case
                        // below.
                        if (index == -1)
                        {
                            break;
                        }

                        // A move counts only when either axis changed by more than moveThreshold
                        // pixels this frame; with the default 1, a delta of (0.5, 0.8) is dropped,
                        // leaving the record's phase and position untouched, so it may stay Began.
                        if ((touch.deltaPosition.x > moveThreshold || touch.deltaPosition.x < -moveThreshold
                            || touch.deltaPosition.y > moveThreshold || touch.deltaPosition.y < -moveThreshold))
                        {
                            touchRecord[index].CurrentPhase = TouchPhase.Moved;
                            touchRecord[index].HasMoved = true;
                            // Position is written only for moves over the threshold, so
                            // sub-threshold motion never builds up in CurrentPosition.
                            touchRecord[index].CurrentPosition = touch.position;
                        }

                        break;

                    case TouchPhase.Stationary:
                        index = FilteredTouch.GetFilteredTouchIndex(touchRecord, touch.fingerId);
                        if (index == -1)
                        {
                            break;
                        }

                        // Stationary overwrites Moved while HasMoved stays true, letting
                        // ProcessTouches keep reporting drags for a finger that stopped.
                        touchRecord[index].CurrentPhase = TouchPhase.Stationary;
                        break;

                    case TouchPhase.Canceled:
                        index = FilteredTouch.GetFilteredTouchIndex(touchRecord, touch.fingerId);
                        if (index == -1)
                        {
                            break;
                        }

                        touchRecord[index].CurrentPhase = TouchPhase.Canceled;
                        break;

                    case TouchPhase.Ended:
                        index = FilteredTouch.GetFilteredTouchIndex(touchRecord, touch.fingerId);
                        if (index == -1)
                        {
                            break;
                        }

                        // The final position is taken regardless of the threshold, so the
                        // end-of-touch logic sees where the finger lifted.
                        touchRecord[index].CurrentPosition = touch.position;
                        touchRecord[index].CurrentPhase = TouchPhase.Ended;
                        break;
                }
            }
        }
    }

    private void ProcessTouches()
    {
        if (touchRecord.Count > 0)
        {
            // Iterates backwards because Ended and Canceled entries are removed inside the loop;
            // going forward would skip the element after each removal.
            for (int i = touchRecord.Count - 1; i > -1; i--)
            {
                FilteredTouch touch = touchRecord[i];

                switch (touch.CurrentPhase)
                {
                    case TouchPhase.Began:
                        // Runs every frame while the record is still Began. A touch over the UI
                        // layers is marked NGUI-owned and later skips gesture handling; otherwise
                        // the collider under it, or null, becomes the starting object.
                        if (!UIUtility.UIHandledByOther(nguiCamera, nguiLayers, touch.StartPosition))
                        {
                            touch.StartingObject = GetTouchAwareObject(touch.StartPosition);
                        }
                        else
                        {
                            touch.StartedInNGUISpace = true;
                        }
                        break;

                    case TouchPhase.Moved:
                        // NGUI-owned touches raise no gestures, and once a swipe fires the rest of
                        // the touch is ignored here.
                        if (touch.StartedInNGUISpace || touch.SwipeTriggered)
                        {
                            break;
                        }

                        // check if we've got a swipe...
                        if (!touch.SwipeTriggered && !touch.StartingObject
                        && (Time.time - touch.StartTime < swipeTimeThreshold) && (touch.CurrentPosition - touch.StartPosition).magnitude > minSwipeDistance)
                        {
                            // A swipe needs a touch that began off any object, is younger than
                            // swipeTimeThreshold and lies more than minSwipeDistance from its
                            // start; with defaults, a move from (0, 0) to (0, 150) within 0.15
                            // seconds qualifies. The flag blocks repeats in later frames, but in
                            // this frame execution still reaches the drag code below.
                            touch.SwipeTriggered = true;
                            CheckSwipeType(touch);
                        }

                        // The first qualifying move announces a drag start, on the starting object
                        // if there is one or else at the start position; later moves report the
                        // current position.
                        if (!touch.DragStarted)
                        {
                            if (touch.StartingObject)
                            {
                                ControlEventManager.TriggerStartDragObject(touch.FingerIndex, touch.StartingObject);
                            }
                            else
                            {
                                ControlEventManager.TriggerStartDragPosition(touch.FingerIndex, touch.StartPosition);
                            }

                            touch.DragStarted = true;
                        }
                        else
                        {
                            ControlEventManager.TriggerDrag(touch.FingerIndex, touch.CurrentPosition);
                        }

                        break;

                    // hold check
                    case TouchPhase.Stationary:

                        if (touch.StartedInNGUISpace)
                        {
                            break;
                        }

                        // A finger that moved and then stopped keeps producing drag updates at its
                        // last position each frame.
                        if (touch.HasMoved)
                        {
                            ControlEventManager.TriggerDrag(touch.FingerIndex, touch.CurrentPosition);
                        }
                        else if (Time.time - touch.StartTime > tapTimeThreshold && !touch.HoldStarted)
                        {
                            // check if we've started touching a button
                            if (touch.StartingObject)
                            {
                                // A hold starts once an unmoved touch is older than
                                // tapTimeThreshold (0.1 s by default) and fires only once, because
                                // HoldStarted is then set.
                                ControlEventManager.TriggerStartHoldObject(touch.FingerIndex, touch.StartingObject);
                            }
                            else
                            {
                                ControlEventManager.TriggerStartHoldPosition(touch.FingerIndex, touch.StartPosition);
                            }

                            touch.HoldStarted = true;
                        }

                        break;

                    // tap or swipe or end of hold
                    case TouchPhase.Ended:
                        // eliminate taps ended in non UI space
                        if (!touch.HasMoved && !touch.StartedInNGUISpace)
                        {
                            // An unmoved touch released within tapTimeThreshold is a tap, on its
                            // starting object or at its start position; a longer one ends its
                            // hold.
                            if (Time.time - touch.StartTime < tapTimeThreshold)
                            {
                                // make sure we don't process Tap anywhere for NGUI-owned space
                                if (!touch.StartedInNGUISpace)
                                {
                                    if (touch.StartingObject)
                                    {
                                        ControlEventManager.TriggerTapObject(touch.StartingObject);
                                    }
                                    else
                                    {
                                        ControlEventManager.TriggerTapPosition(touch.StartPosition);
                                    }
                                }
                            }
                            else if (touch.HoldStarted)
                            {
                                ControlEventManager.TriggerEndHold(touch.FingerIndex);
                            }
                        }
                        else if (touch.HoldStarted && !touch.StartedInNGUISpace)
                        {
                            // Covers a touch that started a hold and then moved before lifting.
                            ControlEventManager.TriggerEndHold(touch.FingerIndex);
                        }
                        // A drag ends only if no swipe fired for this touch, so a swiped touch
                        // gets its swipe and flick but no end-drag event.
                        if (touch.HasMoved && !touch.SwipeTriggered)
                        {
                            if (touch.StartingObject || touch.DragStarted)
                            {
                                ControlEventManager.TriggerEndDrag(touch.FingerIndex);
                            }
                        }
                        else if (!touch.StartedInNGUISpace && touch.DragStarted && !touch.SwipeTriggered)
                        {
                            ControlEventManager.TriggerEndDrag(touch.FingerIndex);
                        }

                        // remove the processed touch data
                        touchRecord.Remove(touch);

                        break;

                    // remove canceled touches
                    case TouchPhase.Canceled:
                        // a cancelled touch ends its hold before being dropped, as in SFTouchManager
                        if (touch.HoldStarted && !touch.StartedInNGUISpace)
                        {
                            // Canceled records are removed the frame they are seen, after ending
                            // any hold; no tap, drag end or swipe is raised for them.
                            ControlEventManager.TriggerEndHold(touch.FingerIndex);
                        }
                        // remove the processed touch data
                        touchRecord.Remove(touch);

                        break;
                }
            }
        }
    }

    void CheckSwipeType(FilteredTouch lastFilteredTouch)
    {
        // direction points from start to current position, e.g. start (100, 100) and current (100,
        // 250) give (0, 150); the swipe event gets the start and this vector, then the flick check
        // classifies it.
        var direction = lastFilteredTouch.CurrentPosition - lastFilteredTouch.StartPosition;
        ControlEventManager.TriggerSwipe(lastFilteredTouch.StartPosition, direction);
        SendFlickEvent(CheckFlickType(direction, maxFlickRatio));
    }

    /// <summary>
    /// Up and right send true, down and left send false, split between the vertical and horizontal
    /// flick events; NONE sends nothing.
    /// </summary>
    public void SendFlickEvent(FlickType flickType)
    {
        switch (flickType)
        {
            case FlickType.UP:
                ControlEventManager.TriggerVFlick(true);
                break;

            case FlickType.DOWN:
                ControlEventManager.TriggerVFlick(false);
                break;

            case FlickType.LEFT:
                ControlEventManager.TriggerHFlick(false);
                break;

            case FlickType.RIGHT:
                ControlEventManager.TriggerHFlick(true);
                break;

            case FlickType.NONE:
                break;
        }
    }

    public float MaxFlickRatio
    {
        get
        {
            return maxFlickRatio;
        }
    }

    public static FlickType CheckFlickType(Vector2 direction, float maxFlickRatio)
    {
        // A purely horizontal direction returns RIGHT for positive x and LEFT otherwise, also for
        // (0, 0), and avoids dividing by zero.
        if (direction.y == 0)
        {
            return direction.x > 0 ? FlickType.RIGHT : FlickType.LEFT;
        }

        // |x/y| is the tangent of the angle from the vertical axis. With ratio 0.132: (10, 200)
        // gives 0.05, so UP; (200, 10) gives 20, whose inverse 0.05 yields RIGHT; (100, 100) gives
        // 1 both ways, so NONE.
        float tanFlickAngle = Mathf.Abs(direction.x / direction.y);
        if (tanFlickAngle < maxFlickRatio)
        {
            return direction.y > 0 ? FlickType.UP : FlickType.DOWN;
        }

        // Reached with x equal to 0 only when maxFlickRatio is not a positive number, since
        // otherwise a zero tangent already returned above.
        if (direction.x == 0)
        {
            return direction.y > 0 ? FlickType.UP : FlickType.DOWN;
        }

        if (((1 / tanFlickAngle) < maxFlickRatio))
        {
            return direction.x > 0 ? FlickType.RIGHT : FlickType.LEFT;
        }

        return FlickType.NONE;
    }

    public static GameObject GetTouchAwareObject(Vector2 screenPosition)
    {
        // Uses Camera.main, not the NGUI camera, to cast from the screen point into the scene.
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        RaycastHit hit;
        // Bit 9 set: only colliders on layer 9 can be returned, and the ray has unlimited length.
        int layerMask = 0x1 << 9;
        // cast a ray and get the hit object, using the touch layer as our mask
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            // and return the hit object
            return hit.collider.gameObject;
        }

        // Null means nothing on that layer is under the point, and callers then fall back to
        // position-based events.
        return null;
    }
}
