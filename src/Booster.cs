/*
 * Applies in-run boosts and sells stocked boosts and revives, through a singleton created lazily
 * on first access. TriggerBoost adds each pickup to PlayerProgressionKeeper and raises a Start
 * event only when no timer of that kind is stored. It then registers a level-scoped timer and
 * keeps its id, so callbacks from an earlier timer whose id differs are ignored. The End events
 * come from a matching timer, from the first stage of player death or from a level finish, and
 * each reset that boost's state. UseBoost and PurchaseBoost spend or buy stocked Headstart and
 * score multiplier increase boosts. Revive charges a price derived from ReviveCount and Milestone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Warfare;

public class Booster
{
	public delegate void OnBoostEvent(float enhancement);
	public delegate void OnBoostEventWithDuration(float enhancement, float duration);
	public delegate void OnBoostPercentageEvent(float percentage);

	public event OnBoostEvent OnHullRepairBoost;

	public event OnBoostEvent OnMagnetBoostStart;
	public event OnBoostEvent OnMagnetBoostEnd;
	public event OnBoostPercentageEvent OnMagnetBoostPercentageChanged;	

	public event OnBoostEventWithDuration OnWeaponPotencyBoostStart;
	public event OnBoostEvent OnWeaponPotencyBoostEnd;
	public event OnBoostPercentageEvent OnWeaponPotencyBoostPercentageChanged;	

	public event OnBoostEvent OnScoreMultiplierBoostStart;
	public event OnBoostEvent OnScoreMultiplierBoostEnd;
	public event OnBoostPercentageEvent OnScoreMultiplierBoostPercentageChanged;	

	public event OnBoostEvent OnScoreMultiplierIncreaseBoost;

	public event OnBoostEvent OnHeadstartBoost;

	#region singleton
	private static volatile Booster instance;
	private static object syncLock = new System.Object();
	
	private Booster()
	{
		// left empty intentionally
	}
	
	/// <summary>
	/// The event handlers are attached once, inside the lock, when the single instance is created,
	/// and they stay attached for the instance's lifetime.
	/// </summary>
	public static Booster Instance
	{
		get 
		{
			if (instance == null) 
			{
				lock (syncLock) 
				{
					if (instance == null)
					{
						instance = new Booster();
						WarfareEventManager.OnPlayerDying += instance.OnPlayerDying;
						WarfareEventManager.OnEnemyKilled += instance.OnEnemyKilled;
						GameManager.OnLevelFinished += instance.OnLevelFinished;
					}
				}
			}
			
			return instance;
		}
	}
	#endregion
	
	/// <summary>
	/// Only Hull_Repair, Magnet, Score_Multiplier and Weapon_Potency are handled here; any other
	/// type, such as Headstart, throws ArgumentException.
	/// </summary>
	public void TriggerBoost(Boost boost)
	{
		switch (boost.Type) 
		{
		case Boost.BoostType.Hull_Repair:
			PlayerProgressionKeeper.Instance.CollectedRepair += 1;
			if (OnHullRepairBoost != null)
			{
				OnHullRepairBoost(boost.Enhancement);
			}
			break;

		case Boost.BoostType.Magnet:
			PlayerProgressionKeeper.Instance.CollectedMagnet += 1;

			// A magnet picked up while one is running raises no second Start; it only replaces the
			// enhancement and timer, so listeners see one Start and later one End.
			if (lastMagnetTimer == null && OnMagnetBoostStart != null)
			{
				OnMagnetBoostStart(boost.Enhancement);
			}			

			magnetOn = true;
			lastMagnetEnhancement = boost.Enhancement;
			// The length is the pickup's duration plus the player's Magnet upgrade enhancement,
			// for example 10 + 5 = 15. Storing the new id makes the earlier timer's end callback
			// no longer match.
			lastMagnetTimer = TimerUtility.Instance.RegisterTimer( 
				boost.Duration + PlayerProgressionKeeper.Instance.Progression.Magnet.Enhancement,
				CountdownScope.Level,
				(timer) => { TriggerMagnetBoostEnd(timer); },
				(timer, percentage) => { TriggerMagnetBoostPercentageChanged(timer, percentage); }
			);
			break;

		case Boost.BoostType.Score_Multiplier:
			PlayerProgressionKeeper.Instance.CollectedScoreMultiplier += 1;

			// PlayerProgressionKeeper is notified once per run of the boost, whether or not the
			// Start event has a subscriber.
			if (lastScoreMultiplierTimer == null)
			{
				PlayerProgressionKeeper.Instance.OnScoreMultiplierBoostStart(boost.Enhancement);
				if (OnScoreMultiplierBoostStart != null)
				{
					OnScoreMultiplierBoostStart(boost.Enhancement);
				}
			}
			
			scoreMultiplierOn = true;
			lastScoreMultiplierEnhancement = boost.Enhancement;
			lastScoreMultiplierTimer = TimerUtility.Instance.RegisterTimer( 
				boost.Duration + PlayerProgressionKeeper.Instance.Progression.ScoreMultiplier.Enhancement, 
				CountdownScope.Level, 
				(timer) => { TriggerScoreMultiplierBoostEnd(timer); },
				(timer, percentage) => { TriggerScoreMultiplierBoostPercentageChanged(timer, percentage); }
			);		
			break;

		case Boost.BoostType.Weapon_Potency:
			PlayerProgressionKeeper.Instance.CollectedWeaponPotency += 1;

			if (lastWeaponPotencyTimer == null && OnWeaponPotencyBoostStart != null)
			{
				// The duration passed to listeners is the same sum the timer below receives.
				OnWeaponPotencyBoostStart(boost.Enhancement, boost.Duration + PlayerProgressionKeeper.Instance.Progression.WeaponPotency.Enhancement);
			}			

			weaponPotencyOn = true;
			lastWeaponPotencyEnhancement = boost.Enhancement;
			lastWeaponPotencyTimer = TimerUtility.Instance.RegisterTimer( 
				boost.Duration + PlayerProgressionKeeper.Instance.Progression.WeaponPotency.Enhancement, 
				CountdownScope.Level, 
				(timer) => { TriggerWeaponPotencyBoostEnd(timer); },
				(timer, percentage) => { TriggerWeaponPotencyBoostPercentageChanged(timer, percentage); }
			);
			break;

		default:
			throw new ArgumentException("Boost type not found!");
		}
	}

	/// <summary>
	/// Spends one stocked unit if there is any, else tries to buy a single one at the per-use cost,
	/// and returns whether the boost may be applied. Only the score multiplier increase is applied
	/// here, through PlayerProgressionKeeper; for Headstart the caller acts on the result.
	/// </summary>
	public bool UseBoost(Boost.BoostType boostType)
	{
		switch (boostType)
		{
		case Boost.BoostType.Score_Multiplier_Increase:
			if (PlayerProgressionKeeper.Instance.Progression.ScoreMultiplierIncreaseAmount > 0)
			{
				PlayerProgressionKeeper.Instance.Progression.ScoreMultiplierIncreaseAmount -= 1;
				PlayerProgressionKeeper.Instance.OnScoreMultiplierIncreaseBoost(GameData.Instance.ScoreMultiplierIncreaseAmount);
				return true;
			}
			else
			{
				bool success = PlayerProgressionKeeper.Instance.PurchaseWithResource(GameData.Instance.ScoreMultiplierIncreaseCost, false);
				if (success)
				{
					PlayerProgressionKeeper.Instance.OnScoreMultiplierIncreaseBoost(GameData.Instance.ScoreMultiplierIncreaseAmount);
				}
				return success;
			}

		case Boost.BoostType.Headstart:
			if (PlayerProgressionKeeper.Instance.Progression.HeadstartAmount > 0)
			{
				PlayerProgressionKeeper.Instance.Progression.HeadstartAmount -= 1;
				return true;
			}
			else
			{
				bool success = PlayerProgressionKeeper.Instance.PurchaseWithResource(GameData.Instance.HeadstartCost, false);
				return success;
			}

		default:
			throw new ArgumentException("Boost type not found!");
		}
	}

	/// <summary>
	/// Buys a whole package at the package cost and, only on success, adds the package count from
	/// GameData to the stock.
	/// </summary>
	public bool PurchaseBoost(Boost.BoostType boostType)
	{
		bool success = false;
		switch (boostType)
		{
		case Boost.BoostType.Score_Multiplier_Increase:
			success = PlayerProgressionKeeper.Instance.PurchaseWithResource(GameData.Instance.ScoreMultiplierIncreasePackageCost, false);
			if (success)
			{
				PlayerProgressionKeeper.Instance.Progression.ScoreMultiplierIncreaseAmount += GameData.Instance.NofBoostsScoreMultiplierPackage;
			}
			break;

		case Boost.BoostType.Headstart:
			success = PlayerProgressionKeeper.Instance.PurchaseWithResource(GameData.Instance.HeadstartPackageCost, false);
			if (success)
			{
				PlayerProgressionKeeper.Instance.Progression.HeadstartAmount += GameData.Instance.NofBoostsHeadstartPackage;
			}
			break;

		default:
			throw new ArgumentException("Boost type not found!");
		}

		return success;
	}

	/// <summary>
	/// ReviveCount goes up only when the purchase succeeds and the offers shown (ReviveScreen.reviveOffersShown) have
	/// used up the free revives (Score.R4); while they last the price stays that of count 0, nothing.
	/// </summary>
	public bool Revive()
	{
		bool success = PlayerProgressionKeeper.Instance.PurchaseWithR3(DetermineRevivePrice(), true);
		if (success && ReviveScreen.reviveOffersShown >= PlayerProgressionKeeper.Instance.Score.R4)
		{
			PlayerProgressionKeeper.Instance.ReviveCount++;
		}
		return success;
	}

	/// <summary>
	/// Raises the count without charging, so the next paid revive is priced one step higher.
	/// </summary>
	public void ForceRevive()
	{
		PlayerProgressionKeeper.Instance.ReviveCount++;
	}

	/// <summary>
	/// A count of 0 is free. Otherwise the price grows with milestone and count and is truncated to
	/// an int. For count 2 and milestone 3: 1.23² = 1.5129, 0.25 + 0.2 = 0.45, 1 × 1.5129 × 0.45 ≈
	/// 0.68, then 10 × 3.68 gives 36. For count 1 the growth term is 0, so the price is 10 ×
	/// milestone.
	/// </summary>
	public int DetermineRevivePrice()
	{
		int reviveCount = PlayerProgressionKeeper.Instance.ReviveCount;
		if (reviveCount == 0)
		{
			return 0;
		}

		int milestone = PlayerProgressionKeeper.Instance.Milestone;
		float p = 10 * (milestone + ((reviveCount - 1) * Mathf.Pow(1.23f, reviveCount) * (0.25f + (milestone - 1f) / 10f)));
		return (int)p;
	}

	private void OnPlayerDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers) 
	{
		// Only the first death stage ends the boosts; later stages of the same death are ignored.
		if (stage == 0)
		{
			SignalBoostsEnd();
		}
	}

	private void OnEnemyKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
	{
	}

	/// <summary>
	/// Every finish ends the boosts: the level's timers are dropped then (TimerUtility), so a boost
	/// still on (one the wreck picked up after dying) would never end and would spoil the next run's.
	/// </summary>
	private void OnLevelFinished(bool forced)
	{
		SignalBoostsEnd();
	}

	/// <summary>
	/// A callback ends the boost only while a timer is stored and its id matches. Late callbacks
	/// from a replaced timer, or ones arriving after the boost ended, do nothing.
	/// </summary>
	private void TriggerMagnetBoostEnd(string timer)
	{
		if (lastMagnetTimer != null && timer.Equals(lastMagnetTimer))
		{
			SignalMagnetBoostEnd();
		}
	}

	/// <summary>
	/// Progress is forwarded only for the current magnet timer, so a replaced timer cannot move the
	/// display.
	/// </summary>
	private void TriggerMagnetBoostPercentageChanged(string timer, float percentage)
	{
		if (lastMagnetTimer != null && timer.Equals(lastMagnetTimer))
		{
			if (OnMagnetBoostPercentageChanged != null)
			{
				OnMagnetBoostPercentageChanged(percentage);
			}
		}
	}

	/// <summary>
	/// Uses the same id match as the magnet, so only the latest score multiplier timer can end it.
	/// </summary>
	private void TriggerScoreMultiplierBoostEnd(string timer)
	{
		if (lastScoreMultiplierTimer != null && timer.Equals(lastScoreMultiplierTimer))
		{
			SignalScoreMultiplierBoostEnd();
		}
	}

	private void TriggerScoreMultiplierBoostPercentageChanged(string timer, float percentage)
	{
		if (lastScoreMultiplierTimer != null && timer.Equals(lastScoreMultiplierTimer))
		{
			if (OnScoreMultiplierBoostPercentageChanged != null)
			{
				OnScoreMultiplierBoostPercentageChanged(percentage);
			}
		}
	}

	/// <summary>
	/// Uses the same id match as the magnet, so only the latest weapon potency timer can end it.
	/// </summary>
	private void TriggerWeaponPotencyBoostEnd(string timer)
	{
		if (lastWeaponPotencyTimer != null && timer.Equals(lastWeaponPotencyTimer))
		{
			SignalWeaponPotencyBoostEnd();
		}
	}

	private void TriggerWeaponPotencyBoostPercentageChanged(string timer, float percentage)
	{
		if (lastWeaponPotencyTimer != null && timer.Equals(lastWeaponPotencyTimer))
		{
			if (OnWeaponPotencyBoostPercentageChanged != null)
			{
				OnWeaponPotencyBoostPercentageChanged(percentage);
			}
		}
	}

	/// <summary>
	/// The flags limit End events to boosts that are running, and each Signal method clears its
	/// flag. A second call in a row therefore raises nothing.
	/// </summary>
	private void SignalBoostsEnd()
	{
		if (magnetOn)
		{
			SignalMagnetBoostEnd();
		}
		if (scoreMultiplierOn)
		{
			SignalScoreMultiplierBoostEnd();
		}
		if (weaponPotencyOn)
		{
			SignalWeaponPotencyBoostEnd();
		}
	}

	/// <summary>
	/// The event is raised before the reset so listeners still receive the enhancement being
	/// removed. Clearing the timer id makes the next pickup raise Start again.
	/// </summary>
	private void SignalMagnetBoostEnd()
	{
		if (OnMagnetBoostEnd != null)
		{
			OnMagnetBoostEnd(lastMagnetEnhancement);						
		}

		magnetOn = false;
		lastMagnetEnhancement = 0;
		lastMagnetTimer = null;
	}

	/// <summary>
	/// As on start, the progression keeper is told whether or not an End listener exists, which
	/// keeps apply and remove paired.
	/// </summary>
	private void SignalScoreMultiplierBoostEnd()
	{
		PlayerProgressionKeeper.Instance.OnScoreMultiplierBoostEnd(lastScoreMultiplierEnhancement);
		if (OnScoreMultiplierBoostEnd != null)
		{			
			OnScoreMultiplierBoostEnd(lastScoreMultiplierEnhancement);
		}
		
		scoreMultiplierOn = false;
		lastScoreMultiplierEnhancement = 0;
		lastScoreMultiplierTimer = null;
	}

	private void SignalWeaponPotencyBoostEnd()
	{
		if (OnWeaponPotencyBoostEnd != null)
		{
			OnWeaponPotencyBoostEnd(lastWeaponPotencyEnhancement);
		}
		
		weaponPotencyOn = false;
		lastWeaponPotencyEnhancement = 0;
		lastWeaponPotencyTimer = null;
	}

	/// <summary>
	/// For each boost kind: a running flag, the id of the current timer (null when idle, which is
	/// what TriggerBoost checks before raising Start), and the enhancement to report on End.
	/// </summary>
	private bool magnetOn;
	private string lastMagnetTimer;
	private float lastMagnetEnhancement;

	private bool weaponPotencyOn;
	private string lastWeaponPotencyTimer;
	private float lastWeaponPotencyEnhancement;

	private bool scoreMultiplierOn;
	private string lastScoreMultiplierTimer;
	private float lastScoreMultiplierEnhancement;
}
