/*
 * Offers the player a revive after death. A kill event arms a delay, Update opens the screen once
 * it has passed, and Update then ticks a per-second countdown until the player accepts, cancels or
 * the count reaches zero. Each outcome ends with GameManager.TriggerPlayerRevived reporting true
 * or false. When the booster cannot revive, a purchase window offers a shard pack, and a valid
 * store purchase retries the revive. Store callbacks are handled only while purchase_in_progress
 * is set. The occupied flag, cleared in OnTweenEnd, makes later clicks no-ops until the closing
 * tween finishes.
 */
using UnityEngine;

public class ReviveScreen : MonoBehaviour {
	
	public UIPanel  reviveScreen;
    public UILabel  countDownLabel;
    public UITweener countDownTween;
    public UITweener screenDarkenerTween;
    public UILabel  reviveLabel;
	
	/// <summary>
	/// Whole seconds. This sets the label's starting number and the duration of both countdown
	/// tweens, so the visuals finish as the count reaches zero.
	/// </summary>
	public int playerDeathCountDownDuration;
	/// <summary>
	/// Seconds between the kill event and the screen opening, measured in real time.
	/// </summary>
	public float waitBeforeReviveScreen;

    public InfoWindow infoWindow;
    
    public DialogueWindow dialogueWindow;
    public DialogueWindow approvalWindow;
    public PurchaseWindow purchaseWindow;
	
	/// <summary>
	/// Overwritten in Awake with the panel's own GameObject, so any value set in the inspector is
	/// replaced.
	/// </summary>
	public GameObject 	reviveScreenGo;
	
	private bool 		isActive  = false;
	private int 		countDownLeft;
    private CountdownTimer countDown;
	private bool 		countingDown = false;
	/// <summary>
	/// Set by either click and cleared in Activate. TimerCountDown reports a death on a stopped
	/// countdown only while this is false.
	/// </summary>
	private bool    	isInterrupted = false;
	private UITweener 	tween;
	private float       countDownStartTime;
	/// <summary>
	/// Armed by OnPlayerKilled. Update opens the screen once the wait has passed and then disarms
	/// it.
	/// </summary>
	private bool 		reviveTimer = false;
	private float 		reviveTimerStartTime;
	
    // perevent multiple clicks from user or concurrent clicks from user and countdown
    private static System.Object syncLock = new System.Object();
    /// <summary>
    /// Taken by the first accepted click and released only in OnTweenEnd, so clicks that arrive
    /// while the screen animates closed are ignored.
    /// </summary>
    private bool occupied = false;
 
 	/// <summary>
 	/// Marks that this screen started the current store purchase. The store events are shared, so
 	/// both handlers ignore results while this is false.
 	/// </summary>
 	private bool purchase_in_progress = false;
	
	private Store store;
	
	/// <summary>
	/// Counts the offers shown and is compared with Score.R4 in Activate to decide whether the
	/// revive is free. It is reset to 0 on cancel and on timeout but not after a successful revive,
	/// so later deaths keep adding to the count.
	/// </summary>
	static public int reviveOffersShown = 0;

	static public int isgameing = 0;
	static public bool _isGameing = false;

	/// <summary>
	/// Caches the panel object and its tween. Also resets the static offer counter, so the free
	/// revives become available again each time this component awakes.
	/// </summary>
	private void Awake(){
		
		reviveScreenGo 	= reviveScreen.gameObject;
		tween 			= reviveScreenGo.GetComponent<UITweener>();


		isgameing = 1;
		reviveOffersShown = 0;

		
	}

	private void OnEnable() {
		WarfareEventManager.OnPlayerKilled += OnPlayerKilled;
		
		// The store is cached so OnDisable unsubscribes from the same instance it subscribed to.
		store = Store.Instance;
		store.OnPurchaseFailed += OnPurchaseFailed;
		store.OnPurchaseValidation += OnPurchaseValidation;
	}
	private void OnDisable(){
		WarfareEventManager.OnPlayerKilled -= OnPlayerKilled;
		
		store.OnPurchaseFailed -= OnPurchaseFailed;
		store.OnPurchaseValidation -= OnPurchaseValidation;
	}
	
	/// <summary>
	/// Time.realtimeSinceStartup ignores Time.timeScale, so both the wait and the countdown keep
	/// advancing even when time scale is zero.
	/// </summary>
	private void Update() {
		if (reviveTimer && Time.realtimeSinceStartup - reviveTimerStartTime > waitBeforeReviveScreen) {
			Activate();
			reviveTimer = false;
		}
		// TimerCountDown resets countDownStartTime, so each tick fires on the first frame at least
		// one second after the previous one. With a 5-second duration the label reads 5, 4, 3, 2,
		// 1, 0 over a little more than five seconds.
		if (countingDown &&  Time.realtimeSinceStartup - countDownStartTime > 1.0f) {
			TimerCountDown();
		}		
	}
	
