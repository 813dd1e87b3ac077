/*
 * Opens and closes a panel with tweens, accordion style. Every instance listens to one static
 * event. Expand broadcasts its id, and any other expanded instance with a different id shrinks, so
 * opening one closes the others. UI input is reported off through UIManager when each tween starts
 * and back on in OnTweenEnd.
 */
using UnityEngine;

public class ExpandableDiv : MonoBehaviour 
{
	public int id;

	public delegate void ExpandingEvent(int id);
	public static event ExpandingEvent OnDivExpanding;

	private UITweener tween;

	public GameObject expandButton;
	public GameObject shrinkButton;

	public bool includeChildrenTweens;

	private bool expanded;

	private UITweener[] childrenTweens;
	private GameObject go;

	private void Awake()
	{
		go = gameObject;
		tween = go.GetComponent<UITweener>();

		if(includeChildrenTweens)
		{
			childrenTweens = go.GetComponentsInChildren<UITweener>();
		}
	}

	private void OnEnable()
	{
		// A div disabled while expanded snaps back to its start pose before the expand button
		// shows again.
		if(expanded)
			ResetTweens();

		expanded = false;
		expandButton.SetActive(true);
		shrinkButton.SetActive(false);

		// The handler is removed in OnDisable, so each enabled instance is registered once.
		OnDivExpanding += OnExpandableDivExpanding;
	}
	
	private void OnDisable()
	{
		OnDivExpanding -= OnExpandableDivExpanding;
	}

	public void Expand()
	{
		expanded = true;
		expandButton.SetActive(false);
		shrinkButton.SetActive(true);
		// The broadcast also reaches this instance, which ignores it because the ids match.
		TriggerDivExpanding(id);
		UIManager.TriggerActivateUI(false);

		PlayTweens();
	}

	public void Shrink()
	{
		expanded = false;
		expandButton.SetActive(true);
		shrinkButton.SetActive(false);

		UIManager.TriggerActivateUI(false);

		ReverseTweens();
	}

	public void OnTweenEnd()
	{
		UIManager.TriggerActivateUI(true);
	}

	public void OnExpandableDivExpanding(int id)
	{
		if(this.id != id && expanded)
			Shrink();
	}

	private void PlayTweens()
	{
		tween.PlayForward();

		if(includeChildrenTweens)
		{
			// Queried again on every play. GetComponentsInChildren also returns the root's own
			// tweener and, by default, only active children.
			childrenTweens = go.GetComponentsInChildren<UITweener>();

			for(int i = 0; i < childrenTweens.Length; ++i)
			{
				childrenTweens[i].PlayForward();
			}
		}
	}

	private void ReverseTweens()
	{
		tween.PlayReverse();

		if(includeChildrenTweens)
		{
			childrenTweens = go.GetComponentsInChildren<UITweener>();
			
			for(int i = 0; i < childrenTweens.Length; ++i)
			{
				childrenTweens[i].PlayReverse();
			}
		}
	}
	
	private void ResetTweens()
	{
		tween.ResetToBeginning();

		if(includeChildrenTweens)
		{
			// Uses the array cached by Awake or by the last play, not a fresh query.
			for(int i = 0; i < childrenTweens.Length; ++i)
			{
				childrenTweens[i].ResetToBeginning();
			}
		}
	}

	private static void TriggerDivExpanding(int id)
	{
		if(OnDivExpanding != null)
			OnDivExpanding(id);
	}
}
