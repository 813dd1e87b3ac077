/*
 * On the resume screen event, shows a panel counting down from countDownFrom seconds, with a click
 * each time the shown number changes. When the timer finishes, the panel fades out.
 * OnAnimationCompleted hides it and fires ResumeScreenEnd only once the countdown is off, so a
 * call after the fade-in is ignored.
 */
using UnityEngine;

public class ResumeCountDown : MonoBehaviour {
	
	public UILabel countDownLabel;
	public int countDownFrom;
	public UIPanel countDownScreenPanel;
	
	private GameObject countDownScreen;
	private CountdownTimer secondCountDown;
	private int remaining;
	private TweenAlpha tweenAlpha;
	private int lastSec = 0;
	private bool on;
	
	private EventDelegate eventDelegateToCall;

	// Use this for initialization
	void Awake () {
		countDownScreen = countDownScreenPanel.gameObject;
		tweenAlpha = countDownScreen.GetComponent<TweenAlpha>();
		on = false;
		
		// Built once and reused; each showing resets Remaining and Obsolete before registering it
		// again.
		secondCountDown = new CountdownTimer(LanverenUtility.GenerateId(), countDownFrom, CountdownScope.Game, true, OnTimerFinished, OnTimerPercentage);
    }
	
	void OnEnable() {
		GamePlayEventManager.OnShowResumeScreen += OnShowResumeScreen;
	}
	
	void OnDisable() {
		GamePlayEventManager.OnShowResumeScreen -= OnShowResumeScreen;
	}
	
	private void OnShowResumeScreen() {
		countDownScreen.SetActive(true);
		countDownLabel.text = countDownFrom.ToString();
		secondCountDown.Remaining = countDownFrom;
		secondCountDown.Obsolete = false;
		on = true;
		tweenAlpha.PlayForward();
		TimerUtility.Instance.RegisterTimer(secondCountDown);
	}
	
	private void OnTimerFinished(string timer) {
		on = false;
		lastSec = countDownFrom;
		tweenAlpha.PlayReverse();
		if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
			SoundSystem.Instance.SoundManager.PlaySound("UIClick", 1.1f);
		}
	}
	
	private void OnTimerPercentage(string timer, float perc) {
		if (countDownScreen != null && countDownScreen.activeInHierarchy && countDownLabel != null) {
			// With countDownFrom 3, perc 0.1 gives (int)2.7 = 2 and perc 0.7 gives (int)0.9 = 0;
			// the softer click plays only when the value differs from lastSec.
			int newSec = (int)(countDownFrom * (1.0f - perc));
			if (newSec != lastSec) {
				if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
					SoundSystem.Instance.SoundManager.PlaySound("UIClick", 0.7f);
				}
			}
			countDownLabel.text = newSec.ToString();
			lastSec = newSec;
		}
    }
	
	public void OnAnimationCompleted() {
		if (!on) {
			countDownScreen.SetActive(false);
			GamePlayEventManager.TriggerResumeScreenEnd();
		}
	}
}
