using UnityEngine;

public class MissionNotificationAnimationHandler : MonoBehaviour
{
    // Mission type that is handled by this notification
    public Mission.MissionType missionType;

    /// <summary>
    /// MonoBehaviours are created by Unity, so this empty constructor adds nothing.
    /// </summary>
    public MissionNotificationAnimationHandler()
    {
    }

    // Method invoked at the end of notificiation animation so we can command new notifications (2nd and 3rd) are enabled to be shown
    public void NotificationAnimationEnded()
    {
        UIManager.TriggerMissionNotificationAnimationEnded(this.missionType);
    }
}
