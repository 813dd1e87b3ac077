// Player-side stand-in for seeing the run (nothing is drawn in this build), as TextureLog is for the
// splash: logs the road as sectors are laid ahead and entered, with the distance flown and the score,
// the sector triggers that fire, the milestones entered and the lane the ship settles in.
using UnityEngine;

namespace Player
{
    public class ActionLog : MonoBehaviour
    {
        void OnEnable()
        {
            LevelCreationEventManager.OnChangeSector += OnSectorLaid;
            LanveRenLevelUtility.Debug.OnLogSector += OnSectorEntered;
            GamePlayEventManager.OnTrigger += OnTrigger;
            GamePlayEventManager.OnPlayerEntersMilestone += OnMilestone;
            GamePlayEventManager.OnShipStopped += OnShipStopped;
        }

        void OnDisable()
        {
            LevelCreationEventManager.OnChangeSector -= OnSectorLaid;
            LanveRenLevelUtility.Debug.OnLogSector -= OnSectorEntered;
            GamePlayEventManager.OnTrigger -= OnTrigger;
            GamePlayEventManager.OnPlayerEntersMilestone -= OnMilestone;
            GamePlayEventManager.OnShipStopped -= OnShipStopped;
        }

        void OnSectorLaid(string name, Sector.SectorType type) { Log("sector " + name + " (" + type + ") laid ahead"); }

        void OnSectorEntered(string name) { Log("ship enters sector " + name); }

        void OnMilestone(int milestone) { Log("milestone " + milestone + " entered"); }

        void OnShipStopped()
        {
            if (ActionScene.Ship != null) Log("ship settles in lane " + Mathf.RoundToInt(ActionScene.Ship.transform.position.x / LevelData.Lane));
        }

        void OnTrigger(GameConstants.TriggerType type, string[] parameters)
        {
            if (type != GameConstants.TriggerType.DISPLAY_CONTENT) Log("trigger " + type + " " + string.Join(" ", parameters));
        }

        static void Log(string what)
        {
            MovingAnchor anchor = ActionScene.MovingAnchor;
            string distance = anchor != null ? anchor.GetDistance.ToString("0") : "-";
            Debug.Log("run: " + what + " (" + distance + " m, score " + PlayerProgressionKeeper.Instance.LevelScore + ")");
        }
    }
}
