/*
 * Shows end-of-run stats when UIManager raises the show-run-results event, tweening the panel in
 * and marking the level finished. The menu and new-run buttons lock input and tween out before
 * raising their game events, and the share buttons post the displayed score through
 * SocialNetworking. A Facebook login window, with an optional core reward, either gives input back
 * when it opens or, once closed, leaves the screen for a new run or the main menu as recorded in
 * newRunClicked. A new-high-score event reveals a visual that is hidden again when the screen
 * tweens out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class ResultsScreen : MonoBehaviour {
	
	public InfoWindow infoWindow;
	public UIPanel resultsScreen;
	public GameObject highScoreVisual;
	public UILabel score;
	public UILabel cores;
	public UILabel shards;
	
	public UILabel enemiesKilled;
	public UILabel bossesKilled;
	public UILabel runDuration;
	
	public UILabel milestone;
	
	public GameObject fbLoginWindow;
	public UIToggle fbLoginDontShow;
	public UILabel fbLoginReward;
	
	private GameObject resultsScreenGo;
	
	private bool isActive;
	private bool isFbLoginWindowActive;
	private bool newRunClicked;
	private UITweener tween;
	
	/// <summary>
	/// Cached in OnEnable so OnDisable unsubscribes from the same instance.
	/// </summary>
	private SocialNetworking socialNetworking;
	
	
	private void Awake() {
		resultsScreenGo = resultsScreen.gameObject;
		tween = resultsScreenGo.GetComponent<UITweener>();
	}
	
	private void OnEnable() {
		socialNetworking = SocialNetworking.Instance;
		
		SocialNetworking.Instance.OnFbLoginResult += OnFbLoginResult;
		
		UIManager.OnShowRunResults += OnShowRunResults;
		UIManager.OnNewHighscore += OnNewHighScore;
	}
	
	private void OnDisable() {
		UIManager.OnShowRunResults -= OnShowRunResults;
		UIManager.OnNewHighscore -= OnNewHighScore;
		
		socialNetworking.OnFbLoginResult -= OnFbLoginResult;
	}
	
	public void OnMainMenuClicked() {
		
		// Call before deactivate to put the UI into late update lock
		UIManager.TriggerActivateUI(false);
		Deactivate();
		GameManager.TriggerReturnToMainMenu();
	}
	
	public void OnNewRunClicked() {
		
		// Call before deactivate to put the UI into late update lock
		UIManager.TriggerActivateUI(false);
		Deactivate();
		GameManager.TriggerNewRun();
	}
	
	public void OnValueChangedDontShow() {
		PlayerPreferences.Instance.Data.DontShowFbLogin = fbLoginDontShow.value;
	}
	
	public void OnAcceptLoginClicked() {
	}
	
	public void OnCancelLoginClicked() {
		UIManager.TriggerActivateUI(false);
		
		isFbLoginWindowActive = false;
		fbLoginWindow.GetComponent<UITweener>().PlayReverse();
	}
	
	public void OnFBShareClicked() {
		
		var postData = new Dictionary<string, object>();
		
		postData.Add("link", UIUtility.NguiLocalize("fb_shared_link"));
		postData.Add("picture", UIUtility.NguiLocalize("fb_shared_picture"));
		postData.Add("name", UIUtility.NguiLocalize("fb_shared_name"));
		postData.Add("caption", UIUtility.NguiLocalize("fb_shared_caption"));
		// The score label's formatted text is inserted into the shared description.
		postData.Add("description", UIUtility.NguiLocalize("fb_shared_description", UIUtility.LetterCase.None, score.text));

		SocialNetworking.Instance.FBShare(postData);
	}
	
	public void OnTweetClicked() {
		
		SocialNetworking.Instance.Tweet(
			UIUtility.NguiLocalize("twitter_tweet", UIUtility.LetterCase.None, score.text)
			);
	}
	
	public void OnTweenEnd() {
		
		// Indicate to the rest of the UI that this UI is either deactivating or activating
		UIManager.TriggerActivateUI(true);
		// On reverse end the panel and high score visual are hidden, so the visual shows next time
		// only if a new high score event fires again.
		if (!isActive) {
			// Both the input manager and ngui controllers require disabled UI elements to be active for some reason
			resultsScreenGo.SetActive(false);
			highScoreVisual.SetActive(false);
		}
	}
	
	public void OnTweenEndHighscore() {
		
	}
	
	public void OnTweenEndFbLoginWindow() {
		
		// When the login window has been closed, this leaves the results screen and continues to
		// the action saved by ShowFbLoginWindow. When it has just opened, UI input is released
		// instead.
		if (!isFbLoginWindowActive) {
			fbLoginWindow.SetActive(false);
			
			Deactivate();
			
			if (newRunClicked) {
				GameManager.TriggerNewRun();
			} else {
				GameManager.TriggerReturnToMainMenu();
			}
			
		} else {
			UIManager.TriggerActivateUI(true);
		}
	}
	
	
	private void OnShowRunResults() {
		
		// Group separators follow the culture named by GameInfo.Language, e.g. 12345 becomes
		// "12,345" in an English culture.
		score.text = string.Format(CultureInfo.GetCultureInfo(GameInfo.Language), "{0:n0}", PlayerProgressionKeeper.Instance.LevelScore);
		
		cores.text = PlayerProgressionKeeper.Instance.R1Collected.ToString();
		shards.text = PlayerProgressionKeeper.Instance.R3Collected.ToString();
		
		enemiesKilled.text = PlayerProgressionKeeper.Instance.EnemiesKilled.ToString();
		bossesKilled.text = PlayerProgressionKeeper.Instance.BossesKilled.ToString();
		
		milestone.text = PlayerProgressionKeeper.Instance.Milestone.ToString();
		
		Activate();
	}
	
	private void OnNewHighScore(int score) {
		highScoreVisual.SetActive(true);
	}
	
	private void OnFbLoginResult(bool success) {
		infoWindow.Deactivate();
		
		isFbLoginWindowActive = false;
		fbLoginWindow.GetComponent<UITweener>().PlayReverse();
		
		// After a successful login the highest score is posted, unless the cached score was
		// already sent.
		if (success && !SocialNetworking.Instance.CachedScoreSent) {
			SocialNetworking.Instance.FBPostScore(PlayerProgressionKeeper.Instance.Score.HighestScore);
		}
	}
	
	private void Activate() {
		
		UIManager.TriggerActivateUI(false);
		
		// This screen passes false where the pause screen's exit passes true.
		GameManager.TriggerLevelFinished(false);
		
		isActive = true;
		resultsScreenGo.SetActive(true);
		
		tween.PlayForward();
	}
	
	private void Deactivate() {
		isActive = false;
		tween.PlayReverse();
	}
	
	private void ShowFbLoginWindow(bool newRun) {
		
		newRunClicked = newRun;
		// The core reward amount is shown only while the login reward hasn't been granted.
		if (!PlayerProgressionKeeper.Instance.Progression.FbLoginRewarded) {
			
			fbLoginReward.gameObject.SetActive(true);
			
			fbLoginReward.text = GameData.Instance.CoreRewardForFbLogin.ToString();
			
		} else {
			fbLoginReward.gameObject.SetActive(false);
		}
		
		UIManager.TriggerActivateUI(false);
		
		fbLoginWindow.SetActive(true);
		isFbLoginWindowActive = true;
		fbLoginWindow.GetComponent<UITweener>().PlayForward();
	}
}
