/*
 * Registers the player's WarfareEntity and aim transform with TargettingManager on Awake. While
 * enabled, it forwards tapped objects as tap-targeting events when tapSelectsEnemies is set.
 */
using UnityEngine;

public class GatlingTargettingSystem : MonoBehaviour
{
    public bool tapSelectsEnemies;

    public Transform playerBullsEye;

    private TargettingManager tManager;

    private WarfareEntity playerEntity;

    void Awake()
    {
        if(tManager == null)
        {
            tManager = TargettingManager.Instance;
        }
        playerEntity = gameObject.GetComponent<WarfareEntity>();
        // Only the first registered player is kept, so a later call has no effect.
        tManager.RegisterPlayer(playerEntity, playerBullsEye);
    }

    void OnEnable()
    {
        TargettingEventManager.OnSwitchTarget += OnSwitchTarget;
        ControlEventManager.OnTapObject += OnTapObject;
    }

    private void OnTapObject(GameObject gObject)
    {
        if (tapSelectsEnemies)
        {
            TargettingEventManager.TriggerTapTargetting(gObject);
        }        
    }

    void OnDisable()
    {
        TargettingEventManager.OnSwitchTarget -= OnSwitchTarget;
        ControlEventManager.OnTapObject -= OnTapObject;
    }

    void OnSwitchTarget()
    {
    }
}
