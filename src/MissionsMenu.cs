/*
 * Shows the three active missions (scavenger, survivor, warlord), lets the player skip one by
 * paying shards, and animates the changeover once all are complete. OnEnable fills the description
 * labels and subscribes to mission, UI and store events; ScreenReady then fills progress, skip
 * price and completion state. The tween-end handlers chain the changeover: complete tween ends,
 * descriptions slide out, the new rank window plays, missions advance, descriptions slide back and
 * the content is refilled. A failed skip opens a purchase window, and purchaseInProgress and
 * missionToSkip carry that purchase until the store reports back.
 */
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// UI controller for MissionsMenu
/// </summary>
public class MissionsMenu : MonoBehaviour
{
	#region Objects
	/// <summary>
	/// Holds the new rank number; it is hidden on enable and by SlideBackDescriptions, and shown by
	/// ShowNewRank.
	/// </summary>
	public GameObject newRankWindow;
	public UILabel newRank;
	public InfoWindow infoWindow;
	public DialogueWindow dialogueWindow;
	public DialogueWindow approvalWindow;
	public PurchaseWindow purchaseWindow;
	public UILabel rankLabel;
	
	/// <summary>
	/// Each mission has a matching group of labels, button and tweens, and each group is passed
	/// together to PrepareMissionContent and RegenerateMissionContent.
	/// </summary>
	public UILabel scavengerDescription;
	public UILabel scavengerCriteria;
	public UILabel scavengerProgress;
	public UILabel scavengerStatus;
	public UILabel scavengerSkipPrice;
	public GameObject scavengerSkipButton;
	/// <summary>
	/// Plays forward when the skip button is shown and in reverse when the mission completes.
	/// </summary>
	public UITweener scavengerSkipTween;
	public UITweener scavengerCompleteTween;
    public UITweener scavengerProgressTween;
	
	public UILabel survivorDescription;
	public UILabel survivorCriteria;
	public UILabel survivorProgress;
	public UILabel survivorStatus;
	public UILabel survivorSkipPrice;
	public GameObject survivorSkipButton;
	public UITweener survivorSkipTween;
	public UITweener survivorCompleteTween;
    public UITweener survivorProgressTween;
	
	public UILabel warlordDescription;
	public UILabel warlordCriteria;
	public UILabel warlordProgress;
	public UILabel warlordStatus;
	public UILabel warlordSkipPrice;
	public GameObject warlordSkipButton;
	public UITweener warlordSkipTween;
	public UITweener warlordCompleteTween;
    public UITweener warlordProgressTween;
	#endregion
	
	#region Members
	/// <summary>
	/// Cached from MissionSystem in OnEnable and again after AdvanceActiveMissions; each cast
	/// throws InvalidCastException if the system returns a different mission subclass.
	/// </summary>
	private ScavengerMission scavenger;
	private SurvivorMission survivor;
	private WarlordMission warlord;
	
	private GameObject go;
	
	/// <summary>
	/// Found in Awake on the label objects; GetComponent returns null when no UITweener is there,
	/// so those objects need one.
	/// </summary>
	private UITweener scavengerDescTween;
	private UITweener survivorDescTween;
	private UITweener warlordDescTween;
	private UITweener rankLabelTween;
	
	/// <summary>
	/// Seconds between the three slides in StartDescriptionTween; with 0.3 they start at 0, 0.3 and
	/// 0.6 seconds.
	/// </summary>
	public float descriptionSlideTweenInterval = 0.3f;
	
	/// <summary>
	/// True from RepopulateMissions until SlideBackDescriptions; it makes the last slide show the
	/// new rank instead of refilling content, and stops OnTweenEndCompleteFinished from starting
	/// the changeover twice.
	/// </summary>
	private bool waitingForNewMissions = false;
	
	/// <summary>
	/// Set when a shard purchase is accepted here; the store callbacks do nothing while it is
	/// false, so store events outside this flow are ignored.
	/// </summary>
	private bool purchaseInProgress = false;
	private Store store;
	/// <summary>
	/// Mission to skip once a purchase validates; cleared on each skip click.
	/// </summary>
	private Mission missionToSkip;
	#endregion
	
