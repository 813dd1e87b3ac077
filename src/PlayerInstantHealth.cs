/*
 * Turns each instant-health event into a one-time hull repair boost of the given amount and hands
 * it to the Booster, listening only while enabled.
 */
using UnityEngine;

public class PlayerInstantHealth : MonoBehaviour {

	void OnEnable () {
		GamePlayEventManager.OnInstantPlayerHealth += OnInstantHealth;
	}
	void OnDisable () {
		GamePlayEventManager.OnInstantPlayerHealth -= OnInstantHealth;
	}
	void OnInstantHealth(float amount)
	{
		var insHealthBoost = new Boost (Boost.BoostType.Hull_Repair, Boost.BoostLifeSpan.One_Time, amount, 1);
		Booster.Instance.TriggerBoost (insHealthBoost);
		LanveRenLevelUtility.Debug.Log ("Gave Player 50 Health");
	}
}
