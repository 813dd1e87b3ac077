/*
 * Registers a boss entity with the shared TargettingManager, using bullsEye as its aim transform,
 * and shows its reticle when targeting events select it. Initialize subscribes and registers;
 * DeInitialize hides the reticle, unregisters, unsubscribes and clears the UI target, so the two
 * calls are meant to be paired.
 */
using UnityEngine;

public class BossTargettingSystem : MonoBehaviour
{
    public bool hasReticle;

    public GameObject targetReticle;

    public WarfareEntity thisWarfareEntity;

    public Transform bullsEye;

    private TargettingManager tManager;

    public void Initialize()
    {
        TargettingEventManager.OnGameEntityTargetted += OnTargettingEventManagerOnGameEntityTargetted;
        if(tManager == null)
        {
            tManager = TargettingManager.Instance;
        }
        tManager.AddToTargetList(thisWarfareEntity, bullsEye);
    }

    private void OnTargettingEventManagerOnGameEntityTargetted(WarfareEntity entity)
    {
        // The reticle follows selection only when hasReticle is set.
        if (targetReticle != null && hasReticle)
        {
            if (entity == thisWarfareEntity)
            {
                targetReticle.SetActive(true);
            }
            else
            {
                targetReticle.SetActive(false);
            }
        } 
    }

    public void DeInitialize()
    {
        if(targetReticle != null)
        {
            targetReticle.SetActive(false);
        }
        tManager.RemoveFromTargetList(thisWarfareEntity);
        TargettingEventManager.OnGameEntityTargetted -= OnTargettingEventManagerOnGameEntityTargetted;
        UIManager.TriggerTargetCleared();
    }

}