	#region MonoBehaviour Messages
	private void Awake()
	{
		go = gameObject;
		
		scavengerDescTween = scavengerDescription.gameObject.GetComponent<UITweener>();
		survivorDescTween = survivorDescription.gameObject.GetComponent<UITweener>();
		warlordDescTween = warlordDescription.gameObject.GetComponent<UITweener>();
		rankLabelTween = rankLabel.gameObject.GetComponent<UITweener>();
	}
	
	/// <summary>
	/// The store instance is cached so OnDisable unsubscribes from the same object it subscribed
	/// to.
	/// </summary>
	private void OnEnable()
	{
		newRankWindow.SetActive(false);
		
		scavenger = (ScavengerMission) MissionSystem.Instance.ActiveScavengerMission;
		survivor = (SurvivorMission) MissionSystem.Instance.ActiveSurvivorMission;
		warlord = (WarlordMission) MissionSystem.Instance.ActiveWarlordMission;
		
		PrepareMissionDescription(scavenger, scavengerDescription, scavengerCriteria);
		PrepareMissionDescription(survivor, survivorDescription, survivorCriteria);
		PrepareMissionDescription(warlord, warlordDescription, warlordCriteria);
		
		MissionManager.OnMissionCompleted += OnMissionCompleted;
		MissionManager.OnMissionSkipFailed += OnMissionSkipFailed;
		UIManager.OnMissionSkipClicked += OnMissionSkipClicked;
		
		store = Store.Instance;
		store.OnPurchaseFailed += OnPurchaseFailed;
		store.OnPurchaseValidation += OnPurchaseValidation;
	}
	
	/// <summary>
	/// Leaves every event OnEnable joined, so a disabled menu stops reacting to completions, skips
	/// and purchases.
	/// </summary>
	private void OnDisable()
	{
        MissionManager.OnMissionCompleted -= OnMissionCompleted;
        MissionManager.OnMissionSkipFailed -= OnMissionSkipFailed;
		UIManager.OnMissionSkipClicked -= OnMissionSkipClicked;
		
        store.OnPurchaseFailed -= OnPurchaseFailed;
		store.OnPurchaseValidation -= OnPurchaseValidation;
	}
	#endregion
	
	#region Interface
	/// <summary>
	/// Uses the missions cached by OnEnable, so it depends on OnEnable having run; it clears
	/// waitingForNewMissions and shows the rank from the progression multiplier.
	/// </summary>
	public void ScreenReady()
	{
		if (go.activeInHierarchy)
		{
			waitingForNewMissions = false;
			PrepareMissionContent(scavenger, scavengerProgress, scavengerStatus, scavengerSkipPrice, scavengerSkipTween, scavengerSkipButton, scavengerCompleteTween, scavengerProgressTween);
			PrepareMissionContent(survivor, survivorProgress, survivorStatus, survivorSkipPrice, survivorSkipTween, survivorSkipButton, survivorCompleteTween, survivorProgressTween);
			PrepareMissionContent(warlord, warlordProgress, warlordStatus, warlordSkipPrice, warlordSkipTween, warlordSkipButton, warlordCompleteTween, warlordProgressTween);
			
			rankLabel.text = UIUtility.NguiLocalize("current_rank", UIUtility.LetterCase.Upper, PlayerProgressionKeeper.Instance.Progression.Multiplier);
			rankLabelTween.PlayForward();
		}
	}
	
	public void ScreenInactive()
	{
		if (go.activeInHierarchy)
		{
		}
	}
	#endregion
	
	#region Interface For Event
	
	/// <summary>
	/// The three skip buttons share OnMissionSkipClicked with UIManager's skip event.
	/// </summary>
	public void OnSkipScavengerClicked()
	{
		OnMissionSkipClicked(Mission.MissionType.Scavenger);
	}
	
	public void OnSkipSurvivorClicked()
	{
		OnMissionSkipClicked(Mission.MissionType.Survivor);
	}
	
	public void OnSkipWarlordClicked()
	{
		OnMissionSkipClicked(Mission.MissionType.Warlord);
	}
	
	/// <summary>
	/// Input comes back after a skip animation unless every mission is now complete.
	/// </summary>
	public void OnTweenEndSkipFinished()
	{
		if(!MissionSystem.Instance.AllCompleted)
		{
        	UIManager.TriggerActivateUI(true);
		}
	}
	
