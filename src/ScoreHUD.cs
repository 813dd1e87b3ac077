/*
 * Shows a leaderboard rival with the score gap, and a bar comparing the level score with the best
 * score, once the tutorial is done. Score changes drive both. UpdateScoreBar rescales the bars,
 * and UpdateRivalVisual either refreshes the gap or, once the rival is passed, moves one entry up
 * and plays the rival tween in reverse. OnTweenEnd, finding the visual marked off, swaps in the
 * new rival's picture and plays the tween forward again. The rival part runs only if the session,
 * the player's own entry and the leaderboard are all present at enable time.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreHUD : BaseHUD {

	public GameObject rivalVisual;
	public UITexture rivalPic;
	public UILabel rivalScoreDiff;
	public GameObject scoreBar;
	public UIProgressBar currentScoreBar;
	public UIProgressBar maxScoreBar;

	public float waitBeforeShowRival = 2.0f;
	public float maxScoreBarMaxValue = 0.9f;

	private UITweener rivalTween;
	private bool rivalVisualOn;

	private bool leaderboardReady;

	/// <summary>
	/// Index of the current rival in leaderboard. It starts at the last entry and moves toward 0 as
	/// rivals are passed.
	/// </summary>
	private int myRanking;
	private FbLeaderboardEntry rival;
	private int rivalRanking;
	private List<FbLeaderboardEntry> leaderboard;
	/// <summary>
	/// The texture assigned in the scene, used as the fallback picture and never destroyed.
	/// </summary>
	private Texture genericTex;

	void Awake()
	{	
		// can always assume, asset exist
		genericTex = rivalPic.mainTexture;
	}
	
	void OnEnable()
	{
		base.OnEnable();
		
		// Checked once per enable, so a session that becomes valid later does not turn on the
		// rival part.
		leaderboardReady = SocialNetworking.Instance.SessionValid && SocialNetworking.Instance.Me != null && SocialNetworking.Instance.Leaderboard != null;
		
		rivalTween = rivalVisual.GetComponent<UITweener>();
	}
	
	void OnDisable()
	{
		base.OnDisable();
	}	

	public void OnTweenEnd()
	{
		if(!rivalVisualOn)
		{
			// The previous profile texture is destroyed before it is replaced; the fallback is
			// kept.
			if(rivalPic.mainTexture != genericTex) Destroy(rivalPic.mainTexture);
			Texture2D tex = SocialNetworking.Instance.FBProfilePic(rival.Id);
			rivalPic.mainTexture = tex != null ? tex : genericTex;
			PlayTweenForward();
		}
	}

	private void OnScoreChanged(int change)
	{
		if(!PlayerProgressionKeeper.Instance.TutorialActive) {
			if(leaderboardReady && rival != null)
				UpdateRivalVisual();

			UpdateScoreBar();
		}
		return;
	}
	
	private void OnTutorialCompleted()
	{
		if(leaderboardReady)
			InitializeRivalVisual();
		InitializeScoreBar();
	}

	private void OnGunshipExplosionAnimationEnded()
	{
		rivalVisual.SetActive(false);
	}
	
	private void OnShowRival(string timer)
	{
		PlayTweenForward();
	}

	protected override void InitializeStartValues()
	{
		if(PlayerPrefsDAO.Instance.GetLevelProgression().TutorialCompleted)
		{
			if(leaderboardReady)
				InitializeRivalVisual();

			InitializeScoreBar();
		}
	}

	protected override void RegisterLevelEventHandlers()
	{
		UIManager.OnScoreChanged += OnScoreChanged;
		UIManager.OnGunshipExplosionAnimationEnded += OnGunshipExplosionAnimationEnded;
		GameManager.OnTutorialCompleted += OnTutorialCompleted;
	}

	protected override void DeregisterLevelEventHandlers()
	{
		UIManager.OnScoreChanged -= OnScoreChanged;
		UIManager.OnGunshipExplosionAnimationEnded -= OnGunshipExplosionAnimationEnded;
		GameManager.OnTutorialCompleted -= OnTutorialCompleted;
	}

	private void InitializeRivalVisual()
	{
		leaderboard = SocialNetworking.Instance.Leaderboard;

		// The player's entry is only checked for presence, and the first rival is the
		// leaderboard's last entry.
		FbLeaderboardEntry me = leaderboard.Find(item => item.Id.Equals(SocialNetworking.Instance.Me.Id));

		if(me != null)
		{	
			rival 		= leaderboard[leaderboard.Count-1];
			myRanking 	= leaderboard.Count-1;
			rivalScoreDiff.text = FormatScore(PlayerProgressionKeeper.Instance.LevelScore - rival.Score);
			
			Texture2D tex = SocialNetworking.Instance.FBProfilePic(rival.Id);
			rivalPic.mainTexture = tex != null ? tex : genericTex;

			// The rival tween starts after waitBeforeShowRival seconds through a level-scoped
			// timer.
			TimerUtility.Instance.RegisterTimer(waitBeforeShowRival, CountdownScope.Level, s => OnShowRival(s));
		}	
	}

	private void UpdateRivalVisual()
	{
		int diff = PlayerProgressionKeeper.Instance.LevelScore - rival.Score;

		// A negative gap means the rival is still ahead, so only the text changes. At index 0
		// there is nobody left to pass.
		if(diff < 0 || myRanking == 0)
		{
			rivalScoreDiff.text = FormatScore(diff);
			return;
		}

		// Passing a rival moves one entry up. The new gap text is written on the next score
		// change.
		myRanking --;

		if(myRanking > 0)
		{
			rival 			= leaderboard[myRanking];
			rivalRanking 	= myRanking;
		}
		else
		{
			rival 			= leaderboard[0];
			rivalRanking 	= 0;
		}
		PlayTweenReverse();
	}

	private void InitializeScoreBar()
	{
		if(PlayerProgressionKeeper.Instance.Score.HighestScore > 0)
		{
			scoreBar.SetActive(true);
			maxScoreBar.value 		= maxScoreBarMaxValue;
			// Example: level score 500, best 1000 and cap 0.9 give 0.45 on the current bar.
			currentScoreBar.value 	= (float)PlayerProgressionKeeper.Instance.LevelScore / (float)PlayerProgressionKeeper.Instance.Score.HighestScore * maxScoreBarMaxValue;
		}
		else
		{
			scoreBar.SetActive(false);
		}
	}

	private void UpdateScoreBar()
	{	
		float prevScore = PlayerProgressionKeeper.Instance.Score.HighestScore;
		float currentScore = PlayerProgressionKeeper.Instance.LevelScore;

		//if highscore was broken
		if(currentScore > prevScore && prevScore <= maxScoreBarMaxValue*currentScore)
		{
			currentScoreBar.value 	= 1;
			maxScoreBar.value 		= prevScore/currentScore;
		}
		else
		{
			maxScoreBar.value = maxScoreBarMaxValue;
			// The clamp keeps the value within 0 to 1 once the score is well past the best.
			currentScoreBar.value =  Mathf.Clamp(currentScore/prevScore* maxScoreBarMaxValue,0,1);
		}
	}

	private void PlayTweenForward()
	{
		rivalVisualOn = true;
		rivalTween.PlayForward();
	}

	private void PlayTweenReverse()
	{
		rivalVisualOn = false;
		rivalTween.PlayReverse();
	}

	/// <summary>
	/// Pads to seven digits: 42 becomes 0000042 and -42 becomes -0000042.
	/// </summary>
	private string FormatScore(int score)
	{
		return string.Format("{0:0000000}",score);
	}
}
