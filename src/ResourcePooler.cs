/*
 * Keeps one list of GameObjects per collectible type, each made from a registered prefab.
 * Initialize must run first: it creates the master root that Add parents each type's root under,
 * and it subscribes OnFreeResource. Add prewarms inactive copies. GetNextFree hands out the first
 * inactive copy or grows the list. A freed object is either deactivated back under its root or
 * destroyed once its list is over the maximum. Kill destroys everything and unsubscribes; in debug
 * mode a per-type counter tracks objects handed out minus objects returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Per-type record: the prefab, the position of its list in resourcePool, the min and max counts,
/// and the type's root object.
/// </summary>
public class PoolParameterType
{
	public GameObject poolPrefab;
	public GameObject poolRoot;
		
	public int index;
	public int minPoolingCount;
	public int maxPoolingCount;

	public PoolParameterType (GameObject poolPrefab, int index, int minPoolingCount, int maxPoolingCount, GameObject poolRoot)
	{
		this.poolPrefab = poolPrefab;
		this.index = index;
		this.minPoolingCount = minPoolingCount;
		this.maxPoolingCount = maxPoolingCount;
		this.poolRoot = poolRoot;
	}
}

public class ResourcePooler
{
	GameObject masterPoolRoot;
	
	List<List<GameObject>> resourcePool;
	Dictionary<TreasureMaster.CollectPrefabType, PoolParameterType> resourceDictionary;

	Engineer engineer;

	bool debug;

	public ResourcePooler()
	{
		resourcePool = new List<List<GameObject>> ();
		resourceDictionary = new Dictionary<TreasureMaster.CollectPrefabType, PoolParameterType> ();
	}

	Dictionary<TreasureMaster.CollectPrefabType, int> activeCollectibleCount;

	public void Initialize (Engineer engineer, bool debug)
	{
		masterPoolRoot = new GameObject ();
		masterPoolRoot.name = "ResourcePooler";
		LevelCreationEventManager.OnFreeResource += OnFreeResource;
		
		this.engineer = engineer;

		this.debug = debug;

		if(debug)
		{
			LevelCreationEventManager.OnRoadBlockCreationFrame += OnRoadBlockCreationFrame;

			activeCollectibleCount = new Dictionary<TreasureMaster.CollectPrefabType, int>();
		}
	}

	void OnRoadBlockCreationFrame ()
	{
	}

	public void Kill()
	{
		// Instances are also destroyed one by one, since any that were reparented elsewhere are
		// not removed with the root.
		UnityEngine.Object.Destroy(masterPoolRoot);

		for (int i = 0; i < resourcePool.Count; i++) 
		{
			List<GameObject> resourceType = resourcePool[i];
			
			for (int j = 0; j < resourceType.Count; j++) 
			{
				GameObject resource = resourceType[j];
				UnityEngine.Object.Destroy(resource);
			}

			resourcePool[resourcePool.IndexOf(resourceType)] = null;

		}

		resourceDictionary.Clear ();

		resourcePool = null;
		resourceDictionary = null;

		engineer = null;

		LevelCreationEventManager.OnFreeResource -= OnFreeResource;

		if(debug)
		{
			LevelCreationEventManager.OnRoadBlockCreationFrame -= OnRoadBlockCreationFrame;
		}
	}
	
	GameObject CreateNewPoolObject (GameObject resourcePrefab)
	{
		GameObject nextFree =  UnityEngine.Object.Instantiate(resourcePrefab, Vector3.zero, Quaternion.identity) as GameObject;
		Collect collectable = nextFree.GetComponent<Collect> ();
		// The prefab must carry a Collect component; it gets the engineer so its Update can tell
		// when to release itself.
		collectable.engineer = engineer;

		return nextFree;
	}

	public void Add (TreasureMaster.CollectPrefabType resourceType, GameObject resourcePrefab, int minPoolingCount, int maxPoolingCount )
	{
		// A repeated type keeps its first prefab and counts.
		if (!resourceDictionary.ContainsKey (resourceType))
		{
			GameObject poolRoot = new GameObject ();
			poolRoot.name = "Pool_" + Enum.GetName(typeof(TreasureMaster.CollectPrefabType), resourceType);
			poolRoot.transform.parent = masterPoolRoot.transform;

			List<GameObject> newResourceList = new List<GameObject> ();

			for (int i = 0; i < minPoolingCount; i++) 
			{
				GameObject resource = CreateNewPoolObject(resourcePrefab);
				resource.transform.parent = poolRoot.transform;
				resource.SetActive(false);
				newResourceList.Add (resource);
			}

			resourcePool.Add (newResourceList);

			resourceDictionary.Add(resourceType, new PoolParameterType(resourcePrefab, resourcePool.IndexOf(newResourceList), minPoolingCount, maxPoolingCount, poolRoot));
		}

		if (debug)
		{
			DebugPoolPlotter.Instance.Add(GraphElement.Category.COLLECTIBLE, resourceType.ToString (), maxPoolingCount, minPoolingCount);
			// Dictionary.Add throws on a repeated key, so in debug mode each type can be added
			// only once.
			activeCollectibleCount.Add(resourceType, 0);
		}
	}


	public GameObject GetNextFree (TreasureMaster.CollectPrefabType resourceType)
	{
		GameObject nextFree = null;

		// An unregistered type yields null.
		if (resourceDictionary.ContainsKey(resourceType))
		{
			GameObject resourcePrefab = resourceDictionary[resourceType].poolPrefab;
			int resourceIndex = resourceDictionary[resourceType].index;
			GameObject poolRoot = resourceDictionary[resourceType].poolRoot;

			for (int i = 0; i < resourcePool[resourceIndex].Count; i++)
			{
				GameObject resource = resourcePool[resourceIndex][i];
				if(resource != null && !resource.activeSelf)
				{
					nextFree = resource;
					break;
				}
			}
			
			// New instances are returned inactive, just like reused ones, so the caller activates
			// them.
			if(nextFree == null)
			{
				GameObject resource = CreateNewPoolObject(resourcePrefab);
				resource.transform.parent = poolRoot.transform;
				resource.SetActive(false);
				resourcePool[resourceIndex].Add(resource);
				
				nextFree = resource;
			}
		}

		if(debug)
		{
			activeCollectibleCount[resourceType] ++;
		}

		return nextFree;
	}

	void OnFreeResource (GameObject gameObjectToFree, TreasureMaster.CollectPrefabType resourceType)
	{
		int resourceIndex = resourceDictionary[resourceType].index;
		int maxPoolingCount = resourceDictionary[resourceType].maxPoolingCount;
		Transform poolRoot = resourceDictionary [resourceType].poolRoot.transform;

		// Objects that are not in this type's list are destroyed outright.
		if (resourcePool [resourceIndex].Contains(gameObjectToFree))
		{	
			// The count includes handed-out objects. With a max of 5, a free at count 6 destroys
			// and removes the object, leaving 5, and the next free at 5 keeps its object.
			if( resourcePool[resourceIndex].Count > maxPoolingCount )
			{
				resourcePool[resourceIndex].Remove(gameObjectToFree);
				UnityEngine.Object.Destroy (gameObjectToFree);
			}
			else
			{
				gameObjectToFree.SetActive(false);
				gameObjectToFree.transform.parent = poolRoot;
			}

			if(debug)
			{
				activeCollectibleCount[resourceType] --;
			}
		}
		else
		{
			UnityEngine.Object.Destroy(gameObjectToFree);
		}

	}
	
}