	/// <summary>
	/// With all missions done and no changeover running, input is blocked and the changeover
	/// starts; if a changeover is already running nothing happens; otherwise input is re-enabled.
	/// </summary>
	public void OnTweenEndCompleteFinished()
	{
		if(!waitingForNewMissions && MissionSystem.Instance.AllCompleted)
		{
			UIManager.TriggerActivateUI(false);
			RepopulateMissions();
		}
		else if(!MissionSystem.Instance.AllCompleted)
		{
			UIManager.TriggerActivateUI(true);
		}
	}
	
	/// <summary>
	/// Runs after both slide directions: after sliding out (waitingForNewMissions true) it shows
	/// the new rank; after sliding back it refills progress and skip controls for the new missions
	/// and replays the rank label.
	/// </summary>
	public void OnTweenEndLastDescriptionSlideFinished()
	{
		if(waitingForNewMissions)
		{
			ShowNewRank();
		}
		else
		{
			RegenerateMissionContent(scavenger, scavengerProgress, scavengerStatus, scavengerSkipPrice, scavengerSkipTween, scavengerSkipButton, scavengerCompleteTween, scavengerProgressTween);
			RegenerateMissionContent(survivor, survivorProgress, survivorStatus, survivorSkipPrice, survivorSkipTween, survivorSkipButton, survivorCompleteTween, survivorProgressTween);
			RegenerateMissionContent(warlord, warlordProgress, warlordStatus, warlordSkipPrice, warlordSkipTween, warlordSkipButton, warlordCompleteTween, warlordProgressTween);
			
			rankLabel.text = UIUtility.NguiLocalize("current_rank", UIUtility.LetterCase.Upper, PlayerProgressionKeeper.Instance.Progression.Multiplier);
			rankLabelTween.PlayForward();
		}
	}
	
	public void OnTweenEndNewRankWindowFinished()
	{
		SlideBackDescriptions();
	}
	#endregion
	
	#region Callbacks
	
	/// <summary>
	/// Blocks input, hides the mission's skip button, reverses its skip tween and plays its
	/// complete tween; an unknown type throws before any UI change.
	/// </summary>
	private void OnMissionCompleted(Mission.MissionType type)
	{
		UIManager.TriggerActivateUI(false);
		UITweener t1, t2;
		GameObject skipButton;
		
		switch(type)
		{
			case Mission.MissionType.Scavenger:
				t1 = scavengerSkipTween;
				t2 = scavengerCompleteTween;
				skipButton = scavengerSkipButton;
				break;
			case Mission.MissionType.Survivor:
				t1 = survivorSkipTween;
				t2 = survivorCompleteTween;
				skipButton = survivorSkipButton;
				break;
			case Mission.MissionType.Warlord:
				t1 = warlordSkipTween;
				t2 = warlordCompleteTween;
				skipButton = warlordSkipButton;
				break;
			default:
				throw new System.ArgumentException("Mission type does not match!");
		}
		
		skipButton.SetActive(false);
		t1.PlayReverse();
		t2.PlayForward();
	}
	
	/// <summary>
	/// A skip that cannot go through comes back through OnMissionSkipFailed, which offers a
	/// purchase.
	/// </summary>
	private void OnMissionSkipClicked(Mission.MissionType missionType)
	{
		missionToSkip = null;
		Mission m = MissionSystem.Instance.GetMission(missionType);
		m.Skip();
	}
	
	private void OnMissionSkipFailed(Mission.MissionType missionType)
	{
		Mission m = MissionSystem.Instance.GetMission(missionType);
		
		// Shards the player has: collected plus banked R3. With price 50, collected 10 and banked
		// 15, the shortfall passed to MinShardPack is 25.
		int r3TotalAmt = PlayerProgressionKeeper.Instance.R3Collected + PlayerProgressionKeeper.Instance.Score.R3;

        int missionSkipPrice = m.SkipPrice;
        StoreItem storeItem = Store.Instance.MinShardPack(missionSkipPrice - r3TotalAmt);

        if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
        {
            SoundSystem.Instance.SoundManager.PlaySound("Invalid", 1f);
        }
		
		// The mission type and chosen store item travel as args to the accept callback.
		purchaseWindow.Activate(UIUtility.NguiLocalize("purchase_window_question_mission", UIUtility.LetterCase.Upper),
			(args) => { OnExtraResourcePurchaseAccepted(args); }, new object[] { missionType, storeItem }, null);
	}
	
