/// <summary>
/// Gates player controls during the tutorial by changing four control locks as TutorialDirector
/// raises its hint events. The constructor locks all four and subscribes to static events, so an
/// instance keeps receiving them until Release unsubscribes it. Ending the swipe hint unlocks the
/// first lock after 0.3 seconds, later hints reopen different pairs, and completing the tutorial
/// clears all four.
/// </summary>
public class TutorialControls {
	
	string swipeUnlockTimerId;
    bool listenForSwipe;
	
	public TutorialControls(){
        GamePlayEventManager.UpdateControlLocks(true, true, true, true);
		GamePlayEventManager.OnFreeHFlick += OnHFlick;
		TutorialDirector.OnShowSwipeHint += OnShowSwipeHint;
		TutorialDirector.OnEndSwipeHint += OnEndSwipeHint;
		TutorialDirector.OnHideShieldArrows += OnHideShieldArrows;
		TutorialDirector.OnShowPounderHint += OnShowPounderHint;
		TutorialDirector.OnShowMultiPounderHint += OnShowMultiPounderHint;
		TutorialDirector.OnShowEndScreen += OnShowEndScreen;
		GameManager.OnTutorialCompleted += OnTutorialComplete;
    }

	private void OnEndSwipeHint()
	{
		// Only the latest ID is kept, and SwipeUnlockTimer checks it, so a timer from an earlier
		// call does nothing when it fires.
		swipeUnlockTimerId = TimerUtility.Instance.RegisterTimer(
			0.3f,
            CountdownScope.Level,
			s => SwipeUnlockTimer(s));

	}
	
	void SwipeUnlockTimer(string s)
	{
		if (s == swipeUnlockTimerId)
		{
			GamePlayEventManager.UpdateControlLocks(false, true, true, true);		 //unlock swipe
		}
	}

    private void OnShowEndScreen()
    {
        GamePlayEventManager.TriggerCondition(GameConstants.StockConditions.CUSTOMEVENT, "TUTORIALEND");
    }

    private void OnHideShieldArrows()
    {
		GamePlayEventManager.UpdateControlLocks(
			false,
			false,
			true,
			true);
    }

    private void OnShowSwipeHint()
    {
        listenForSwipe = true;
    }

    private void OnShowPounderHint()
    {
        // Each later stage keeps the first lock open and opens exactly one other: hiding the
        // shield arrows opens the second, the pounder hint the third and the multi-pounder hint
        // the fourth, relocking the rest.
        GamePlayEventManager.UpdateControlLocks(
			false,
			true,
			false,
			true);    
    }

    private void OnShowMultiPounderHint()
    {
        GamePlayEventManager.UpdateControlLocks(
			false,
			true,
			true,
			false);    
    }

    private void OnTutorialComplete()
    {
		GamePlayEventManager.UpdateControlLocks(
			false,
			false,
			false,
			false);
    }

    private void OnHFlick(bool axis)
    {
        // Armed by the swipe hint and disarmed by the first free horizontal flick. Only that flick
        // reaches EndSwipeHint, which raises the end-swipe event that starts the unlock timer.
        if (listenForSwipe)
        {
            TutorialDirector.Instance.EndSwipeHint(axis);
            listenForSwipe = false;
        }
    }

	public void Release()
	{
		// Unlike the constructor, this does not touch the control locks; they stay in their last
		// state.
		GamePlayEventManager.OnFreeHFlick -= OnHFlick;
		TutorialDirector.OnShowSwipeHint -= OnShowSwipeHint;
        TutorialDirector.OnHideShieldArrows -= OnHideShieldArrows;
        TutorialDirector.OnEndSwipeHint -= OnEndSwipeHint;
        TutorialDirector.OnShowPounderHint -= OnShowPounderHint;
        TutorialDirector.OnShowEndScreen -= OnShowEndScreen;
        TutorialDirector.OnShowMultiPounderHint -= OnShowMultiPounderHint;
		GameManager.OnTutorialCompleted -= OnTutorialComplete;
	}
}
