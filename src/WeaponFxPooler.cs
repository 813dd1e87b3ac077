/*
 * Pools weapon effect instances per category, keyed by prefab name. When WeaponFxManager raises
 * its init event, each category gets a queue and a child root object filled with minCount inactive
 * copies. The manager is then handed this pooler. GetNextFreeOf reuses a queued copy or makes a
 * new one, and records it in activeObjects; Collect later returns copies flagged destroyed to
 * their queue, up to maxCount. Initialization must run before either call, because it creates the
 * lookup table and the active list. Finishing the level or failing to revive tears down every pool
 * and this object.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class WeaponFxPooler : MonoBehaviour
{
    /// <summary>
    /// Categories set in the inspector; objectList and poolRoot are filled at initialization.
    /// </summary>
    public PoolCategoryType[] pool;
    public List<PoolableObject> activeObjects;

    /// <summary>
    /// Maps each prefab's GameObject name to its category; built in OnInitializeGenericPool.
    /// </summary>
    Dictionary<string, PoolCategoryType> lookUpTable;
    WeaponFxManager weaponFxManager;

    public int refreshDebugPlotterPerFrame;
    public bool debug = false;
    public bool isBeingDestroyed = false;

    public bool debugDisablePooling = false;

    /// <summary>
    /// Per-prefab count of objects handed out, created and updated only when debug is set.
    /// </summary>
    Dictionary<string, int> objectCountLookup;

    int frame = 0;

    [Serializable]
    public class PoolCategoryType
    {
        public string name;
        public PoolableObject objectToPool;
        public float life;
        public int minCount;
        public int maxCount;

        public Queue<PoolableObject> objectList;
        public GameObject poolRoot;
    }

    public class PoolParameters
    {
        public float life;
        public int minCount = 0;
        public int maxCount = 0;
    }

    bool init = false;

    void OnEnable()
    {
        WeaponFxManager.OnInitializeGenericPool += OnInitializeGenericPool;

        GameManager.OnLevelStarted += OnLevelStarted;
        GameManager.OnLevelPaused += OnLevelPaused;
        GameManager.OnPlayerRevived += OnPlayerRevived;
        GameManager.OnLevelFinished += OnLevelFinished;
    }

    void OnLevelFinished(bool b)
    {
        DestroyEveryThing();
    }

    void OnPlayerRevived(bool revived)
    {
        if (!revived)
        {
            DestroyEveryThing();
        }
    }

    /// <summary>
    /// Runs once, because isBeingDestroyed blocks a second teardown, such as a level finish after a
    /// failed revive. Destroying each pool root also destroys the idle copies parented under it.
    /// </summary>
    void DestroyEveryThing()
    {
        if (!isBeingDestroyed)
        {
            isBeingDestroyed = true;

            if (weaponFxManager != null)
                weaponFxManager.Kill();

            if (pool != null)
            {
                for (int i = 0; i < pool.Length; i++)
                {
                    Destroy(pool[i].poolRoot);
                    pool[i].objectList = null;
                }
            }

            // Walks backward so RemoveAt does not shift entries still to be visited.
            for (int i = activeObjects.Count - 1; i > -1; i--)
            {
                Destroy(activeObjects[i]);
                activeObjects.RemoveAt(i);
            }

            pool = null;
            activeObjects = null;
            lookUpTable = null;
            weaponFxManager = null;

            Destroy(gameObject);

            WeaponFxManager.Release();
        }
    }

    void OnDisable()
    {
        WeaponFxManager.OnInitializeGenericPool -= OnInitializeGenericPool;

        GameManager.OnLevelStarted -= OnLevelStarted;
        GameManager.OnLevelPaused -= OnLevelPaused;
        GameManager.OnPlayerRevived -= OnPlayerRevived;
        GameManager.OnLevelFinished -= OnLevelFinished;
    }

    /// <summary>
    /// Forwards the pause state to each active object that still exists, since entries may already
    /// be destroyed.
    /// </summary>
    void OnLevelPaused(bool isLevelPaused, bool isPauseMenu)
    {
        if (activeObjects != null)
        {
            for (int i = 0; i < activeObjects.Count; i++)
            {
                PoolableObject obj = activeObjects[i];
                if (obj != null && obj.gameObject != null)
                {
                    obj.OnLevelPaused(isLevelPaused, isPauseMenu);
                }
            }
        }
    }

    void OnInitializeGenericPool()
    {
        if (debug)
            DebugPoolPlotter.Instance.Initialize();

        lookUpTable = new Dictionary<string, PoolCategoryType>(pool.Length);

        activeObjects = new List<PoolableObject>();

        if (debug)
        {
            objectCountLookup = new Dictionary<string, int>();
        }

        for (int i = 0; i < pool.Length; i++)
        {
            PoolCategoryType pc = pool[i];
            // Capacity hint only; the queue grows past minCount when Collect returns more copies.
            pc.objectList = new Queue<PoolableObject>(pc.minCount);

            pc.poolRoot = new GameObject();
            pc.poolRoot.name = "Wfx_" + pc.objectToPool.gameObject.name;
            pc.poolRoot.transform.parent = transform;

            // Dictionary.Add throws if two categories share a prefab name.
            lookUpTable.Add(pc.objectToPool.gameObject.name, pc);

            if (debug)
            {
                DebugPoolPlotter.Instance.Add(GraphElement.Category.FXPOOLER, pc.objectToPool.name, pc.maxCount, pc.minCount);

                objectCountLookup.Add(pc.objectToPool.name, 0);
            }

            // With pooling disabled nothing is prefilled; otherwise a minCount of 5 gives five
            // inactive copies under the Wfx_ root.
            int initialCount = !debugDisablePooling ? pc.minCount : 0;
            for (int j = 0; j < initialCount; j++)
            {
                GameObject go = Instantiate(pc.objectToPool.gameObject) as GameObject;
                PoolableObject poolableObject = go.gameObject.GetComponent<PoolableObject>();

                poolableObject.genericPooler = true;
                poolableObject.Life = pc.life;
                poolableObject.gameObject.SetActive(false);
                poolableObject.transform.parent = pc.poolRoot.transform;

                pc.objectList.Enqueue(poolableObject);
            }
        }

        // Setup runs only after every category is built, so the manager receives complete pools.
        weaponFxManager = WeaponFxManager.Instance;
        if (weaponFxManager != null)
            weaponFxManager.Setup(this);

        init = true;
    }

    void OnLevelStarted()
    {
    }

    PoolCategoryType GetCategoryType(PoolableObject po)
    {
        return GetCategoryType(po.gameObject);
    }

    PoolCategoryType GetCategoryType(GameObject go)
    {
        PoolCategoryType tmp = null;

        // Instantiated copies are named like Bolt(Clone), so the text before the first '(' is the
        // key; a name without '(' is used whole.
        string[] names = go.name.Split('('); //object clone

        if (lookUpTable.TryGetValue(names[0], out tmp))
        {
            return tmp;
        }
        else
        {
            // An unknown name is logged and null is returned, which GetNextFreeOf turns into a
            // null result.
            DebugWrapper.LogError("[WeaponFxPooler] Not pooling " + go.name);
        }
        return null;
    }

    public GameObject GetNextFreeOf(GameObject go, out PoolableObject pObject, Action callback = null)
    {
        PoolCategoryType pc = GetCategoryType(go);
        if (pc == null)
        {
            pObject = null;
            return null;
        }

        // The lookup accepts a clone suffix but this check does not: passing Bolt(Clone) finds the
        // category, yet the method falls through and returns null, so callers pass the prefab
        // itself.
        if (pc.objectToPool.name == go.name)
        {
            GameObject objectFound = null;
            pObject = null;

            if (pc.objectList.Count > 0)
            {
                PoolableObject po = pc.objectList.Dequeue();

                // A queued entry whose object has been destroyed is dropped here, and a fresh copy
                // is made below.
                if (po != null && po.gameObject != null)
                {
                    po.callBack = callback;
                    po.Initialize();
                    objectFound = po.gameObject;
                    pObject = po;
                    activeObjects.Add(po);
                }
            }
            if (objectFound == null)
            {
                // The new copy is set up like a prefilled one, then Initialize is called on it as
                // for a reused copy.
                objectFound = Instantiate(pc.objectToPool.gameObject) as GameObject;
                objectFound.SetActive(false);

                Transform poolRootTransform = pc.poolRoot.transform;
                objectFound.transform.parent = poolRootTransform;

                PoolableObject poolableObject = objectFound.GetComponent<PoolableObject>();
                poolableObject.genericPooler = true;
                poolableObject.Life = pc.life;
                poolableObject.gameObject.SetActive(false);
                poolableObject.transform.parent = pc.poolRoot.transform;

                poolableObject.Initialize();

                activeObjects.Add(poolableObject);

                pObject = poolableObject;
            }

            if (debug)
                objectCountLookup[pc.objectToPool.name]++;

            return objectFound;
        }

        pObject = null;
        return null;
    }

    public void Collect()
    {
        for (int i = activeObjects.Count - 1; i > -1; i--)
        {
            if (activeObjects[i] != null)
            {
                if (activeObjects[i].destroyed)
                {
                    PoolableObject po = activeObjects[i];
                    PoolCategoryType pc = GetCategoryType(po);
                    activeObjects.Remove(po);

                    if (debug)
                        objectCountLookup[pc.objectToPool.name]--;

                    // A copy is kept only if the queue stays within maxCount: with maxCount 3 and
                    // 3 queued, 3+1 > 3, so it is destroyed. Disabled pooling makes the limit 0,
                    // so every returned copy is destroyed.
                    int maxCount = !debugDisablePooling ? pc.maxCount : 0;
                    if (pc.objectList.Count + 1 > maxCount)
                    {
                        Destroy(po.gameObject);
                    }
                    else
                    {
                        // Reparent, recentre and deactivate before queuing, so the next
                        // GetNextFreeOf gets a hidden copy at the root's origin.
                        po.gameObject.transform.parent = pc.poolRoot.transform;
                        po.gameObject.transform.localPosition = Vector3.zero;
                        po.gameObject.SetActive(false);

                        pc.objectList.Enqueue(po);
                    }
                }
            }
            else
            {
                // Entries whose Unity object is gone compare equal to null and are simply dropped.
                activeObjects.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// life is always replaced, but minCount and maxCount only when positive, so 0 keeps the
    /// current value. minCount is read only at initialization, so changing it later prefills
    /// nothing.
    /// </summary>
    public void SetPoolerParameters(PoolParameters pp, GameObject go)
    {
        PoolCategoryType pc = GetCategoryType(go);
        pc.life = pp.life;

        if (pp.minCount > 0)
            pc.minCount = pp.minCount;

        if (pp.maxCount > 0)
            pc.maxCount = pp.maxCount;

        ApplyParameters(pc);
    }

    void ApplyParameters(PoolCategoryType pc)
    {
        // Only idle queued copies get the new lifespan; objects already handed out keep theirs.
        foreach (PoolableObject po in pc.objectList)
        {
            po.lifespan = pc.life;
        }
    }
}