	public void OnReviveClicked(){
			// Cheap early exit; the flag is checked again inside the lock before it is taken.
			if (occupied)	return;
            lock (syncLock)
            {
                if (occupied == false)
                {
                    occupied = true;

                    // Stopping the countdown before closing keeps Update from calling
                    // TimerCountDown again.
                    countingDown = false;
                    isInterrupted = true;

                    Deactivate();

                    // A successful revive is reported at once. Otherwise the player is offered the
                    // missing resource.
                    bool is_revive = Booster.Instance.Revive();
                    if (is_revive == true)
                    {
                        GameManager.TriggerPlayerRevived(true);
                    }
                    else
                    {

                        _isGameing = true;
                        // Shortfall example: with a price of 10 and 4 held (collected plus
                        // banked), MinShardPack receives 6.
                        int has_resource = PlayerProgressionKeeper.Instance.R3Collected + PlayerProgressionKeeper.Instance.Score.R3;
                        int cost_resource = Booster.Instance.DetermineRevivePrice();
                        StoreItem shard_item = Store.Instance.MinShardPack(cost_resource - has_resource);
                        // The screen is already closing here. Accepting leads to
                        // OnExtraResourcePurchaseAccepted, and cancelling reports the death
                        // through the parameterless OnExtraResourcePurchaseCancelled.
                        purchaseWindow.Activate(UIUtility.NguiLocalize("purchase_window_question_revive"),
                                                     delegate(object[] o) { OnExtraResourcePurchaseAccepted(o); },
                                                     new object[] { shard_item },
                                                     delegate() { OnExtraResourcePurchaseCancelled(); });
                    }
                }
            }
	}
	
	/// <summary>
	/// Ends the offer: resets the free-offer counter and isgameing, then reports the player as not
	/// revived.
	/// </summary>
	public void OnCancelReviveClicked(){
			if (occupied)	return;
            lock (syncLock)
            {
                if (occupied == false)
                {
                    occupied = true;

                    countingDown = false;

                    Deactivate();

                    isInterrupted = true;
                    reviveOffersShown = 0;

                    isgameing = 0;

                    GameManager.TriggerPlayerRevived(false);
                }
            }
	}
	
	/// <summary>
	/// Releasing occupied here keeps clicks blocked until the animation is done. The object is
	/// hidden only when the screen is inactive, so the end of an opening tween leaves it visible.
	/// </summary>
	public void OnTweenEnd(){
		occupied = false;
		
		UIManager.TriggerActivateUI(true);
		
		if(!isActive)
			reviveScreenGo.SetActive(false);
	}