	/// <summary>
	/// args[0] must be a Mission.MissionType; the mission is recorded now so OnPurchaseValidation
	/// can skip it later, and input stays blocked while the info window starts the purchase.
	/// </summary>
	private void OnExtraResourcePurchaseAccepted(object[] args)
	{
		purchaseInProgress = true;
		
		Mission.MissionType mType = (Mission.MissionType)args[0];
		missionToSkip = MissionSystem.Instance.GetMission(mType);
		
		UIManager.TriggerActivateUI(false);
		infoWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_purchase_in_progress", UIUtility.LetterCase.Upper),
			(o) => { ProceedToPurchase(o); }, args);
	}
	
	private void OnExtraResourcePurchaseCannotComplete(object[] args)
	{
		approvalWindow.Activate(UIUtility.NguiLocalize("purchase_window_store_not_available_mission", UIUtility.LetterCase.Upper), null, null, null);
    }

    /// <summary>
    /// Buys one of the item named by IAPType.reclaim_01_shard_maxi_pack; the result comes back
    /// through OnPurchaseValidation or OnPurchaseFailed.
    /// </summary>
    private void ProceedToPurchase(object[] args)
    {
        Store.Instance.PurchaseItem(IAPType.reclaim_01_shard_maxi_pack.ToString(), 1);
    }
	
	/// <summary>
	/// Closes the info window, clears the flag and restores input; only a valid purchase retries
	/// the skip, so an invalid one or a server error leaves the mission as it was.
	/// </summary>
	private void OnPurchaseValidation(IAPItem iapItem, bool valid, bool serverError)
	{
		if(purchaseInProgress)
		{
			infoWindow.Deactivate();
			purchaseInProgress = false;
			
			UIManager.TriggerActivateUI(true);
			
			if (valid)
			{
				missionToSkip.Skip();
			}
		}
	}
	
	/// <summary>
	/// Same cleanup as validation, with no skip, whether or not the player cancelled.
	/// </summary>
	private void OnPurchaseFailed(bool cancelled)
	{
		if(purchaseInProgress)
		{
			infoWindow.Deactivate();
			purchaseInProgress = false;
			
			UIManager.TriggerActivateUI(true);
		}
	}
	#endregion
	
	#region Internals	
	
	private void RepopulateMissions()
	{
		waitingForNewMissions = true;
		StartCoroutine(StartDescriptionTween(true));
	}
	
	/// <summary>
	/// Labels are refilled with the advanced missions before the slide back, so the new text is
	/// what slides in.
	/// </summary>
	private void SlideBackDescriptions()
	{
		newRankWindow.SetActive(false);
		waitingForNewMissions = false;

        MissionSystem.Instance.AdvanceActiveMissions();
		
		scavenger = (ScavengerMission) MissionSystem.Instance.ActiveScavengerMission;
		survivor = (SurvivorMission) MissionSystem.Instance.ActiveSurvivorMission;
		warlord = (WarlordMission) MissionSystem.Instance.ActiveWarlordMission;
		
		PrepareMissionDescription(scavenger, scavengerDescription, scavengerCriteria);
		PrepareMissionDescription(survivor, survivorDescription, survivorCriteria);
		PrepareMissionDescription(warlord, warlordDescription, warlordCriteria);
		
		StartCoroutine(StartDescriptionTween(false));
	}
	
	/// <summary>
	/// The tween is reset before playing so the window replays from its start on every changeover.
	/// </summary>
	private void ShowNewRank()
	{
		if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
        {
            SoundSystem.Instance.SoundManager.PlaySound("MenuUpgrade", 1f);
        }
		
		newRank.text = PlayerProgressionKeeper.Instance.Progression.Multiplier.ToString();
		newRankWindow.SetActive(true);
		
		UITweener newRankTween = newRankWindow.GetComponent<UITweener>();
		newRankTween.ResetToBeginning();
		newRankTween.PlayForward();
	}
	#endregion
	
	#region Helper
	
	/// <summary>
	/// Forward hides the complete tweens and rank label, then slides descriptions out and progress
	/// away in order warlord, survivor, scavenger with the interval between; backward slides
	/// descriptions back in the same order.
	/// </summary>
	IEnumerator StartDescriptionTween(bool forward)
	{	
		if(forward)
		{
			scavengerCompleteTween.PlayReverse();
			survivorCompleteTween.PlayReverse();
			warlordCompleteTween.PlayReverse();
			rankLabelTween.PlayReverse();
			
			warlordDescTween.PlayForward();
			warlordProgressTween.PlayReverse();

            yield return new WaitForSeconds(descriptionSlideTweenInterval);

			survivorDescTween.PlayForward();
			survivorProgressTween.PlayReverse();
			
            yield return new WaitForSeconds(descriptionSlideTweenInterval);

            scavengerDescTween.PlayForward();
            scavengerProgressTween.PlayReverse();
		}
		else
		{	
			warlordDescTween.PlayReverse();

            yield return new WaitForSeconds(descriptionSlideTweenInterval);

            survivorDescTween.PlayReverse();

            yield return new WaitForSeconds(descriptionSlideTweenInterval);

            scavengerDescTween.PlayReverse();
		}
	}
	
	private void PrepareMissionDescription(
		Mission mission, 
		UILabel description, UILabel criteria)
	{
        // When TakesArgument is set, Goal is formatted into the description, e.g. a goal of 20
        // fills the text's placeholder.
        if (mission.TakesArgument)
        {
            description.text = UIUtility.NguiLocalize(mission.DescKey, UIUtility.LetterCase.Upper, mission.Goal);
        }
        else
        {
            description.text = UIUtility.NguiLocalize(mission.DescKey, UIUtility.LetterCase.Upper);
        }
		
		criteria.text = UIUtility.NguiLocalize(mission.CriteriaKey, UIUtility.LetterCase.Upper);
	}
	
	private void PrepareMissionContent(
		Mission mission,
		UILabel progress, UILabel status, UILabel skipPrice, UITweener skipTween, GameObject skipButton,
		UITweener completeTween,UITweener progressTween)
	{
		// Missions still to do show a skip button and price: between runs they stand by (Save turns
		// Active back to StandBy); any other status shows the completed state instead.
		if(mission.Status == Mission.MissionStatus.Active || mission.Status == Mission.MissionStatus.StandBy)
		{
			skipButton.SetActive(true);
			skipPrice.text = mission.SkipPrice.ToString();
			
			// Reset first so the skip controls replay from the start even if they were shown
			// before.
			skipTween.ResetToBeginning();
			skipTween.PlayForward();

            // Only cumulative missions that show progression get text; TrackedValue 7 and Goal 20
            // give "7 / 20", anything else gives an empty label.
            if (mission.ShowProgression && mission.LifetimeType == Mission.Lifetime.Cumulative)
            {
                StringBuilder sb = new StringBuilder(3);
                sb.Append(mission.TrackedValue).Append(" / ").Append(mission.Goal);

                progress.text = sb.ToString();
            }
            else
            {
                progress.text = string.Empty;
            }
			
			progressTween.PlayForward();
		}
		else
		{
			skipButton.SetActive(false);
			
			completeTween.ResetToBeginning();
			completeTween.PlayForward();
		}
	}
	
	private void RegenerateMissionContent(
		Mission mission,
		UILabel progress, UILabel status, UILabel skipPrice, UITweener skipTween, GameObject skipButton,
		UITweener completeTween,UITweener progressTween)
	{
		// Unlike PrepareMissionContent this does not check status and always shows the skip
		// button, and it plays the skip tween without resetting it.
		skipButton.SetActive(true);
		skipPrice.text = mission.SkipPrice.ToString();
		skipTween.PlayForward();

        if (mission.ShowProgression && mission.LifetimeType == Mission.Lifetime.Cumulative)
        {
            StringBuilder sb = new StringBuilder(3);
            sb.Append(mission.TrackedValue).Append(" / ").Append(mission.Goal);

            progress.text = sb.ToString();
        }
        else
        {
            progress.text = string.Empty;
        }

        progressTween.PlayForward();
    }
    #endregion

    #region Interface Event Trigger
    /// <summary>
    /// Raises UIManager's skip event and blocks input.
    /// </summary>
    private void OnSkipMissionClicked(Mission.MissionType missionType)
    {
        UIManager.TriggerMissionSkipClicked(missionType);
        UIManager.TriggerActivateUI(false);
    }
    #endregion
}
