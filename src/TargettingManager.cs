/*
 * Lazily created singleton that keeps the selectable targets, an aim transform for each, the
 * registered player and the current selection. The selected entity is moved out of sceneTargets
 * into currentTarget, and moved back when the selection changes or is cleared.
 * targetTransformLookUp keeps every registered entity, including the selected one. ChangeTarget
 * picks the first registered entity inside a view cone and passes it to SetToTarget, which raises
 * the targeted event.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TargettingManager
{
    public List<WarfareEntity> TargetList
    {
        get
        {
            // A new list is built on each read: the selection first, then sceneTargets newest
            // first, skipping nulls. For example, selection C with sceneTargets [A, B] gives [C,
            // B, A].
            List<WarfareEntity> tList = new List<WarfareEntity>();

            if (currentTarget != null)
            {
                tList.Add(currentTarget);
            }

            for (int i = sceneTargets.Count - 1; i > -1; i--)
            {
                if (sceneTargets[i] != null)
                {
                    tList.Add(sceneTargets[i]);
                }
            }

            return tList;
        }
    }

    /// <summary>
    /// Nulls both collections. After this, GetTargetCount returns -1, and the other list methods
    /// need a fresh instance from Release followed by Instance.
    /// </summary>
    public void Kill()
    {
        targetTransformLookUp = null;
        sceneTargets = null;
    }


    #region TargettingManager Singleton
    private static TargettingManager instance;

    /// <summary>
    /// A private constructor, so instances come only from Instance.
    /// </summary>
    private TargettingManager()
    {
        sceneTargets = new List<WarfareEntity>();
        targetTransformLookUp = new Dictionary<WarfareEntity, Transform>();
    }

    public static TargettingManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TargettingManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Only drops the static reference. The next Instance read builds an empty manager, and the
    /// registered player and targets are not carried over.
    /// </summary>
    public static void Release()
    {
        instance = null;
    }
    #endregion
    #region TargettingManager Implmentation
    private List<WarfareEntity> sceneTargets;

    private Dictionary<WarfareEntity, Transform> targetTransformLookUp;

    private WarfareEntity playerEntity;

    private Transform playerBullsEye;

    private WarfareEntity currentTarget;

    private Transform currentTransform;

    #region registration for miscellaneous objects

    public void RegisterPlayer(WarfareEntity entity, Transform bullsEye)
    {
        // no multiple players for now
        if (playerEntity == null)
        {
            playerEntity = entity;
            playerBullsEye = bullsEye;
        }
    }

    public WarfareEntity GetPlayer(out Transform playerBullsEye)
    {
        playerBullsEye = this.playerBullsEye;
        return playerEntity;
    }
    #endregion
    #region Target List Management

    /// <summary>
    /// Counts only unselected targets, since the selection lives in currentTarget. A result of -1
    /// means Kill has dropped the list.
    /// </summary>
    public int GetTargetCount()
    {
        if (sceneTargets != null)
        {
            return sceneTargets.Count;
        }
        return -1;
    }
    public void AddToTargetList(WarfareEntity warfareEntity)
    {
        // Uses the entity's own transform as its aim point.
        AddToTargetList(warfareEntity, warfareEntity.gameObject.transform);
    }

    public void AddToTargetList(WarfareEntity warfareEntity, Transform bullsEye)
    {
        // An entity is added only when it is absent from both collections. The selected entity has
        // left sceneTargets but stays in the lookup, so adding it again does nothing.
        if (!sceneTargets.Contains(warfareEntity) && !targetTransformLookUp.ContainsKey(warfareEntity))
        {
            sceneTargets.Add(warfareEntity);
            targetTransformLookUp.Add(warfareEntity, bullsEye);
        }

    }
    public Transform GetTargetTransform(WarfareEntity we)
    {
        Transform t = null;
        // Returns null for a null entity or one that isn't registered.
        if (we != null && targetTransformLookUp.TryGetValue(we,out t))
        {
            return t;
        }

        return null;
    }

    /// <summary>
    /// Puts the selection back among the targets without raising any event.
    /// </summary>
    public void OnClearTarget()
    {
        if (currentTarget != null)
        {
            sceneTargets.Add(currentTarget);
            currentTarget = null;
        }
    }

    public void RemoveFromTargetList(WarfareEntity warfareEntity)
    {
        // Removing the selection clears it and raises the clear-target event. Removing any other
        // entity raises nothing. The entity is dropped from the lookup in both cases.
        if (currentTarget == warfareEntity)
        {
            currentTarget = null;
            if (targetTransformLookUp.ContainsKey(warfareEntity))
            {
                targetTransformLookUp.Remove(warfareEntity);
            }
            TargettingEventManager.TriggerClearTarget();
        }
        else if (sceneTargets.Contains(warfareEntity))
        {
            sceneTargets.Remove(warfareEntity);
            if (targetTransformLookUp.ContainsKey(warfareEntity))
            {
                targetTransformLookUp.Remove(warfareEntity);
            }
        }
    }

    #endregion
    #region targettingManagement

    public void SetToTarget(WarfareEntity target)
    {
        // Only an entity waiting in sceneTargets can be selected, so reselecting the current
        // target does nothing. The previous selection goes to the end of sceneTargets, where
        // TargetList lists it first among them.
        if (target != null && sceneTargets.Contains(target))
        {
            if (currentTarget != null)
            {
                sceneTargets.Add(currentTarget);
            }
            sceneTargets.Remove(target);
            currentTarget = target;
            TargettingEventManager.TriggerGameEntityTargetted(currentTarget);
        }
    }

    /// <summary>
    /// The tangent limits define a cone along +z from basePosition. An entity qualifies when it is
    /// ahead and both |x/z| and |y/z| are under the limits. For example, offset (2, 1, 10) passes
    /// with both limits at 0.3, since 0.2 and 0.1 are smaller.
    /// </summary>
    public void ChangeTarget(Vector3 basePosition, float verticalLimitTangent, float horizontalLimitTangent)
    {
        WarfareEntity tgt = null;

        // serch for the first entity within the frustum
        bool found = false;
        // The lookup includes the current selection. If it qualifies first, SetToTarget ignores it
        // because it isn't in sceneTargets. Dictionary order decides which qualifying entity wins.
        foreach (WarfareEntity we in targetTransformLookUp.Keys)
        {
            Transform your = targetTransformLookUp[we];
            DebugWrapper.Assert(your != null, "[TargetManager] There are null Transform in the target Lookup");
            Vector3 tgtLocalEuclidean = your.position - basePosition;

            // A target at z 0 gives an infinite or NaN ratio, and the z > 0 test below rejects it.
            float absHdivZ = Mathf.Abs(tgtLocalEuclidean.x / tgtLocalEuclidean.z);
            float absVdivZ = Mathf.Abs(tgtLocalEuclidean.y / tgtLocalEuclidean.z);

            if (tgtLocalEuclidean.z > 0 && absHdivZ < horizontalLimitTangent && absVdivZ < verticalLimitTangent)
            {
                found = true;
                tgt = we;
                break;
            }
        }

        if (found)
        {
            SetToTarget(tgt);
        }
    }

    public WarfareEntity SelectedTarget()
    {
        return currentTarget;
    }
    #endregion
    #endregion
}
