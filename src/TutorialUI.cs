/*
 * Shows and hides tutorial hint panels in response to TutorialDirector events. Each hint pairs a
 * GameObject, its UITweener and an active flag. A show handler activates the object, sets the flag
 * and plays forward, and an end handler clears the flag and plays in reverse. The OnTweenEnd
 * handlers serve both directions: they report UI on and hide the object only when the flag is
 * false. The last-hint tween ends start a level-scoped timer that closes the hint after
 * warfareHintWaitingDurationBeforeClosing.
 */
using UnityEngine;

public class TutorialUI : MonoBehaviour 
{
	public GameObject swipeHint;

	public GameObject coreHint;
	public GameObject shardHint;
	public GameObject gatlingHint;
	public GameObject gatlingHintRoot;
	public GameObject pounderHint;
	public GameObject multiPounderHint;

	public GameObject endScreen;
	
	private UITweener swipeHintTween;

	private UITweener coreHintTween;
	private UITweener shardHintTween;
	private UITweener gatlingHintTween;
	private UITweener gatlingHintRootTween;
	private UITweener pounderHintTween;
	private UITweener multiPounderHintTween;

	private UITweener endScreenTween;

	private bool swipeHintActive;

	private bool coreHintActive;
	private bool shardHintActive;
	private bool gatlingHintActive;
	private bool pounderHintActive;
	private bool multiPounderHintActive;

	private CountdownTimer waitTimer;
	
	/// <summary>
	/// Delay passed to RegisterTimer for the gatling, pounder and multi-pounder last hints.
	/// </summary>
	public float warfareHintWaitingDurationBeforeClosing = 3.0f;

	private void Awake()
	{
		// Every hint object needs a UITweener. A missing one leaves its field null, and the first
		// play then fails.
		swipeHintTween = swipeHint.GetComponent<UITweener>();

		coreHintTween = coreHint.GetComponent<UITweener>();
		shardHintTween = shardHint.GetComponent<UITweener>();
		gatlingHintTween = gatlingHint.GetComponent<UITweener>();
		gatlingHintRootTween = gatlingHintRoot.GetComponent<UITweener>();
		pounderHintTween = pounderHint.GetComponent<UITweener>();
		multiPounderHintTween = multiPounderHint.GetComponent<UITweener>();
		
		endScreenTween = endScreen.GetComponent<UITweener>();
	}

	private void OnEnable()
    {

		// All hints start hidden each time the UI is enabled. gatlingHintRoot is not touched here.
		swipeHint.SetActive(false);

		coreHint.SetActive(false);
		shardHint.SetActive(false);
		gatlingHint.SetActive(false);
		pounderHint.SetActive(false);
		multiPounderHint.SetActive(false);

		endScreen.SetActive(false);

		// Each subscription is removed in OnDisable, so re-enabling does not register the handlers
		// twice.
		TutorialDirector.OnShowSwipeHint += OnShowSwipeHint;
		TutorialDirector.OnEndSwipeHint += OnEndSwipeHint;

		TutorialDirector.OnShowCoreHint += OnShowCoreHint;
		TutorialDirector.OnShowShardHint += OnShowShardHint;

		TutorialDirector.OnShowGatlingHint += OnShowGatlingHint;
		TutorialDirector.OnEndGatlingHint += OnEndGatlingHint;

		TutorialDirector.OnShowPounderHint += OnShowPounderHint;
		TutorialDirector.OnEndPounderHint += OnEndPounderHint;
		
		TutorialDirector.OnShowMultiPounderHint += OnShowMultiPounderHint;
		TutorialDirector.OnEndMultiPounderHint += OnEndMultiPounderHint;
		
		TutorialDirector.OnShowEndScreen += OnShowEndScreen;
    }
 
    private void OnDisable()
    {
		TutorialDirector.OnShowSwipeHint -= OnShowSwipeHint;
		TutorialDirector.OnEndSwipeHint -= OnEndSwipeHint;

		TutorialDirector.OnShowCoreHint -= OnShowCoreHint;
		TutorialDirector.OnShowShardHint -= OnShowShardHint;
		
		TutorialDirector.OnShowGatlingHint -= OnShowGatlingHint;
		TutorialDirector.OnEndGatlingHint -= OnEndGatlingHint;
		
		TutorialDirector.OnShowPounderHint -= OnShowPounderHint;
		TutorialDirector.OnEndPounderHint -= OnEndPounderHint;
		
		TutorialDirector.OnShowMultiPounderHint -= OnShowMultiPounderHint;
		TutorialDirector.OnEndMultiPounderHint -= OnEndMultiPounderHint;
		
		TutorialDirector.OnShowEndScreen -= OnShowEndScreen;
	}
	
	public void OnContinueCoreHint()
	{
		UIManager.TriggerActivateUI(false);
		GameManager.TriggerLevelPaused(false, true);
		
		// Clearing the flag before the reverse tween makes OnTweenEndCoreHint hide the object once
		// the tween finishes.
		coreHintActive = false;
		coreHintTween.PlayReverse();
	}
	
	public void OnContinueShardHint()
	{
		UIManager.TriggerActivateUI(false);
		GameManager.TriggerLevelPaused(false, true);
		// Unlike the core hint, continuing past the shard hint also starts the battle tutorial.
		TutorialDirector.Instance.StartBattleTutorial();

		shardHintActive = false;
		shardHintTween.PlayReverse();
	}
	
	public void OnTweenEndSwipeHint()
	{
		UIManager.TriggerActivateUI(true);
		
		// After a forward play the flag is still true, so the hint stays visible. After a reverse
		// play the flag is false, so the object is hidden.
		if(!swipeHintActive)
			swipeHint.SetActive(false);
	}
	
