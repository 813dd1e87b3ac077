using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-wide key-value store, found through FindObjectOfType rather than created. Instance is null
/// when the scene has no Session.
/// </summary>
public class Session : MonoBehaviour, ISessionDAO{
	
	private static volatile Session instance;
	private static object syncLock = new object();
	public static Session Instance{
		get 
		{
			if (instance == null)
			{
				lock (syncLock)
				{
					// Checked again inside the lock, so two threads cannot both run the search.
					if (instance == null)
						instance = FindObjectOfType (typeof(Session)) as Session;
				}
			}
			
			return instance;
		}
	}

	//This is where data are kept
	private Dictionary<string,object> dataMap;

	void Awake(){
		// Until Awake runs, Insert does nothing because dataMap is null, and Get would throw.
		dataMap = new Dictionary<string,object>();
	}

	public void Insert(string key, object data){
		// Without overwrite, the first value stored under a key is kept and later inserts are
		// silently ignored.
		this.Insert (key, data, false);
	}

	//if there is old data with the same key, it will be removed first before saving the new entry
	//if the overwrite flag is true
	public void Insert (string key, object data, bool overwrite)
	{
		if(dataMap != null){
			bool containsKey = dataMap.ContainsKey(key);

			if(overwrite){
				if(containsKey){
					dataMap.Remove(key);
				}
				// Removing first avoids the duplicate-key exception that Dictionary.Add throws.
				dataMap.Add(key,data);

			}else if(!containsKey){//if overwrite is false and no entry of this key is found
				dataMap.Add(key,data);
			}
		}
	}

	//get some pre-dispatched data
	public object Get (string key)
	{
		object returnedObj = null;
		// A missing key returns null; a stored null looks the same.
		dataMap.TryGetValue(key, out returnedObj);
		return returnedObj;
	}
}
