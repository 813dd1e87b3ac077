/*
 * Static event hub between the Pounder, the Gatling gun and their listeners. Each Trigger method
 * raises its event only when it has a subscriber, so raising an event nobody listens to does
 * nothing. The Pounder fire and alt-fire events carry commands into Pounder, which reports charge,
 * shot, bullet-away and reload through the int-parameter events. The Gatling events carry
 * commands, firing state, overheat level and tracer impact data.
 */
using UnityEngine;

public static class WeaponEventManager {
	public  delegate void OnGameEvent();
	public  delegate void OnGameIntParamEvent(int param);
	public delegate void OnGatlingOverheatChangeEvent(float overheatLevel);
	public delegate void OnGatlingTracerImpactPointInitializeEvent(float impactPoint, bool isEnemy, Transform parent);
	/// <summary>
	/// Consumed by Pounder, which ignores them unless it is idle, alive and unpaused.
	/// </summary>
	public static event OnGameEvent OnPounderFire;
	public static event OnGameEvent OnPounderAltFire;
	public static event OnGameIntParamEvent OnPounderFireShot;
	public static event OnGameIntParamEvent OnPounderBulletAway;
	public static event OnGameIntParamEvent OnPounderCharge;
	public static event OnGameIntParamEvent OnPounderReload;
	public static event OnGameEvent OnGatlingStartFiring;
	public static event OnGameEvent OnGatlingStopFiring;
	public static event OnGameEvent OnGatlingStartCommand;
	public static event OnGameEvent OnGatlingStopCommand;
	/// <summary>
	/// Handled by WeaponFxEventManager, which forwards it to each active GatlingTracer.
	/// </summary>
	public static event OnGatlingTracerImpactPointInitializeEvent OnGatlingTracerImpactPointInitialize;
	public static event OnGatlingOverheatChangeEvent OnGatlingOverheatChange;

	public static void TriggerPounderReload(int mode) {
		if(OnPounderReload != null) {
			OnPounderReload(mode);
		}
	}

	public static void TriggerPounderBulletAway(int mode) {
		if(OnPounderBulletAway != null) {
			OnPounderBulletAway(mode);
		}
	}

	public static void TriggerPounderFireShot(int mode) {
		if(OnPounderFireShot != null) {
			OnPounderFireShot(mode);
		}
	}

	public static void TriggerPounderCharge(int mode) {
		if(OnPounderCharge != null) {
			OnPounderCharge(mode);
		}
	}	

	public static void TriggerGatlingOverheatChange(float level) {
		if(OnGatlingOverheatChange != null) {
			OnGatlingOverheatChange(level);
		}
	}

	public static void TriggerGatlingTracerImpactPointInitialize(float impactPoint, bool isEnemy, Transform parent) {
		if(OnGatlingTracerImpactPointInitialize != null) {
			OnGatlingTracerImpactPointInitialize(impactPoint, isEnemy, parent);
		}
	}

	public static void TriggerGatlingStartCommand() {
		if(OnGatlingStartCommand != null) {
			OnGatlingStartCommand();
		}
	}

	public static void TriggerGatlingStopCommand() {
		if(OnGatlingStopCommand != null) {
			OnGatlingStopCommand();
		}
	}

	public static void TriggerPounderAltFire() {
		if(OnPounderAltFire != null) {
			OnPounderAltFire();
		}
	}

	public static void TriggerPounderFire() {
		if(OnPounderFire != null) {
			OnPounderFire();
		}
	}

	public static void TriggerGatlingStartFiring() {
		if(OnGatlingStartFiring != null) {
			OnGatlingStartFiring();
		}
	}

	public static void TriggerGatlingStopFiring() {
		if(OnGatlingStopFiring != null) {
			OnGatlingStopFiring();
		}
	}
}
