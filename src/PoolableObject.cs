using System;
using UnityEngine;

/// <summary>
/// A pooled effect or projectile handed out by WeaponFxPooler. The pooler calls Initialize on each
/// hand-out; the object ends its life through Die, which calls Deactivate. Deactivate marks it
/// destroyed and asks the pool to take back every destroyed object. Used as it is, it is an effect
/// that dies after lifespan seconds.
/// </summary>
public class PoolableObject : MonoBehaviour
{
	/// <summary>
	/// Set when the object has died; the pooler only takes back destroyed objects. A new life
	/// starts with InitializeSuicideTimer.
	/// </summary>
	public bool destroyed;

	/// <summary>
	/// Seconds from InitializeSuicideTimer to Die. The pooler sets it from its category's life.
	/// </summary>
	public float lifespan;

	/// <summary>
	/// Called once when the object deactivates; the pooler sets it on each hand-out.
	/// </summary>
	public Action callBack;

	/// <summary>
	/// True when WeaponFxPooler made the object; it then goes back to that pool on Deactivate.
	/// </summary>
	public bool genericPooler;

	private string suicideTimerId;

	public float Life
	{
		get
		{
			return lifespan;
		}

		set
		{
			lifespan = value;
		}
	}

	public virtual void Initialize()
	{
		InitializeSuicideTimer();
	}

	/// <summary>
	/// The suicide timer is level-scoped, so it already stops during a pause; an effect that moves
	/// by itself overrides this to stop.
	/// </summary>
	public virtual void OnLevelPaused(bool isPaused, bool tutorial)
	{
	}

	protected virtual void Die()
	{
		Deactivate();
	}

	/// <summary>
	/// Starts a new life: clears destroyed and lets Die run after lifespan seconds. Only the latest
	/// timer counts, so a life that ended early is not cut short again on reuse.
	/// </summary>
	protected void InitializeSuicideTimer()
	{
		destroyed = false;
		suicideTimerId = TimerUtility.Instance.RegisterTimer(lifespan, CountdownScope.Level, OnSuicideTimer);
	}

	private void OnSuicideTimer(string id)
	{
		// this is null once Unity has destroyed the object (a full pool destroys what it gets back).
		if (this != null && !destroyed && id == suicideTimerId)
		{
			Die();
		}
	}

	/// <summary>
	/// Marks the object destroyed and calls callBack. A pooled object then goes back to its pool
	/// (the pooler hides it or destroys it); any other object, or one whose pool is gone, is just
	/// hidden.
	/// </summary>
	protected void Deactivate()
	{
		destroyed = true;
		suicideTimerId = null;

		if (callBack != null)
		{
			Action call = callBack;
			callBack = null;
			call();
		}

		WeaponFxManager fxManager = WeaponFxManager.Instance;
		if (genericPooler && fxManager.isPoolOnline)
		{
			fxManager.Collect();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
