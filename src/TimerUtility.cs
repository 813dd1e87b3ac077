using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazily created singleton that counts down the game's CountdownTimer objects. A small
/// TimerUtilityDriver, made on first use and kept across scene loads, calls Tick once a frame.
///
/// Time is the scaled Time.deltaTime, so the death slow-motion slows every timer and a time scale
/// of 0 freezes them all (ReviveScreen counts on real time for that reason).
/// Scopes:
/// - Level timers stop while GameManager reports the level paused (pause menu, tutorial hints,
///   death), since a level pause touches no time scale. They are dropped when the level finishes
///   or the game returns to the main menu, because everything they would call back is torn down
///   there.
/// - Game and Menu timers always run and are never dropped: the resume countdown (Game) runs while
///   the level is paused, and the scene loader's transition timers (Game) span scene loads.
///
/// Timers are kept until they end. Re-registering a kept timer after resetting Remaining and
/// Obsolete, even from inside its own callback, keeps one entry, so it is never ticked twice.
/// There is no cancel: callers ignore stale callbacks by comparing the id.
/// </summary>
public class TimerUtility
{
	private static volatile TimerUtility instance;

	private static object syncLock = new object();

	private List<CountdownTimer> timers = new List<CountdownTimer>();

	/// <summary>
	/// Copy of timers walked by Tick, so callbacks may register timers while it runs; those start
	/// on the next tick.
	/// </summary>
	private List<CountdownTimer> ticking = new List<CountdownTimer>();

	private bool isLevelPaused;

	private float betweenSaveDuration;

	private TimerUtilityDriver driver;

	/// <summary>
	/// Seconds of (scaled) game time since the last score save; PlayerProgressionKeeper adds it to
	/// the play time and sets it back to 0.
	/// </summary>
	public float BetweenSaveDuration
	{
		get
		{
			return betweenSaveDuration;
		}

		set
		{
			betweenSaveDuration = value;
		}
	}

	public static TimerUtility Instance
	{
		get
		{
			if (instance == null)
			{
				lock (syncLock)
				{
					if (instance == null)
					{
						instance = new TimerUtility();
					}
				}
			}
			return instance;
		}
	}

	private TimerUtility()
	{
		GameManager.OnLevelPaused += OnLevelPaused;
		GameManager.OnLevelFinished += OnLevelFinished;
		GameManager.OnReturnToMainMenu += OnReturnToMainMenu;
		EnsureDriver();
	}

	/// <summary>
	/// Starts (or restarts) a timer the caller keeps. Returns its id.
	/// </summary>
	public string RegisterTimer(CountdownTimer timer)
	{
		EnsureDriver();
		if (!timers.Contains(timer))
		{
			timers.Add(timer);
		}
		return timer.Id;
	}

	public string RegisterTimer(float duration, CountdownScope scope, Action<string> callback)
	{
		return RegisterTimer(duration, scope, callback, null);
	}

	/// <summary>
	/// Makes and starts a new timer. percentCallback, when given, gets the share of the duration
	/// already elapsed (0 to 1) every tick. Returns the new timer's id.
	/// </summary>
	public string RegisterTimer(float duration, CountdownScope scope, Action<string> callback, Action<string, float> percentCallback)
	{
		return RegisterTimer(new CountdownTimer(LanverenUtility.GenerateId(), duration, scope, false, callback, percentCallback));
	}

	/// <summary>
	/// Advances every running timer by deltaTime. A timer that reaches 0 is marked Obsolete before
	/// its callback runs, so the callback may reset and register it again. A callback that throws
	/// is logged and the others still run.
	/// </summary>
	public void Tick(float deltaTime)
	{
		betweenSaveDuration += deltaTime;

		ticking.Clear();
		ticking.AddRange(timers);
		for (int i = 0; i < ticking.Count; i++)
		{
			CountdownTimer timer = ticking[i];
			if (timer.Obsolete || (isLevelPaused && timer.Scope == CountdownScope.Level))
			{
				continue;
			}

			timer.Remaining -= deltaTime;

			if (timer.PercentCallback != null)
			{
				// A zero duration counts as fully elapsed.
				float percent = timer.Duration > 0f ? Mathf.Clamp01(1f - timer.Remaining / timer.Duration) : 1f;
				try
				{
					timer.PercentCallback(timer.Id, percent);
				}
				catch (Exception e)
				{
					DebugWrapper.LogError("[TimerUtility] Percent callback of timer " + timer.Id + " failed: " + e);
				}
			}

			if (timer.Remaining <= 0f)
			{
				timer.Obsolete = true;
				if (timer.Callback != null)
				{
					try
					{
						timer.Callback(timer.Id);
					}
					catch (Exception e)
					{
						DebugWrapper.LogError("[TimerUtility] Callback of timer " + timer.Id + " failed: " + e);
					}
				}
			}
		}
		ticking.Clear();

		timers.RemoveAll(IsObsolete);
	}

	private static bool IsObsolete(CountdownTimer timer)
	{
		return timer.Obsolete;
	}

	/// <summary>
	/// The driver is made again if something destroyed it.
	/// </summary>
	private void EnsureDriver()
	{
		if (driver == null)
		{
			GameObject go = new GameObject();
			go.name = "_TimerUtility";
			driver = go.AddComponent<TimerUtilityDriver>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
	}

	private void OnLevelPaused(bool paused, bool tutorial)
	{
		isLevelPaused = paused;
	}

	private void OnLevelFinished(bool forced)
	{
		DropLevelTimers();
	}

	private void OnReturnToMainMenu()
	{
		DropLevelTimers();
	}

	/// <summary>
	/// Ends the level's timers without calling them back and clears the pause, so the next level
	/// starts with none.
	/// </summary>
	private void DropLevelTimers()
	{
		isLevelPaused = false;
		for (int i = timers.Count - 1; i > -1; i--)
		{
			if (timers[i].Scope == CountdownScope.Level)
			{
				timers[i].Obsolete = true;
				timers.RemoveAt(i);
			}
		}
	}
}
