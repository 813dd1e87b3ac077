/*
 * Registers an enemy's WarfareEntity with the shared TargettingManager and toggles its reticle
 * when targeting events select it. Initialize subscribes, hides the reticle and adds the entity
 * only if validTarget is set. DeInitialize hides the reticle, removes the entity and unsubscribes.
 * When this enemy is the one selected, it also raises the enemy-targeted event.
 */
using UnityEngine;

public class EnemyTargettingSystem : MonoBehaviour
{
    public GameObject targetReticle;

    public GameObject reticleElementToBeActivatedOnTier1;
    public GameObject reticleElementToBeActivatedOnTier2;
    public GameObject reticleElementToBeActivatedOnTier3;

    private WarfareEntity thisWarfareEntity;

    private TargettingManager tManager;

    public bool validTarget = true;

    public void Initialize(int level, Warfare.EnemyType enemyType, Warfare.Tier enemyTier, Warfare.WeaponLayout weaponLayout, Warfare.Tier weaponTier)
    {
        TargettingEventManager.OnGameEntityTargetted += OnTargettingEventManagerOnGameEntityTargetted;
        UpdateReticle(false);
        // The entity is found on this same GameObject. DeInitialize relies on Initialize having
        // set it first.
        thisWarfareEntity = gameObject.GetComponent<WarfareEntity>();
        if (tManager == null)
        {
            tManager = TargettingManager.Instance;
        }
        if (validTarget)
        {
            tManager.AddToTargetList(thisWarfareEntity);
        }
    }

    private void OnTargettingEventManagerOnGameEntityTargetted(WarfareEntity entity)
    {
        // Without a reticle the handler does nothing, and it doesn't raise the enemy-targeted
        // event either.
        if (targetReticle != null)
        {
            if (entity == thisWarfareEntity)
            {
                // Raised each time this enemy becomes the selection, before its reticle turns on.
                WarfareEventManager.TriggerEnemyTargeted((Enemy)entity);
                UpdateReticle(true);
            }
            else
            {
                UpdateReticle(false);
            }
        }
    }

    public void UpdateReticle(bool targetted)
    {
        if (targetReticle != null)
        {
            if (targetted)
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
        // Removal runs whether or not validTarget let the entity be added; TargettingManager
        // ignores entities it doesn't hold.
        UpdateReticle(false);
        tManager.RemoveFromTargetList(thisWarfareEntity);
        TargettingEventManager.OnGameEntityTargetted -= OnTargettingEventManagerOnGameEntityTargetted;
    }
}