	/// <summary>
	/// Only arms the timer, and the screen opens later from Update. None of the event's arguments
	/// are inspected, so every kill event arms it.
	/// </summary>
	private void OnPlayerKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers){
		reviveTimer 		= true;
		reviveTimerStartTime = Time.realtimeSinceStartup;
	}

	#region shopping
    /// <summary>
    /// Disables the rest of the UI and shows a progress window whose callback starts the store
    /// purchase. The flag lets the store handlers below act on the result.
    /// </summary>
    private void OnExtraResourcePurchaseAccepted(object[] args)
    {
        Umeng.GA.Use("1", Booster.Instance.DetermineRevivePrice(), 0d);

        purchase_in_progress = true;
        UIManager.TriggerActivateUI(false);
        infoWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_purchase_in_progress"),
                                                     delegate(object[] o) { ProceedToPurchase(o); },
                                                     args);
    }

	/// <summary>
	/// Used as the purchase window's cancel callback; the object[] overload below serves the
	/// approval windows.
	/// </summary>
	public void OnExtraResourcePurchaseCancelled(){
		Deactivate();
		GameManager.TriggerPlayerRevived(false);
	}
	
	private void OnExtraResourcePurchaseCancelled(object[] args) {
		Deactivate();
		GameManager.TriggerPlayerRevived(false);
	}
	
	private void OnExtraResourcePurchaseCannotComplete(object[] args) {

        approvalWindow.Activate(UIUtility.NguiLocalize("purchase_window_store_not_available_revive"),
                                    delegate(object[] o) { OnExtraResourcePurchaseCancelled(o); },
                                    null,
                                    null);

 	}
	
	/// <summary>
	/// Buys one unit of a fixed store item, named by its IAPType value.
	/// </summary>
	private void ProceedToPurchase(object[] args){
		Store.Instance.PurchaseItem(IAPType.reclaim_01_shard_maxi_pack.ToString(), 1);
	}
	
	/// <summary>
	/// Called for any store validation, hence the flag check. A valid purchase retries the revive
	/// and reports its result; an invalid one shows a failure window whose confirm reports the
	/// death.
	/// </summary>
	private void OnPurchaseValidation(IAPItem iapItem, bool valid, bool serverError) {
		if(purchase_in_progress) {
            infoWindow.Deactivate();
            purchase_in_progress = false;
		    UIManager.TriggerActivateUI(true);
		    if(valid) {
		    	Deactivate();
				bool is_revive = Booster.Instance.Revive();

				GameManager.TriggerPlayerRevived(is_revive);

		    } else {
                approvalWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_purchase_failed"),
                                             delegate(object[] o) { OnExtraResourcePurchaseCancelled(o); },
                                             null,
                                             null);
		    }
		}
	}
	
	/// <summary>
	/// A purchase cancelled by the user and a failed purchase are handled alike: a failure message,
	/// then the death is reported when it is dismissed.
	/// </summary>
	private void OnPurchaseFailed(bool cancelled) {
		if(purchase_in_progress) {
            infoWindow.Deactivate();
		     purchase_in_progress = false;
		     UIManager.TriggerActivateUI(true);

            approvalWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_purchase_failed"),
                                         delegate(object[] o) { OnExtraResourcePurchaseCancelled(o); },
                                         null,
                                         null);
		}
	}
	
    /// <summary>
    /// Reopens the screen, which counts as another offer and restarts the countdown.
    /// </summary>
    public void PurchaseSucceed()
    {
        Activate();
    }

	#endregion

	/// <summary>
	/// Free-revive rule: with Score.R4 = 1, the first offer after a reset shows the free label (1
	/// &lt;= 1). The second shows the price from DetermineRevivePrice (2 &gt; 1).
	/// </summary>
	private void Activate(){

		countDownLabel.text 	= playerDeathCountDownDuration.ToString();

		UIManager.TriggerActivateUI(false);

		isActive = true;

		reviveOffersShown = reviveOffersShown + 1;

		int nCost = Booster.Instance.DetermineRevivePrice();
		if (reviveOffersShown <= PlayerProgressionKeeper.Instance.Score.R4)
		{
			nCost = 0;
            reviveLabel.text = UIUtility.NguiLocalize("revive_screen_button_revive_free");
		}
		else
		{
            reviveLabel.text = UIUtility.NguiLocalize("revive_screen_button_revive", UIUtility.LetterCase.Upper, nCost);
		}

		
		// The object is activated before the tween plays, and isInterrupted is cleared so the new
		// countdown can time out.
		reviveScreenGo.SetActive(true);
		tween.PlayForward();
		isInterrupted = false;
		
		
		StartCountDown();
		
	}
	
	private void Deactivate(){
		isActive = false;
		tween.PlayReverse();
	}
	
	/// <summary>
	/// Both tweens restart from their beginning with a duration equal to the countdown, so they
	/// stay in step with the number.
	/// </summary>
	private void StartCountDown(){

		countingDown = true;
		countDownLeft = playerDeathCountDownDuration;

		countDownStartTime = Time.realtimeSinceStartup;

		countDownTween.duration = playerDeathCountDownDuration;
		countDownTween.ResetToBeginning();
		countDownTween.PlayForward();

		screenDarkenerTween.duration = playerDeathCountDownDuration;
		screenDarkenerTween.ResetToBeginning();
		screenDarkenerTween.PlayForward();

	}
	
	private void TimerCountDown(){
		if (countingDown) {
			countDownLeft--;
			countDownLabel.text = countDownLeft.ToString();

			if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
			{
				SoundSystem.Instance.SoundManager.PlaySound("UISlider", 0.425f);
			}

			// Timeout: stops ticking, closes the screen, reports not revived and resets the
			// free-offer counter, as a cancel does.
			if (countDownLeft ==0)
			{
				countingDown = false;

				Deactivate();
				GameManager.TriggerPlayerRevived(false);

				reviveOffersShown = 0;
			}

			// Also runs after the final tick, where it has no effect because countingDown is now
			// false.
			countDownStartTime = Time.realtimeSinceStartup;
		}
		else if (!isInterrupted)
		{
			Deactivate();
			GameManager.TriggerPlayerRevived(false);
		}
	}
}
