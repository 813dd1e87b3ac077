/*
 * Static hub for touch-input events. An input source such as SFTouchManager calls the Trigger
 * methods, and any component can subscribe to the matching events to react to taps, swipes,
 * flicks, holds and drags. Every event is static, so subscribers stay attached until they
 * unsubscribe themselves. Each Trigger method raises its event only when at least one handler is
 * attached. For the continuous events, SFTouchManager fills the index with the touch's fingerId,
 * so a start event and its end event carry the same number.
 */
using UnityEngine;

public class ControlEventManager
{
    public delegate void OnDiscretePositionEvent(Vector2 position);

    public static event OnDiscretePositionEvent OnTapPosition;

    public delegate void OnTapObjectEvent(GameObject gameObject);

    public static event OnTapObjectEvent OnTapObject;

    public delegate void OnSwipePositionEvent(Vector2 start, Vector2 direction);

    public static event OnSwipePositionEvent OnSwipe;

    /// <summary>
    /// SFTouchManager passes true for an upward vertical flick or a rightward horizontal flick, and
    /// false for down or left.
    /// </summary>
    public delegate void OnFlickEvent(bool axis);

    public static event OnFlickEvent OnVFlick;

    public static event OnFlickEvent OnHFlick;

    public delegate void OnContinuousPositionEvent(int index, Vector2 position);

    public static event OnContinuousPositionEvent OnStartHoldPosition;

    public static event OnContinuousPositionEvent OnStartDragPosition;

    public static event OnContinuousPositionEvent OnDrag;

    public delegate void OnContinuousObjectEvent(int index, GameObject gameObject);

    public static event OnContinuousObjectEvent OnStartHoldObject;

    public static event OnContinuousObjectEvent OnStartDragObject;

    /// <summary>
    /// Ends a hold or drag; the index matches the one sent by the start event, so handlers can pair
    /// them per finger.
    /// </summary>
    public delegate void OnEndContinuousEvent(int index);

    public static event OnEndContinuousEvent OnEndHold;

    public static event OnEndContinuousEvent OnEndDrag;

    public static void TriggerTapPosition(Vector2 position)
    {
        // An event with no subscribers is null in C#, so invoking it without this check would
        // throw NullReferenceException.
        if (OnTapPosition != null)
        {
            OnTapPosition(position);
        }
    }

    public static void TriggerTapObject(GameObject gameObject)
    {
        if (OnTapObject != null)
        {
            OnTapObject(gameObject);
        }
    }

    public static void TriggerSwipe(Vector2 start, Vector2 direction)
    {
        if (OnSwipe != null)
        {
            OnSwipe(start, direction);
        }
    }

    public static void TriggerVFlick(bool up)
    {
        if (OnVFlick != null)
        {
            OnVFlick(up);
        }
    }

    public static void TriggerHFlick(bool right)
    {
        if (OnHFlick != null)
        {
            OnHFlick(right);
        }
    }

    public static void TriggerStartHoldPosition(int index, Vector2 position)
    {
        if (OnStartHoldPosition != null)
        {
            OnStartHoldPosition(index, position);
        }
    }

    public static void TriggerStartDragPosition(int index, Vector2 position)
    {
        if (OnStartDragPosition != null)
        {
            OnStartDragPosition(index, position);
        }
    }

    public static void TriggerDrag(int index, Vector2 currentPosition)
    {
        if (OnDrag != null)
        {
            OnDrag(index, currentPosition);
        }
    }

    public static void TriggerStartHoldObject(int index, GameObject gameObject)
    {
        if (OnStartHoldObject != null)
        {
            OnStartHoldObject(index, gameObject);
        }
    }

    public static void TriggerStartDragObject(int index, GameObject gameObject)
    {
        if (OnStartDragObject != null)
        {
            OnStartDragObject(index, gameObject);
        }
    }

    public static void TriggerEndHold(int index)
    {
        if (OnEndHold != null)
        {
            OnEndHold(index);
        }
    }

    public static void TriggerEndDrag(int index)
    {
        if (OnEndDrag != null)
        {
            OnEndDrag(index);
        }
    }
}
