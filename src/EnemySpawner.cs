/* EnemySpawner
 * 
 * Helper class for spawning enemies.
 */

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates enemy prefabs under this object's parent, places them from a grid-anchor-relative
/// position and hands setup to their EnemyBehaviourController. It also removes the spawned
/// hierarchy when a kill event arrives.
/// </summary>
public class EnemySpawner : MonoBehaviour 
{
    public Transform wingbot;
    public Transform fatbird;
    public Transform tutorialWingbot;
    public Transform tutorialFatbird;

    /// <summary>
    /// Cached in Awake. Every spawned root is placed under it when it exists.
    /// </summary>
    private Transform uParent;

    private void Awake ()
    {
        uParent = transform.parent;
    }

    private void OnEnable ()
    {
        WarfareEventManager.OnEnemyKilled += OnEnemyKilled;
    }

    private void OnDisable ()
    {
        WarfareEventManager.OnEnemyKilled -= OnEnemyKilled;
    }

    public GameObject SpawnEnemy (Vector3 anchorRelativePosition, int level, Warfare.EnemyType enemyType, 
        Warfare.Tier enemyTier, Warfare.WeaponLayout weapons, Warfare.Tier weaponTier, string behaviour, bool tutorial = false)
    {
        // Converts the requested position into an offset from the grid anchor. For example,
        // (5,0,0) with the anchor at (2,0,0) gives a local position of (3,0,0).
        Vector3 localPosition = anchorRelativePosition - GridAIMovement.Instance.GridAnchorPosition;

        Transform enemyTransform = null;
        // Tutorial prefabs replace the normal ones for the same enemy type.
        switch (enemyType)
        {
            case Warfare.EnemyType.Wingbot:
                if (tutorial)
                {
                    enemyTransform = Instantiate (tutorialWingbot) as Transform;
                }
                else
                {
                    enemyTransform = Instantiate (wingbot) as Transform;
                }
                
                break;
            case Warfare.EnemyType.Fatbird:
                if (tutorial)
                {
                    enemyTransform = Instantiate (tutorialFatbird) as Transform;
                }
                else
                {
                    enemyTransform = Instantiate (fatbird) as Transform;
                }
                break;
        }

        if (uParent != null)
        {
            enemyTransform.parent = uParent;
            // The root sits at the parent's origin, and its children carry the actual placement.
            enemyTransform.localPosition = Vector3.zero;
        }

        // Each direct child gets the same local offset.
        foreach (Transform child in enemyTransform)
        {
            child.localPosition = localPosition;
        }

        EnemyBehaviourController controller = enemyTransform.GetComponent<EnemyBehaviourController> ();
        controller.Initialize (level, enemyType, enemyTier, weapons, weaponTier, behaviour);

        return enemyTransform.gameObject;
    }

    private void OnEnemyKilled (WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, 
        Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
    {
        // Destroys the killed entity's parent object, which takes the entity and its siblings with
        // it.
        Destroy (entity.transform.parent.gameObject);
    }
}
