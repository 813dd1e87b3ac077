/*
 * Static hub of targeting events: each Trigger method invokes its event only when it has
 * subscribers. OnSwitchTarget and OnClearTarget share the same parameterless delegate type.
 */
using UnityEngine;

public class TargettingEventManager
{
    public delegate void OnGameEntityTargettedEvent(WarfareEntity entity);

    public delegate void OnSwitchTargetEvent();

    public delegate void OnTapTargettingEvent(GameObject gameObject);

    public static event OnGameEntityTargettedEvent OnGameEntityTargetted;

    public static event OnSwitchTargetEvent OnSwitchTarget;

    public static event OnSwitchTargetEvent OnClearTarget;

    public static event OnTapTargettingEvent OnTapTargetting;

    public static void TriggerClearTarget()
    {
        if (OnClearTarget != null)
        {
            OnClearTarget.Invoke();
        }
    }
    /// <summary>
    /// Every subscriber receives the newly selected entity, so listeners compare it with their own
    /// entity to switch a reticle on or off.
    /// </summary>
    public static void TriggerGameEntityTargetted(WarfareEntity warfareEntity)
    {
        if (OnGameEntityTargetted != null)
        {
            OnGameEntityTargetted.Invoke(warfareEntity);
        }
    }

    public static void TriggerSwitchTarget()
    {
        if (OnSwitchTarget != null)
        {
            OnSwitchTarget.Invoke();
        }
    }

    public static void TriggerTapTargetting(GameObject gameObject)
    {
        if (OnTapTargetting != null)
        {
            OnTapTargetting.Invoke(gameObject);
        }
    }
}
