/*
 * Shows the banked R1 and R3 amounts: fills both labels on enable, refreshes each when UIManager
 * reports a bank change, and unsubscribes on disable.
 */
using UnityEngine;

/// <summary>
/// UI controller for ResourcesInfo
/// </summary>
public class ResourcesInfo : MonoBehaviour 
{
	#region Objects
	public UILabel r1;
	public UILabel r3; // Shards Balance Label
	#endregion
	
	#region MonoBehaviour Messages
	
	void OnEnable()
	{
		// Update balances
		r1.text = PlayerProgressionKeeper.Instance.Score.R1.ToString();
		r3.text = PlayerProgressionKeeper.Instance.Score.R3.ToString();

		UIManager.OnR1BankAmountChangedEvent += OnR1BankAmountChanged;
		UIManager.OnR3BankAmountChangedEvent += OnR3BankAmountChanged;
	}
	
	private void OnDisable()
	{
		UIManager.OnR1BankAmountChangedEvent -= OnR1BankAmountChanged;
		UIManager.OnR3BankAmountChangedEvent -= OnR3BankAmountChanged;
	}
	#endregion
	
	/// <summary>
	/// Reads the current score rather than the passed amount, so the label shows the stored total.
	/// </summary>
	private void OnR1BankAmountChanged(int amount)
	{
		r1.text = PlayerProgressionKeeper.Instance.Score.R1.ToString();
	}
	
	private void OnR3BankAmountChanged(int amount)
	{
		r3.text = PlayerProgressionKeeper.Instance.Score.R3.ToString();
	}
}
