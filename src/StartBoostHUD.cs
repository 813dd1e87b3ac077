/*
 * Offers pre-run boosts for a limited window at the start of each level played after the tutorial.
 * OnLevelStarted registers a delay timer. When it ends, ActivateButtons shows the headstart and
 * score-multiplier buttons the player can use or afford, and a second timer drains the
 * multiplier's progress bar and then closes the buttons. Clicking a button spends the boost
 * through Booster and raises the matching UIManager event. The multiplier button closes by playing
 * its tween in reverse and is hidden when that ends, while the headstart button is hidden at once.
 */
using UnityEngine;

public class StartBoostHUD : BaseHUD {

	/// <summary>
	/// Seconds after level start before the buttons appear.
	/// </summary>
	public float showButtonsDelay = 0.5f;
	/// <summary>
	/// Seconds the buttons stay up, which is also the span the progress bar drains over.
	/// </summary>
	public float showButtonsDuration = 5.0f;
	
	public GameObject scoreMultiplierButton;
	public UIProgressBar scoreMultiplierProgress;
	public GameObject scoreMultiplierPriceSet;
	public UILabel scoreMultiplierPrice;
	public GameObject scoreMultiplierCoreIcon;
	public GameObject scoreMultiplierShardIcon;
	public GameObject scoreMultiplierAmountSet;
	public UILabel scoreMultiplierAmount;
	public GameObject headstartButton;
	
	private UITweener scoreMultiplierTween;
	
	/// <summary>
	/// True while the multiplier button is offered. It gates the timer callbacks and tells the
	/// tween-end handler whether to hide the button.
	/// </summary>
	private bool scoreMultiplierActive = false;
	
	private void Awake(){
		scoreMultiplierTween 		= scoreMultiplierButton.GetComponent<UITweener>();
	}

	/// <summary>
	/// Both buttons start hidden and appear only through ActivateButtons.
	/// </summary>
	protected override void InitializeStartValues(){
		scoreMultiplierButton.SetActive(false);
		headstartButton.SetActive(false);
	}
	
	/// <summary>
	/// No level events are needed, because OnLevelStarted and the timers drive the flow.
	/// </summary>
	protected override void RegisterLevelEventHandlers() {
	}
	
	protected override void DeregisterLevelEventHandlers() {
	}		

	public void OnScoreMultiplierButtonClicked(){
		// The button closes whether or not the boost was accepted; the event fires only on
		// acceptance.
		bool scoreMultiplierAccepted = Booster.Instance.UseBoost(Boost.BoostType.Score_Multiplier_Increase);
		if(scoreMultiplierAccepted)
			UIManager.TriggerScoreMultiplierActivated();

		DeactivateButton(Boost.BoostType.Score_Multiplier_Increase,scoreMultiplierButton,scoreMultiplierTween);
	}

	public void OnHeadstartButtonClicked(){
		if(Booster.Instance.UseBoost(Boost.BoostType.Headstart))
			UIManager.TriggerHeadstartActivated();
		headstartButton.SetActive(false);
	}
	
	/// <summary>
	/// After the forward play the flag is true and the button stays. After the reverse it is false
	/// and the button is hidden.
	/// </summary>
	public void OnTweenEndScoreMultiplierButton(){
		
		if(!scoreMultiplierActive)
			scoreMultiplierButton.SetActive(false);
	}

	protected override void OnLevelStarted()
	{
		base.OnLevelStarted();

		if(PlayerPrefsDAO.Instance.GetLevelProgression().TutorialCompleted)
		{
			TimerUtility.Instance.RegisterTimer(showButtonsDelay,CountdownScope.Level, s => OnShowButtonsDelayEnded(s));
		}
	}
	
	private void OnShowButtonsDelayEnded(string timer){
		ActivateButtons();
		
		// Registers the display window with both an end callback and a progress callback.
		TimerUtility.Instance.RegisterTimer(showButtonsDuration,CountdownScope.Level, s => OnShowButtonsDurationEnded(s),(s,f) => OnShowButtonsDurationProgress(s,f));
		
	}
	
