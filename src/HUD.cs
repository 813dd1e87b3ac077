/*
 * Main in-level HUD: it shows the score, the score multiplier, two resource counters and a reward
 * popup for kills. It hides the pause button during the tutorial and turns the UI off at the first
 * stage of player death. Each change event reads the current value back from
 * PlayerProgressionKeeper.Instance rather than adding up the change arguments. The rewardsActive
 * flag stops a new reward from restarting the popup until OnTweenEndRewards clears it.
 */
using UnityEngine;

public class HUD : BaseHUD
{	
	// openly accessible references
	public GameObject pauseScreenPanel;
	public GameObject pauseButton;
	public GameObject optionsScreenPanel;
	public GameObject tipsScreenPanel;
	public UILabel scoreMultiplier;
	public UILabel score;
	
	public UILabel r1;
	public ParticleSystem r1Particle;
	public UILabel r3;
	public ParticleSystem r3Particle;
	
	public GameObject rewards;
	public UILabel r1OnlyReward;
	public UILabel r1Reward;
	public UILabel r3Reward;
	
	// private variables
	private int currentScore;
	private UITweener rewardsAlphaTween;
	private UITweener rewardsScaleTween;
	/// <summary>
	/// True while the reward popup is animating; cleared by OnTweenEndRewards and on enable.
	/// </summary>
	private bool rewardsActive;


	// custom
	private void Awake() 
	{
		// Both tweens must sit on the rewards object; they are cached once and replayed for every
		// reward.
		rewardsAlphaTween = rewards.GetComponent<TweenAlpha>();
		rewardsScaleTween = rewards.GetComponent<TweenScale>();
	}

	// enable-disable tutorial 
	override protected void OnEnable() 
	{
		base.OnEnable();
		rewardsActive = false;

		// Tutorial handlers follow enable and disable, separately from the level handlers
		// registered through the BaseHUD overrides.
		GameManager.OnTutorialStarted += OnTutorialStarted;
		GameManager.OnTutorialCompleted += OnTutorialEnded;
	}
	
	override protected void OnDisable() 
	{		
		base.OnDisable();
		
		GameManager.OnTutorialStarted -= OnTutorialStarted;
		GameManager.OnTutorialCompleted -= OnTutorialEnded;
	}

	// pause setup
	private void OnTutorialStarted() 
	{
		pauseButton.SetActive(false);	
	}
	
	private void OnTutorialEnded() 
	{
		pauseButton.SetActive(true);	
	}
	
	private void OnPlayerDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
	{
		// Only stage 0 of the dying sequence turns the UI off; later stages are ignored.
		if(stage == 0)
		{
			UIManager.TriggerActivateUI(false);
		}
	}

	// respond to resource events
	private void OnR1AmountChangedEvent(int change)
	{
		// The change argument is unused; the label shows the collected total, and the particle
		// plays on every event whatever the change value.
		r1.text = PlayerProgressionKeeper.Instance.R1Collected.ToString();
		r1Particle.Play();
	}
	
	private void OnR3AmountChangedEvent(int change)
	{
		r3.text = PlayerProgressionKeeper.Instance.R3Collected.ToString();
		r3Particle.Play();
	}
	
	// respond to event changes
	private void OnScoreChanged(int change)
	{
		score.text = FormatScore(PlayerProgressionKeeper.Instance.LevelScore);
	}
	
	private void OnScoreMultiplierChanged(float change)
	{
		scoreMultiplier.text = FormatScoreMultiplier(PlayerProgressionKeeper.Instance.ScoreMultiplier);
	}
	
	private void OnEnemyRewards(int core, int shard)
	{
		// Rewards with no core are ignored, and so is any reward arriving while the popup is still
		// animating. With core 5 and shard 2, both paired labels show; with shard 0, only the
		// single label shows 5.
		if (!rewardsActive && core > 0)
		{
			rewardsActive = true;
			if (shard > 0)
			{
				r1Reward.alpha = 1.0f;
				r1Reward.text = core.ToString();
				r3Reward.alpha = 1.0f;
				r3Reward.text = shard.ToString();
				r1OnlyReward.alpha = 0.0f;
			}
			else
			{
				r1OnlyReward.alpha = 1.0f;
				r1OnlyReward.text = core.ToString();
				r1Reward.alpha = 0.0f;
				r3Reward.alpha = 0.0f;
			}
			
			// Rewinding before PlayForward restarts the popup from its first frame each time.
			rewardsAlphaTween.ResetToBeginning();
			rewardsAlphaTween.PlayForward();
			rewardsScaleTween.ResetToBeginning();
			rewardsScaleTween.PlayForward();
		}
	}

	// and user events
	private void OnCheckPauseScreenStatus()
	{
		// The resume screen is requested only when none of the pause, options or tips panels is
		// active in the hierarchy.
		if (!pauseScreenPanel.activeInHierarchy && !optionsScreenPanel.activeInHierarchy && !tipsScreenPanel.activeInHierarchy)
		{
			GamePlayEventManager.TriggerShowResumeScreen();
		}
	}
	
	// respond to tween events
	public void OnTweenEndRewards()
	{
		rewardsActive = false;
	}
	
	// base class implementations
	override protected void InitializeStartValues()
	{
		// Score starts as seven zeros, and both resource labels start at 0.
		score.text = FormatScore(0);
		scoreMultiplier.text = FormatScoreMultiplier(PlayerProgressionKeeper.Instance.ScoreMultiplier);
		r1.text = "0";
		r3.text = "0";
	}

	override protected void RegisterLevelEventHandlers()
	{
		UIManager.OnR1AmountChangedEvent += OnR1AmountChangedEvent;
		UIManager.OnR3AmountChangedEvent += OnR3AmountChangedEvent;

		UIManager.OnScoreChanged += OnScoreChanged;
		UIManager.OnScoreMultiplierChanged += OnScoreMultiplierChanged;
		UIManager.OnCheckPauseScreenStatus += OnCheckPauseScreenStatus;
		WarfareEventManager.OnPlayerDying += OnPlayerDying;

		PlayerProgressionKeeper.Instance.OnEnemyRewards += OnEnemyRewards;
	}

	override protected void DeregisterLevelEventHandlers()
	{
		UIManager.OnR1AmountChangedEvent -= OnR1AmountChangedEvent;
		UIManager.OnR3AmountChangedEvent -= OnR3AmountChangedEvent;
		UIManager.OnScoreChanged -= OnScoreChanged;
		UIManager.OnScoreMultiplierChanged -= OnScoreMultiplierChanged;
		UIManager.OnCheckPauseScreenStatus -= OnCheckPauseScreenStatus;
		WarfareEventManager.OnPlayerDying -= OnPlayerDying;
		
		PlayerProgressionKeeper.Instance.OnEnemyRewards -= OnEnemyRewards;
	}
	
	// formatting strings
	private string FormatScoreMultiplier(int multiplier)
	{
		// Pads to at least two digits: 3 becomes 03 and 12 stays 12.
		return string.Format("{0:00}", multiplier);
	}
	
	private string FormatScore(int score)
	{
		// Pads to at least seven digits: 1234 becomes 0001234, and larger scores print every
		// digit.
		return string.Format("{0:0000000}", score);
	}
}
