/*
 * Shows a notification for each completed mission of three types, stacking them in slots running
 * down from topPlaceholder. It frees a slot when that notification's animation ends. When all
 * missions are complete and no notification remains, it shows a new-rank label and plays a sound.
 * The slot list is built in Awake and cleared by InitializeStartValues, while
 * nofActiveNotifications counts the notifications on screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionsHUD : BaseHUD 
{
	// open references
	public Transform scavenger;
	public TweenPosition scavengerTween;
	public Transform survivor;
	public TweenPosition survivorTween;
	public Transform warlord;
	public TweenPosition warlordTween;
	
	public UILabel newRankLabel;	
	public TweenPosition newRankTween;
	
	public int maxActiveNotifications = 3;
	public Vector3 topPlaceholder = new Vector3(-1365f, 450f, 0);
	public float yGap = 140;

	// private variables
	private int nofActiveNotifications;
	/// <summary>
	/// One entry per slot, top first; Occupied marks a slot in use.
	/// </summary>
	private List<GUIItemPosition> placeholders;
	
	private void Awake()
	{
		placeholders = new List<GUIItemPosition>(maxActiveNotifications);
		placeholders.Add(new GUIItemPosition(topPlaceholder, false));
		// With the defaults of 3 slots, top y 450 and gap 140, the slots sit at y 450, 310 and
		// 170, all sharing x and z.
		for(int i = 1; i < maxActiveNotifications; i++)
		{
			placeholders.Add(new GUIItemPosition(new Vector3(topPlaceholder.x, topPlaceholder.y - i * yGap, topPlaceholder.z), false));
		}
	}
	
	
	private void OnMissionCompleted(Mission.MissionType type)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		
		Transform translatedTransform;
		TweenPosition translatedTween;
		
		// Maps the mission type to its notification transform and tween, which are then moved into
		// the first free slot and replayed from the start.
		switch(type)
		{
			case Mission.MissionType.Scavenger:
			{
				translatedTransform = scavenger;
				translatedTween = scavengerTween;
				break;
			}
			
			case Mission.MissionType.Survivor:
			{
				translatedTransform = survivor;
				translatedTween = survivorTween;
				break;
			}
			
			case Mission.MissionType.Warlord:
			{
				translatedTransform = warlord;
				translatedTween = warlordTween;
				break;
			}
			
			default:
			{
				translatedTransform = null;
				translatedTween = null;
				break;
			}
		}
		
		AddNotificationVisual(translatedTransform);
		translatedTween.ResetToBeginning();
		translatedTween.PlayForward();
	}
	
	private void OnMissionNotificationAnimationCompleted(Mission.MissionType type)
	{
		Transform translatedTransform;
		
		switch(type)
		{
			case Mission.MissionType.Scavenger:
			{
				translatedTransform = scavenger;
				break;
			}
			
			case Mission.MissionType.Survivor:
			{
				translatedTransform = survivor;
				break;
			}
			
			case Mission.MissionType.Warlord:
			{
				translatedTransform = warlord;
				break;
			}
			
			default:
			{
				translatedTransform = null;
				break;
			}
		}
		
		// Frees whichever slot the notification's current position matches.
		RemoveNotificationVisual(translatedTransform);
		
		// The new rank is announced only once the last notification has left, so it waits while
		// others are still on screen.
		if (MissionSystem.Instance.AllCompleted && nofActiveNotifications == 0)
		{
			// new rank label text
			newRankLabel.text = UIUtility.NguiLocalize("action_new_rank", UIUtility.LetterCase.Upper, PlayerProgressionKeeper.Instance.Progression.Multiplier);	
			
			newRankTween.ResetToBeginning();
			newRankTween.PlayForward();
			
			// Sound plays only if both the sound system and its manager exist.
			if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
			{
				SoundSystem.Instance.SoundManager.PlaySound("UINewRank", 1f);
			}
			
		}
	}
	
	override protected void InitializeStartValues()
	{
		// Frees every slot; the active count is left unchanged.
		for(int i = 0; i < placeholders.Count; i++)
		{
			placeholders[i].Occupied = false;
		}
	}

	override protected void RegisterLevelEventHandlers()
	{
		MissionManager.OnMissionCompleted += OnMissionCompleted;
		UIManager.OnMissionNotificationAnimationEnded += OnMissionNotificationAnimationCompleted;
	}
	
	override protected void DeregisterLevelEventHandlers()
	{
		MissionManager.OnMissionCompleted -= OnMissionCompleted;
		UIManager.OnMissionNotificationAnimationEnded -= OnMissionNotificationAnimationCompleted;
	}
	
	
	// notification placement
	private void AddNotificationVisual(Transform t)
	{
		t.localPosition = FirstAvailablePosition();	
		nofActiveNotifications++;
	}
	
	private void RemoveNotificationVisual(Transform t)
	{
		ReleasePosition(t.localPosition);
		// The count never drops below 0, even after an extra removal.
		nofActiveNotifications = Mathf.Max(0, nofActiveNotifications - 1);
	}
	
	/// <summary>
	/// Takes the topmost free slot and marks it occupied; when every slot is taken it returns
	/// Vector3.zero and marks nothing.
	/// </summary>
	private Vector3 FirstAvailablePosition()
	{
		for(int i = 0; i < placeholders.Count; i++)
		{
			if(!placeholders[i].Occupied)
			{
				placeholders[i].Occupied = true;
				return placeholders[i].Position; 
			}
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Slots are matched by y alone, which identifies one slot as long as the y values differ, as
	/// they do with a nonzero yGap.
	/// </summary>
	private void ReleasePosition(Vector3 position)
	{
		for(int i = 0; i < placeholders.Count; i++)
		{
			if(placeholders[i].Position.y == position.y)
			{
				placeholders[i].Occupied = false;
				break;
			}
		}
	}
}
