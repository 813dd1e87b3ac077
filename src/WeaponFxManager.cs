/*
 * Lazily created singleton facade over a WeaponFxPooler. Setup takes the first non-null pooler
 * while offline, wires WeaponFxEventManager to it and marks the pool online, and Kill takes it
 * offline again. While offline each query returns null or does nothing, so callers such as Pounder
 * and PounderBullet null-check what GetNextFreeOf returns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WeaponFxManager {

	public bool isPoolOnline;
	public delegate void OnInitializeGenericPoolEvent();
	public static event OnInitializeGenericPoolEvent OnInitializeGenericPool;
	
	private WeaponFxPooler weaponFxPooler;

	private static volatile WeaponFxManager instance;
	private static object syncLock = new object();
	public static WeaponFxManager Instance {
		get {
			if (instance == null) {
				lock (syncLock) {
					instance = new WeaponFxManager();
				}
			}
			return instance;
		}
	}
	private WeaponFxManager() {}
	
	/// <summary>
	/// Drops the instance so the next Instance access builds a new, offline one; it does not call
	/// Kill.
	/// </summary>
	public static void Release() {
		lock (syncLock) {
			instance = null;
		}
	}

	public static void TriggerInitializeGenericPool() {
		if(OnInitializeGenericPool != null) {
			OnInitializeGenericPool();
		}
	}
	
	public void Setup(WeaponFxPooler weaponFxPooler) {
		if(!isPoolOnline && weaponFxPooler != null) {
			this.weaponFxPooler = weaponFxPooler;
			WeaponFxEventManager.Instance.Setup(this.weaponFxPooler);
			isPoolOnline = true;
		}
	}
	
	public void Kill() {
		isPoolOnline = false;
		weaponFxPooler = null;
		WeaponFxEventManager.Instance.Kill(); 
	}

	public List<PoolableObject> GetActiveObjectList() {
		if (isPoolOnline) {
			return weaponFxPooler.activeObjects;
		}
		return null;
	}

	/// <summary>
	/// Convenience overload that discards the pooled component.
	/// </summary>
	public GameObject GetNextFreeOf(GameObject go, Action callback = null){
		PoolableObject tempPo = null;
		return GetNextFreeOf(go, out tempPo, callback);
	}
	
	public GameObject GetNextFreeOf(GameObject go, out PoolableObject po, Action callback = null) {
		if(isPoolOnline) {
			return weaponFxPooler.GetNextFreeOf(go, out po, callback);
		}
		po = null;
		return null;
	}

	public void Collect() {
		if(isPoolOnline) {
			weaponFxPooler.Collect();
		}
	}

	public void SetPoolerParameters(WeaponFxPooler.PoolParameters pp, GameObject go) {
		if(isPoolOnline) {
			weaponFxPooler.SetPoolerParameters(pp, go);
		}
	}
}