	private void OnShowButtonsDurationEnded(string timer){
		// Skipped when a click already closed the button, so the reverse tween is not played a
		// second time.
		if(scoreMultiplierActive)
			DeactivateButton(Boost.BoostType.Score_Multiplier_Increase, scoreMultiplierButton, scoreMultiplierTween);
		headstartButton.SetActive(false);

	}
	
	private void OnShowButtonsDurationProgress(string timer, float percent){
		if(scoreMultiplierActive)
			scoreMultiplierProgress.value = 1.0f - percent;
	}
	
	private void ActivateButtons(){
		// Headstart is offered once a run has reached the required milestone, with a stored use or its price.
		headstartButton.SetActive(PlayerProgressionKeeper.Instance.Score.MaxMilestoneReached >= GameData.Instance.HeadstartMilestoneRequirement &&
			(PlayerProgressionKeeper.Instance.Progression.HeadstartAmount > 0 || PlayerProgressionKeeper.Instance.AffordableWithResource(GameData.Instance.HeadstartCost, false)));

		// Shown when a stored use exists or its cost is affordable.
		if(PlayerProgressionKeeper.Instance.Progression.ScoreMultiplierIncreaseAmount > 0 || 
						PlayerProgressionKeeper.Instance.AffordableWithResource(GameData.Instance.ScoreMultiplierIncreaseCost, false))
			ActivateButton(
				Boost.BoostType.Score_Multiplier_Increase,
				scoreMultiplierButton,
				scoreMultiplierTween,
				scoreMultiplierPriceSet,
				scoreMultiplierPrice,
				scoreMultiplierCoreIcon,
				scoreMultiplierShardIcon,
				scoreMultiplierAmountSet,
				scoreMultiplierAmount);
	}
	
	/// <summary>
	/// Only Score_Multiplier_Increase is handled; any other type throws ArgumentException. Example:
	/// with 0 stored uses and a shard cost of 50, the price set shows 50 with the shard icon and
	/// the amount set is hidden. With 3 uses the amount set shows 3 instead.
	/// </summary>
	private void ActivateButton(Boost.BoostType boostType, GameObject button, UITweener tween, GameObject priceSet, UILabel price, GameObject coreIcon, GameObject shardIcon, GameObject amountSet, UILabel amount){

		button.SetActive(true);
		
		bool hasAmount;
		int uses;
		Cost cost;

		switch(boostType){
		case Boost.BoostType.Score_Multiplier_Increase:
			scoreMultiplierActive	= true;
			uses					= PlayerProgressionKeeper.Instance.Progression.ScoreMultiplierIncreaseAmount;
			cost					= GameData.Instance.ScoreMultiplierIncreaseCost;
			break;
		default:
			throw new System.ArgumentException("Boost type not found!");
		}

		hasAmount = uses > 0;
		
		amount.text = uses.ToString();
		price.text 	= cost.Amount.ToString();
		coreIcon.SetActive(cost.Type == Cost.CostType.Core);
		shardIcon.SetActive(cost.Type == Cost.CostType.Shard);
		
		amountSet.SetActive(hasAmount);
		priceSet.SetActive(!hasAmount);
		
		// Reset before playing so the button always slides in from its start, even if it was left
		// partway.
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	
	/// <summary>
	/// Clearing the flag first lets the tween-end handler hide the button once the reverse
	/// finishes.
	/// </summary>
	private void DeactivateButton(Boost.BoostType boostType, GameObject button, UITweener tween){
		switch(boostType){
		case Boost.BoostType.Score_Multiplier_Increase:
			scoreMultiplierActive	= false;
			break;
		default:
			throw new System.ArgumentException("Boost type not found!");
		}

		tween.PlayReverse();
	}
}
