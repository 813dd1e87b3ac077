/*
 * Lazily created singleton that, between Setup and Kill, listens for the Gatling tracer impact
 * event and passes its distance, enemy flag and parent to each active GatlingTracer in the weapon
 * FX pool.
 */
using UnityEngine;

public class WeaponFxEventManager {

	private WeaponFxPooler weaponFxPooler;

	private static volatile WeaponFxEventManager instance;
	private static object syncLock = new object();
	public static WeaponFxEventManager Instance {
		get {
			if (instance == null) {
				lock (syncLock) {
					instance = new WeaponFxEventManager();
				}
			}
			return instance;
		}
	}
	private WeaponFxEventManager() {}
	
	/// <summary>
	/// WeaponFxManager calls this only while its pool is offline, which keeps the event from being
	/// subscribed twice from there.
	/// </summary>
	public void Setup(WeaponFxPooler wpfxP) {
		WeaponEventManager.OnGatlingTracerImpactPointInitialize += OnGatlingTracerImpactPointInitialize;
		weaponFxPooler = wpfxP;
	}
	
	public void Kill() {
		WeaponEventManager.OnGatlingTracerImpactPointInitialize -= OnGatlingTracerImpactPointInitialize;	
		weaponFxPooler = null;
	}

	private void OnGatlingTracerImpactPointInitialize(float distance, bool isEnemy, Transform parent) {
		var list = weaponFxPooler.activeObjects;
		for (int i = 0; i < list.Count; i++){
			var p = list[i];
			var gt = p as GatlingTracer;
			if(gt != null){
				gt.OnInitializeTracer(distance, isEnemy, parent);
			}
		};
	}
}
