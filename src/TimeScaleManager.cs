/*
 * Drives Time.timeScale through static requests. An expand request sets the scale to 1 and lowers
 * it each frame at the given rate until it is at or below 0.05. It then pauses once: it optionally
 * zeroes the scale and fires the level pause, and it runs the registered pause callbacks. A shrink
 * request sets the scale to 0 and raises it until it passes 1, then runs the resume callbacks
 * once. Requests and registrations are handled only while this component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeScaleManager : MonoBehaviour {
	
	/// <summary>
	/// Although public, these lists are replaced with empty ones in OnEnable and nulled in
	/// OnDisable, so entries added elsewhere do not survive re-enabling.
	/// </summary>
	public List<CallbackType> callOnPause;
	public List<CallbackType> callOnResume;
	
	public delegate void CallbackType();
	public delegate void OnStartTimeScaleChange(float speedPerSecond);
	public delegate void OnUpdateTimeScaleBool(bool value);
	public delegate void OnRegisterTimeScaleCallback(CallbackType callback);
	
	public static event OnUpdateTimeScaleBool OnUpdatePauseOnZeroTimeScale;
	public static event OnRegisterTimeScaleCallback OnRegisterToPause;
	public static event OnRegisterTimeScaleCallback OnRegisterToResume;
	public static event OnStartTimeScaleChange OnShrinkTimeScale;
	public static event OnStartTimeScaleChange OnExpandTimeScale;
	
	/// <summary>
	/// Holds Update's state. Its default, EXPANDING with a zero rate, leaves a scale above 0.05
	/// unchanged until a request arrives.
	/// </summary>
	private enum TimeScaleLead {
		EXPANDING,
		SHRINKING,
		PAUSED,
		NORMAL
	}
	
	private TimeScaleLead currentTimeScaleLead;
	
	private float timeScaleShrinkDelta;
	private float timeScaleExpandDelta;
	private bool isPaused;
	private bool isNormal;
	private float realDeltaTime;
	private float oldTime;
	private bool pauseGameOnZeroTimeScale;
	
	public static void TriggerUpdateTimeScalePauseOnZeroTimeScale(bool pauseGameOnZeroTimeScale) {
		if (OnUpdatePauseOnZeroTimeScale != null) {
			OnUpdatePauseOnZeroTimeScale(pauseGameOnZeroTimeScale);	
		}
	}
	
	public static void TriggerRegisterToPause(CallbackType callback) {
		if (OnRegisterToPause != null) {
			OnRegisterToPause(callback);	
		}
	}
	
	public static void TriggerRegisterToResume(CallbackType callback) {
		if (OnRegisterToResume != null) {
			OnRegisterToResume(callback);	
		}
	}
	
	public static void TriggerShrinkTimeScale(float shrinkSpeedPerSecond) {
		if (OnShrinkTimeScale != null) {
			OnShrinkTimeScale(shrinkSpeedPerSecond);	
		}
	}
	
	public static void TriggerExpandTimeScale(float expandSpeedPerSecond) {
		if (OnExpandTimeScale != null) {
			OnExpandTimeScale(expandSpeedPerSecond);	
		}
	}
	
	void OnEnable() {
		callOnPause = new List<CallbackType>();
		callOnResume = new List<CallbackType>();

		OnExpandTimeScale += HandleOnExpandTimeScale;
		OnShrinkTimeScale += HandleOnShrinkTimeScale;
		OnRegisterToPause += HandleOnRegisterToPause;
		OnRegisterToResume += HandleOnRegisterToResume;
		OnUpdatePauseOnZeroTimeScale += HandleOnUpdatePauseOnZeroTimeScale;
	}
	
	void OnDisable() {
		callOnPause = null;
		callOnResume = null;
		
		OnExpandTimeScale -= HandleOnExpandTimeScale;
		OnShrinkTimeScale -= HandleOnShrinkTimeScale;
		OnRegisterToPause -= HandleOnRegisterToPause;
		OnRegisterToResume -= HandleOnRegisterToResume;
		OnUpdatePauseOnZeroTimeScale -= HandleOnUpdatePauseOnZeroTimeScale;
	}
	
	private void HandleOnUpdatePauseOnZeroTimeScale (bool willPauseOnZeroTimeScale)
	{
		pauseGameOnZeroTimeScale = willPauseOnZeroTimeScale;
	}
	
	private void HandleOnRegisterToPause (CallbackType callback)
	{
		if (callOnPause != null && callback != null) {
			callOnPause.Add(callback);
		}
	}
	
	private void HandleOnRegisterToResume (CallbackType callback)
	{
		if (callOnResume != null && callback != null) {
			callOnResume.Add(callback);
		}
	}
	
	private void HandleOnShrinkTimeScale (float shrinkSpeedPerSecond)
	{
		Time.timeScale = 0.0f;
		timeScaleShrinkDelta = shrinkSpeedPerSecond;
		currentTimeScaleLead = TimeScaleLead.SHRINKING;
	}

	private void HandleOnExpandTimeScale (float expandSpeedPerSecond)
	{
		Time.timeScale = 1.0f;
		timeScaleExpandDelta = expandSpeedPerSecond;
		currentTimeScaleLead = TimeScaleLead.EXPANDING;
	}
	
	void Update() {
		// Uses real seconds since the last Update, so the ramps keep their pace whatever the
		// scale. On the first frame oldTime is 0, so the delta spans all time since startup.
		realDeltaTime = Time.realtimeSinceStartup - oldTime;
		switch (currentTimeScaleLead) {
		case TimeScaleLead.EXPANDING:
			// With rate 2 and 0.016-second frames, the scale drops 0.032 a frame and reaches 0.04
			// after 30 frames; the next Update switches to PAUSED.
			if (Time.timeScale <= 0.05f) {
				currentTimeScaleLead = TimeScaleLead.PAUSED;
			}
			else {
				float newTimeScale = Time.timeScale;
				newTimeScale -= timeScaleExpandDelta * realDeltaTime;
				newTimeScale = Mathf.Clamp01(newTimeScale);
				isNormal = false;
				isPaused = false;
				Time.timeScale = newTimeScale;	
			}
			break;
			
		case TimeScaleLead.SHRINKING:
			float tempTimeScale = Time.timeScale;
			// With rate 0.5, the scale climbs from 0 and passes 1 just after two real seconds,
			// when it is clamped to 1 and NORMAL begins.
			tempTimeScale += timeScaleShrinkDelta * realDeltaTime;
			isNormal = false;
			isPaused = false;
			Time.timeScale = tempTimeScale;
			if (Time.timeScale > 1.0f) {
				Time.timeScale = 1.0f;
				currentTimeScaleLead = TimeScaleLead.NORMAL;	
			}
			break;
		
		case TimeScaleLead.PAUSED:
			// The isPaused flag makes this run once per pause. Without pauseGameOnZeroTimeScale,
			// the scale stays at its last small value while the callbacks still run.
			if (!isPaused) {
				if (pauseGameOnZeroTimeScale) {
					Time.timeScale = 0.0f;
					GameManager.TriggerLevelPaused(true);
				}
				TriggerPauseCallbacks();
				isPaused = true;
			}
			break;
			
		case TimeScaleLead.NORMAL:
			if (!isNormal) {
				isNormal = true;
				TriggerNormalTimeCallbacks();
			}
			break;
		}
		oldTime = Time.realtimeSinceStartup;
	}
	
	private void TriggerPauseCallbacks() {
		if (callOnPause != null) {
			// Runs the newest registrations first; the lists are not cleared after running, so
			// each callback fires again on every later pause or return to normal.
			for (int i = callOnPause.Count - 1; i > -1; i--) {
				if (callOnPause[i] != null) {
					callOnPause[i]();
				}
			}
		}
	}
	
	private void TriggerNormalTimeCallbacks() {
		if (callOnResume != null) {
			for (int i = callOnResume.Count - 1; i > -1; i--) {
				if (callOnResume[i] != null) {
					callOnResume[i]();
				}
			}
		}
	}
}
