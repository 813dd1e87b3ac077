/*
 * Pools GameObject instances for terrain, obstacle, cosmetic and rail parts, one pool per database
 * entry, so level pieces are reused instead of re-created. A level start builds the pools,
 * pre-instantiating each part's minimum count as inactive children of a per-prefab root. NextFree
 * then hands out an inactive instance or a new one and records its instance ID against its pool in
 * guidLookup. RecycleObject uses that record to deactivate the object, or destroy it when the pool
 * is over its maximum. Both depend on the level-start setup; a finished level or declined revive
 * destroys the pooler's GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SectorPooler : MonoBehaviour
{
    public TerrainPartDatabase terrainPartDatabase;

    public TerrainBlockDatabase terrainBlockDatabase;

    public RoadblockObjectDatabase roadBlockPartDatabase;

    public SectorDatabaseType sectorDatabase;

    public List<TerrainBlock> terrainBlocks;

    public EnemySquadDataHolder enemySquadDatabase;

    public LevelFlowDatabase levelFlowDatabase;

    public ResourceProgressionPerLevel collectLevelProgressionData;

    public UpgradeCostData upgradeCostProgressionData;

	public BossPair[] bossRecord;
	public string test;
    /// <summary>
    /// When set as the component is enabled, also turns on FPS sampling, the debug plotter and
    /// per-prefab live counts.
    /// </summary>
    public bool debugMode = false;
    /// <summary>
    /// Starts every pool empty and treats every maximum as zero, so each handout instantiates and
    /// each recycle destroys.
    /// </summary>
    public bool debugDeactivatePooling = false;

    private GameObject obstaclePoolRoot;
    private GameObject cosmeticPoolRoot;
    private GameObject terrainPartPoolRoot;
    private GameObject railPoolRoot;

    /// <summary>
    /// Indexed in parallel with the matching database: slot i of a pool, its max and its root all
    /// belong to the database's i-th entry.
    /// </summary>
    private List<GameObject>[] obstaclePool;
    private List<GameObject>[] cosmeticPool;
    private List<GameObject>[] terrainPool;
    private List<GameObject>[] railPool;

    private int[] obstaclePoolMax;
    private int[] cosmeticPoolMax;
    private int[] terrainPoolMax;
    private int[] railPoolMax;

    private GameObject[] terrainPoolRoots;
    private GameObject[] obstaclePoolRoots;
    private GameObject[] cosmeticPoolRoots;
    private GameObject[] railPoolRoots;

    /// <summary>
    /// Maps the instance ID of each handed-out object to the pool list it came from; entries are
    /// added on handout and removed on recycle.
    /// </summary>
    private Dictionary<int, List<GameObject>> guidLookup;

    private DebugPoolPlotter debug;

    /// <summary>
    /// Debug-only count of live handed-out instances per prefab name; pool roots carry the same
    /// name so Disable can decrement it.
    /// </summary>
    private Dictionary<string, int> objectCountLookup;

    /// <summary>
    /// FPS is sampled updateRate times per second.
    /// </summary>
    private float updateRate = 4.0f;
    private int frameCount = 0;
    private float dt = 0.0f;
    private float fps = 0.0f;
    private bool killed = false;

    private void OnEnable()
    {
        GameManager.OnLevelStarted += OnLevelStarted;
        GameManager.OnPlayerRevived += OnPlayerRevived;
        GameManager.OnLevelFinished += OnLevelFinished;
        // The creation-frame handler is attached only if debugMode is set now; OnDisable detaches
        // under the same test, so the two match only while debugMode stays unchanged.
        if(debugMode)
        LevelCreationEventManager.OnRoadBlockCreationFrame += OnRoadBlockCreationFrame;
    }

    void OnLevelFinished(bool b)
    {
        DestroyEveryThing();
    }

    void OnPlayerRevived(bool revived)
    {
       if(!revived)
       {
           DestroyEveryThing();
       }
    }

    void DestroyEveryThing()
    {
        // The flag keeps Kill and Destroy from running twice when both a level finish and a
        // declined revive arrive. Destroying this object also destroys the pool roots and the
        // instances parented under them, since Unity destroys children with their parent;
        // instances currently parented elsewhere are left alone.
        if (!killed)
        {
            Kill();
            UnityEngine.MonoBehaviour.Destroy(this.gameObject);
            killed = true;
        }
       
    }

    private void Update()
    {
        if (debugMode)
        {
            ++frameCount;
            dt += Time.deltaTime;
            // Each window lasts 1/updateRate = 0.25 s: e.g. 15 frames over 0.26 s gives fps ≈
            // 57.7, and dt keeps the 0.01 s overshoot for the next window.
            if (dt > 1.0 / updateRate)
            {
                fps = frameCount / dt;
                frameCount = 0;
                dt -= 1.0f / updateRate;
            }
        }
    }

    private void OnRoadBlockCreationFrame()
    {
    }

    private void OnDisable()
    {
        GameManager.OnPlayerRevived -= OnPlayerRevived;
        GameManager.OnLevelStarted -= OnLevelStarted;
        GameManager.OnLevelFinished -= OnLevelFinished;
        if (debugMode)
            LevelCreationEventManager.OnRoadBlockCreationFrame -= OnRoadBlockCreationFrame;

        // Unity also calls this when the Destroy in DestroyEveryThing takes effect, so Kill may
        // run again there on already cleared state.
        Kill();
    }

    private void OnLevelStarted()
    {
        Initialize();
    } 

    private void Initialize()
    {
        // A fresh lookup per level, so instance IDs from an earlier level are forgotten.
        guidLookup = new Dictionary<int, List<GameObject>>();
        // The debug plotter and count table are set up before the pools because each pool
        // initializer registers its prefabs with them.
        if (debugMode)
        {
            debug = DebugPoolPlotter.Instance;
            debug.Initialize();
            objectCountLookup = new Dictionary<string, int>();
            debug.Add(GraphElement.Category.FPS, "FPS", 60, 0);
        }
        InitializeObstaclePool();
        InitializeCosmeticPool();
        InitializeRailPool();
        InitializeTerrainPartPool();
    }

    private void InitializeRailPool()
    {
        railPoolRoot = new GameObject();
        railPoolRoot.name = "RailPool";
        railPoolRoot.transform.parent = transform;

        // Arrays are sized from the database count and filled in its enumeration order, which is
        // what lets NextFree map a part to its slot via IndexOf.
        railPoolRoots = new GameObject[roadBlockPartDatabase.railDatabase.Count];
        railPool = new List<GameObject>[roadBlockPartDatabase.railDatabase.Count];
        railPoolMax = new int[roadBlockPartDatabase.railDatabase.Count];
        int index = 0;

        foreach (RailPart rp in roadBlockPartDatabase.railDatabase)
        {
            if (debugMode)
            {
                debug.Add(GraphElement.Category.RAIL, rp.prefab.name, rp.maxPool, rp.minPool);
                objectCountLookup.Add(rp.prefab.name, 0);
            }

            GameObject prefabRoot = new GameObject();
            prefabRoot.name = rp.prefab.name;
            prefabRoot.transform.parent = railPoolRoot.transform;
            List<GameObject> prefabPool = new List<GameObject>();
            // E.g. minPool 3 creates three inactive copies under this prefab's root; with
            // debugDeactivatePooling none are made and the pool fills only on demand.
            int minElements = debugDeactivatePooling ? 0 : rp.minPool;
            for (int i = 0; i < minElements; ++i)
            {
                GameObject instance = UnityEngine.Object.Instantiate(rp.prefab) as GameObject;
                instance.SetActive(false);
                instance.transform.parent = prefabRoot.transform;
                prefabPool.Add(instance);
            }
            railPoolRoots[index] = prefabRoot;
            railPool[index] = prefabPool;
            // maxPool does not cap handouts; Disable compares it with the pool size to decide
            // whether a returned object is kept or destroyed.
            railPoolMax[index] = rp.maxPool;
            index++;
        }
    }

    private void InitializeObstaclePool()
    {

        obstaclePoolRoot = new GameObject();
        obstaclePoolRoot.name = "ObstaclePool";
        obstaclePoolRoot.transform.parent = transform;

        obstaclePoolRoots = new GameObject[roadBlockPartDatabase.obstacleDatabase.Count];
        obstaclePool = new List<GameObject>[roadBlockPartDatabase.obstacleDatabase.Count];
        obstaclePoolMax = new int[roadBlockPartDatabase.obstacleDatabase.Count];
        int index = 0;

        foreach (ObstaclePart op in roadBlockPartDatabase.obstacleDatabase)
        {
            if (debugMode)
            {
                debug.Add(GraphElement.Category.OBSTACLE, op.prefab.name, op.maxPool, op.minPool);
                // Repeated obstacle names are reported instead of added, so those entries share
                // one counter in the graph.
                if (!objectCountLookup.ContainsKey(op.prefab.name))
                {
                    objectCountLookup.Add(op.prefab.name, 0);
                }
                else
                {
                    DebugWrapper.LogWarning("[SectorPooler] Warning " + op.prefab.name + " is a duplicate. Remove it or use the prior one! \n Pooler graph may be inconsistent.");
                }
            }

            GameObject prefabRoot = new GameObject();
            prefabRoot.name = op.prefab.name;
            prefabRoot.transform.parent = obstaclePoolRoot.transform;
            List<GameObject> prefabPool = new List<GameObject>();
            int minElements = debugDeactivatePooling ? 0 : op.minPool;
            for (int i = 0; i < minElements; ++i)
            {
                GameObject instance = UnityEngine.Object.Instantiate(op.prefab) as GameObject;
                instance.SetActive(false);
                instance.transform.parent = prefabRoot.transform;
                prefabPool.Add(instance);
            }
            obstaclePoolRoots[index] = prefabRoot;
            obstaclePool[index] = prefabPool;
            obstaclePoolMax[index] = op.maxPool;
            index++;
        }
    }

    private void InitializeCosmeticPool()
    {

        cosmeticPoolRoot = new GameObject();
        cosmeticPoolRoot.name = "CosmeticPool";
        cosmeticPoolRoot.transform.parent = transform;

        cosmeticPoolRoots = new GameObject[roadBlockPartDatabase.cosmeticDatabase.Count];
        cosmeticPool = new List<GameObject>[roadBlockPartDatabase.cosmeticDatabase.Count];
        cosmeticPoolMax = new int[roadBlockPartDatabase.cosmeticDatabase.Count];
        int index = 0;

        foreach (CosmeticPart cp in roadBlockPartDatabase.cosmeticDatabase)
        {
            if (debugMode)
            {
                debug.Add(GraphElement.Category.COSMETIC, cp.prefab.name, cp.maxPool, cp.minPool);
                objectCountLookup.Add(cp.prefab.name, 0);
            }

            GameObject prefabRoot = new GameObject();
            prefabRoot.name = cp.prefab.name;
            prefabRoot.transform.parent = cosmeticPoolRoot.transform;
            List<GameObject> prefabPool = new List<GameObject>();
            int minElements = debugDeactivatePooling ? 0 : cp.minPool;
            for (int i = 0; i < minElements; ++i)
            {
                GameObject instance = UnityEngine.Object.Instantiate(cp.prefab) as GameObject;
                instance.SetActive(false);
                instance.transform.parent = prefabRoot.transform;
                prefabPool.Add(instance);
            }
            cosmeticPool[index] = prefabPool;
            cosmeticPoolRoots[index] = prefabRoot;
            cosmeticPoolMax[index] = cp.maxPool;
            index++;
        }
    }

    private void InitializeTerrainPartPool()
    {
        terrainPartPoolRoot = new GameObject();
        terrainPartPoolRoot.transform.parent = transform;
        // Terrain parts come from terrainPartDatabase rather than the roadblock database, but
        // follow the same slot layout.
        terrainPoolRoots = new GameObject[terrainPartDatabase.Count];
        terrainPartPoolRoot.name = "TerrainPartPool";

        terrainPool = new List<GameObject>[terrainPartDatabase.Count];
        terrainPoolMax = new int[terrainPartDatabase.Count];
        int index = 0;

        foreach (TerrainPart tp in terrainPartDatabase)
        {
            if(debugMode)
            {
                debug.Add(GraphElement.Category.TERRAIN, tp.prefab.name, tp.maxPool, tp.minPool);
                objectCountLookup.Add(tp.prefab.name, 0);
            }
          
            GameObject prefabRoot = new GameObject();
            prefabRoot.name = tp.prefab.name;
            prefabRoot.transform.parent = terrainPartPoolRoot.transform;

            List<GameObject> prefabPool = new List<GameObject>();
            int minElements = debugDeactivatePooling ? 0 : tp.minPool;
            for (int i = 0; i < minElements ; ++i)
            {
                GameObject instance = UnityEngine.Object.Instantiate(tp.prefab) as GameObject;
                instance.SetActive(false);

                instance.transform.parent = prefabRoot.transform;

                prefabPool.Add(instance);
            }
            terrainPool[index] = prefabPool;
            terrainPoolRoots[index] = prefabRoot;
            terrainPoolMax[index] = tp.maxPool;
            index++;
        }
    }

    public GameObject NextFree(TerrainPart terrainPart)
    {
        // The part must be in terrainPartDatabase at the position it had when the pools were
        // built; a -1 index would fall outside the pool array.
        int index = terrainPartDatabase.IndexOf(terrainPart);

        List<GameObject> pool = terrainPool[index];

        GameObject instance = null;

        // Searches from the end for an instance not active in the hierarchy; any such instance
        // counts as free, whether a pooled copy or one a caller never activated.
        for (int i = pool.Count - 1; i > -1; --i)
        {
            GameObject g = pool[i];
            if(!g.activeInHierarchy)
            {
                instance = g;
                break;
            }
        }

        // With no free instance, a new one is created inactive and added to the pool, growing it
        // past minPool; it is not parented under the pool root until recycled.
        if (instance == null)
        {
            instance = UnityEngine.Object.Instantiate(terrainPart.prefab) as GameObject;
            instance.SetActive(false);
            pool.Add(instance);
        }

        // A free instance handed out twice without a recycle is already keyed, so this guard keeps
        // Dictionary.Add from throwing on the duplicate ID.
        if (!guidLookup.ContainsKey(instance.GetInstanceID()))
        {
            guidLookup.Add(instance.GetInstanceID(), pool);
        }

        if ( debugMode && objectCountLookup.ContainsKey(terrainPart.prefab.name))
        {
            objectCountLookup[terrainPart.prefab.name]++;
        }

        // The instance is returned inactive; the caller must activate it, or the next call for
        // this part returns the same object again.
        return instance;
    }

    public GameObject NextFree(CosmeticPart cosmeticPart)
    {
        // Cosmetic IndexOf compares by ID and returns the last matching slot.
        int index = roadBlockPartDatabase.cosmeticDatabase.IndexOf(cosmeticPart);

        List<GameObject> pool = cosmeticPool[index];

        GameObject instance = null;

        for (int i = pool.Count - 1; i > -1; --i)
        {
            GameObject g = pool[i];
            if (!g.activeInHierarchy)
            {
                instance = g;
                break;
            }
        }

        if (instance == null)
        {
            instance = UnityEngine.Object.Instantiate(cosmeticPart.prefab) as GameObject;
            instance.SetActive(false);
            pool.Add(instance);
        }

        if (!guidLookup.ContainsKey(instance.GetInstanceID()))
        {
            guidLookup.Add(instance.GetInstanceID(), pool);
        }

        if (instance != null)
        {
            // Reuse resets effect state so the object starts fresh: particle systems are stopped,
            // cleared and replayed, legacy emitters cleared and re-emitted, animators get their
            // Reset bool, and animations are rewound.
            switch (cosmeticPart.type)
            {
                case InsideObjectTypes.CosmeticType.STATIC:
                    break;
                case InsideObjectTypes.CosmeticType.PARTICLE_SYSTEM:
                    ParticleSystem ps = instance.GetComponent<ParticleSystem>();
                    if (ps != null)
                    {
                        ps.Stop();
                        ps.Clear();
                        ps.Play();
                    }
                    break;
                case InsideObjectTypes.CosmeticType.PARTICLE_EMITTER:
                    ParticleEmitter pe = instance.GetComponent<ParticleEmitter>();
                    if (pe != null)
                    {
                        pe.ClearParticles();
                        pe.Emit();
                    }
                    break;
                case InsideObjectTypes.CosmeticType.ANIMATOR:
                    Animator an = instance.GetComponent<Animator>();
                    // Expects an Animator on the instance itself with a bool parameter named
                    // Reset.
                    an.SetBool("Reset", true);
                    break;
                case InsideObjectTypes.CosmeticType.ANIMATION:
                    Animation an2 = instance.GetComponent<Animation>();
                    // Falls back to the first Animation among the children when the root has none;
                    // with neither, nothing is rewound.
                    if(an2 == null)
                    {
                        an2 = instance.GetComponentInChildren<Animation>();
                    }
                    if (an2 != null)
                    {
                        an2.Rewind();
                    }
                    break;
            }
        }

        if (debugMode && objectCountLookup.ContainsKey(cosmeticPart.prefab.name))
        {
            objectCountLookup[cosmeticPart.prefab.name]++;
        }

        return instance;
    }

    public GameObject NextFree(ObstaclePart obstaclePart)
    {
        // Obstacle IndexOf compares by ID; the part must be in obstacleDatabase, as -1 would fall
        // outside the pool array.
        int index = roadBlockPartDatabase.obstacleDatabase.IndexOf(obstaclePart);

        List<GameObject> pool = obstaclePool[index];

        GameObject instance = null;

        for (int i = pool.Count - 1; i > -1; --i)
        {
            GameObject g = pool[i];
            if (!g.activeInHierarchy)
            {
                instance = g;
                break;
            }
        }

        if (instance == null)
        {
            instance = UnityEngine.Object.Instantiate(obstaclePart.prefab) as GameObject;
            instance.SetActive(false);
            pool.Add(instance);
        }

        if (!guidLookup.ContainsKey(instance.GetInstanceID()))
        {
            guidLookup.Add(instance.GetInstanceID(), pool);
        }

        if (instance != null)
        {
           // Unlike the other NextFree overloads, obstacles are returned already active, so the
           // Animator and Animation resets below run on an active object.
           instance.SetActive(true);
            switch (obstaclePart.obstacleType)
            {
                case InsideObjectTypes.ObstacleType.STATIC:
                    break;
                case InsideObjectTypes.ObstacleType.EXTENDABLE:
                    break;
                case InsideObjectTypes.ObstacleType.DESTROYABLE:
                    break;
                case InsideObjectTypes.ObstacleType.ANIMATOR:
                    Animator an = instance.GetComponent<Animator>();
                    an.SetBool("Reset", true);
                    break;
                case InsideObjectTypes.ObstacleType.ANIMATION:
                    Animation an2 = instance.GetComponent<Animation>();
                    if (an2 == null)
                    {
                        an2 = instance.GetComponentInChildren<Animation>();
                    }
                    if (an2 != null)
                    {
                        an2.Rewind();
                    }
                    break;
            }
        }

        if (debugMode && objectCountLookup.ContainsKey(obstaclePart.prefab.name))
        {
            objectCountLookup[obstaclePart.prefab.name]++;
        }

        return instance;
    }

    public GameObject NextFree(RailPart railPart)
    {
        // Rail instances get no reset and, like terrain, come back inactive.
        int index = roadBlockPartDatabase.railDatabase.IndexOf(railPart);

        List<GameObject> pool = railPool[index];

        GameObject instance = null;

        for (int i = pool.Count - 1; i > -1; --i)
        {
            GameObject g = pool[i];
            if (!g.activeInHierarchy)
            {
                instance = g;

                break;
            }
        }

        if (instance == null)
        {
            instance = UnityEngine.Object.Instantiate(railPart.prefab) as GameObject;
            instance.SetActive(false);
            pool.Add(instance);
        }

        if (!guidLookup.ContainsKey(instance.GetInstanceID()))
        {
            guidLookup.Add(instance.GetInstanceID(), pool);
        }

        if (debugMode && objectCountLookup.ContainsKey(railPart.prefab.name))
        {
            objectCountLookup[railPart.prefab.name]++;
        }

        return instance;
    }

    /// <summary>
    /// Objects never handed out by NextFree, or already recycled, have no lookup entry and are only
    /// logged, so recycling twice is harmless.
    /// </summary>
    public void RecycleObject(GameObject objectToRecycle)
    {
        List<GameObject> pool = null;
        if (guidLookup.TryGetValue(objectToRecycle.GetInstanceID(), out pool))
            Disable(objectToRecycle, pool);
        else
        {
            Debug.Log("Object you are trying to recycle is not being pooled.");
        }
    }

    private void Disable(GameObject objectToRecycle, List<GameObject> poolList)
    {
        int index;
        GameObject root;
        int max;

        // Recovers which category and slot this list belongs to, giving the pool root and the
        // maximum kept size.
        FindPool(poolList, out index, out root, out max);

        if (debugMode)
        {
            objectCountLookup[root.name]--;
        }

        // The ID is removed before the keep-or-destroy choice, so a destroyed object leaves no
        // stale key.
        guidLookup.Remove(objectToRecycle.GetInstanceID());

        // Shrinks the pool back to its maximum: with max 5 and 7 pooled, two recycles destroy
        // objects (7 to 6 to 5), and the next is kept since 5 > 5 is false. When
        // debugDeactivatePooling makes max 0, every recycled object is destroyed.
        if (poolList.Count > max)
        {
            poolList.Remove(objectToRecycle);
            UnityEngine.Object.Destroy(objectToRecycle);
        }
        else
        {
            objectToRecycle.SetActive(false);
            // Reparenting puts objects created on demand under the root too, so they are destroyed
            // along with it.
            objectToRecycle.transform.parent = root.transform; 
        }
    }

    /// <summary>
    /// Matches by list reference, trying terrain, obstacle, cosmetic and rail in that order; index,
    /// root and maxCount stay -1, null and 0 if no pool holds the list.
    /// </summary>
    private List<GameObject>[] FindPool(List<GameObject> poolList, out int index, out GameObject root, out int maxCount)
    {
        index = -1;
        root = null;
        maxCount = 0;
        for (int i = 0; i < terrainPool.Length; ++i)
        {
            if (terrainPool[i] == poolList)
            {
                index = i;
                break;
            }
        }

        if (index > -1)
        {
            maxCount = debugDeactivatePooling ? 0 : terrainPoolMax[index];
            root = terrainPoolRoots[index];
            return terrainPool;
        }

        for (int i = 0; i < obstaclePool.Length; ++i)
        {
            if (obstaclePool[i] == poolList)
            {
                index = i;
                break;
            }
        }

        if (index > -1)
        {
            maxCount = debugDeactivatePooling ? 0 : obstaclePoolMax[index];
            root = obstaclePoolRoots[index];
            return obstaclePool;
        }

        for (int i = 0; i < cosmeticPool.Length; ++i)
        {
            if (cosmeticPool[i] == poolList)
            {
                index = i;
                break;
            }
        }

        if (index > -1)
        {
            maxCount = debugDeactivatePooling ? 0 : cosmeticPoolMax[index];
            root = cosmeticPoolRoots[index];
            return cosmeticPool;
        }

        for (int i = 0; i < railPool.Length; ++i)
        {
            if (railPool[i] == poolList)
            {
                index = i;
                break;
            }
        }

        if (index > -1)
        {
            maxCount = debugDeactivatePooling ? 0 : railPoolMax[index];
            root = railPoolRoots[index];
            return railPool;
        }

        return null;
    }

    private void Kill()
    {
        // Only references are cleared here; no GameObject is destroyed.
        obstaclePoolRoot = null;
        cosmeticPoolRoot= null;
        terrainPartPoolRoot= null;
        railPoolRoot= null;
                 
        obstaclePool = null;
        cosmeticPool = null;
        terrainPool = null;
        railPool= null;
                 
        obstaclePoolMax = null;
        cosmeticPoolMax= null;
        terrainPoolMax = null;
        railPoolMax= null;
                   
        terrainPoolRoots = null;
        obstaclePoolRoots = null;
        cosmeticPoolRoots = null;
        railPoolRoots= null;
                 
        // After this, NextFree and RecycleObject need Initialize to run again before use.
        guidLookup = null;
    }
}