	public void OnTweenEndCoreHint()
	{
		UIManager.TriggerActivateUI(true);
		
		if(!coreHintActive)
			coreHint.SetActive(false);
	}

	public void OnTweenEndShardHint()
	{
		UIManager.TriggerActivateUI(true);
		
		if(!shardHintActive)
			shardHint.SetActive(false);
	}

	public void OnTweenEndGatlingHint()
	{
		UIManager.TriggerActivateUI(true);
		
		if(!gatlingHintActive)
			gatlingHint.SetActive(false);
	}

	public void OnTweenEndShowShieldArrows()
	{
		// These relay tween ends to TutorialDirector events without touching UI state.
		TutorialDirector.TriggerShowShieldArrows();
	}

	public void OnTweenEndHideShieldArrows()
	{
		TutorialDirector.TriggerHideShieldArrows();
	}

	public void OnTweenEndGatling3rdDialogue()
	{
		// Chains the root tween after the third gatling dialogue tween finishes.
		gatlingHintRootTween.PlayForward();
	}

	public void OnTweenEndPounderHint()
	{
		UIManager.TriggerActivateUI(true);
		
		if(!pounderHintActive)
			pounderHint.SetActive(false);
	}

	public void OnTweenEndMultiPounderHint()
	{
		UIManager.TriggerActivateUI(true);
		
		if(!multiPounderHintActive)
			multiPounderHint.SetActive(false);
	}

	public void OnTweenEndGatlingLastHint()
	{
		// With the default 3.0, the gatling hint closes once a 3.0 duration passes after its last
		// tween ends, unless OnEndGatlingHint has already closed it.
		TimerUtility.Instance.RegisterTimer(warfareHintWaitingDurationBeforeClosing, CountdownScope.Level, 
		                                    delegate(string s) { OnTimerGatlingLastHint(s); });
	}

	public void OnTweenEndPounderLastHint()
	{
		TimerUtility.Instance.RegisterTimer(warfareHintWaitingDurationBeforeClosing, CountdownScope.Level, 
		                                    delegate(string s) { OnTimerPounderLastHint(s); });
	}

	public void OnTweenEndMultiPounderLastHint()
	{
		TimerUtility.Instance.RegisterTimer(warfareHintWaitingDurationBeforeClosing, CountdownScope.Level, 
		                                    delegate(string s) { OnTimerMultiPounderLastHint(s); });
	}

	private void OnTimerGatlingLastHint(string timer)
	{
		// Goes through DisableHintIfActive, so a hint already closed by its end event is left
		// alone.
		DisableHintIfActive(ref gatlingHintActive, gatlingHintTween);
	}
	
	private void OnTimerPounderLastHint(string timer)
	{
		DisableHintIfActive(ref pounderHintActive, pounderHintTween);
	}

	private void OnTimerMultiPounderLastHint(string timer)
	{
		DisableHintIfActive(ref multiPounderHintActive, multiPounderHintTween);
	}

	private void OnShowSwipeHint()
	{
		UIManager.TriggerActivateUI(false);
		
		swipeHint.SetActive(true);
		swipeHintActive = true;
		swipeHintTween.PlayForward();
	}
	
	/// <summary>
	/// Unlike the other end handlers, this one plays the reverse tween and reports UI off even if
	/// the hint was never shown.
	/// </summary>
	private void OnEndSwipeHint()
	{
		UIManager.TriggerActivateUI(false);
		
		swipeHintActive = false;
		swipeHintTween.PlayReverse();
	}
	
	private void OnShowCoreHint()
	{
		UIManager.TriggerActivateUI(false);

		coreHint.SetActive(true);
		coreHintActive = true;
		coreHintTween.PlayForward();
	}

	private void OnShowShardHint()
	{
		UIManager.TriggerActivateUI(false);

		shardHint.SetActive(true);
		shardHintActive = true;
		shardHintTween.PlayForward();
	}

	/// <summary>
	/// Show handlers replay forward and report UI off again even when the hint is already active.
	/// </summary>
	private void OnShowGatlingHint()
	{
		UIManager.TriggerActivateUI(false);

		gatlingHint.SetActive(true);
		gatlingHintActive = true;
		gatlingHintTween.PlayForward();
	}

	private void OnEndGatlingHint()
	{
		DisableHintIfActive(ref gatlingHintActive, gatlingHintTween);
	}

	private void OnShowPounderHint()
	{
		UIManager.TriggerActivateUI(false);

		pounderHint.SetActive(true);
		pounderHintActive = true;
		pounderHintTween.PlayForward();
	}

	private void OnEndPounderHint()
	{
		DisableHintIfActive(ref pounderHintActive, pounderHintTween);
	}

	private void OnShowMultiPounderHint()
	{
		UIManager.TriggerActivateUI(false);

		multiPounderHint.SetActive(true);
		multiPounderHintActive = true;
		multiPounderHintTween.PlayForward();
	}

	private void OnEndMultiPounderHint()
	{
		DisableHintIfActive(ref multiPounderHintActive, multiPounderHintTween);
	}

	private void OnShowEndScreen()
	{
		// The end screen has no matching hide path in this class and does not report UI off.
		endScreen.SetActive(true);
		endScreenTween.PlayForward();
	}

	/// <summary>
	/// The ref parameter lets one helper clear whichever flag field is passed in. With the flag
	/// already false it does nothing, so repeated end events or late timers do not replay the
	/// reverse tween or report UI off again.
	/// </summary>
	private void DisableHintIfActive(ref bool hintActive, UITweener hintTween)
	{
		if(hintActive)
		{
			UIManager.TriggerActivateUI(false);

			hintActive = false;
			hintTween.PlayReverse();
		}
	}
}
