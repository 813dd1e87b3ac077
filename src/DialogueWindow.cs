/*
 * Shows a text dialog with optional accept and cancel callbacks. Activate fills the label and
 * stores the callbacks, but plays the opening tween and reports UI off only when the window was
 * not already active. Accept or Cancel clears the active flag and runs its callback, and
 * Deactivate hides the window.
 */
using UnityEngine;
using System;

public class DialogueWindow : MonoBehaviour 
{
	public string textLabelName = "TextLabel";
	private UITweener tween;

	private UILabel textLabel;

	private bool active;

	private Action<object[]> acceptCallback;
	private object[] acceptArguments;
	private Action cancelCallback;

	private GameObject uGameObject;

	private void Awake()
	{
		uGameObject = gameObject;
		tween = uGameObject.GetComponent<UITweener>();

		// Needs a direct child named exactly textLabelName that carries a UILabel, or Awake fails
		// with a null reference.
		textLabel = uGameObject.transform.FindChild(textLabelName).GetComponent<UILabel>();
	}

	public void Activate(string text, Action<object[]> acceptCallback = null, object[] acceptArguments = null, Action cancelCallback = null)
	{
		gameObject.SetActive(true);
		textLabel.text = text;
		
		// Every call replaces all three, so omitted arguments clear callbacks left over from an
		// earlier opening.
		this.acceptCallback = acceptCallback;
		this.acceptArguments = acceptArguments;
		this.cancelCallback = cancelCallback;

		if(!active)
		{
			active = true;
			UIManager.TriggerActivateUI(false);

			tween.PlayForward();
		}
	}
	
	public void Deactivate()
	{
		if(active)
		{
			active = false;
			uGameObject.SetActive(false);
			UIManager.TriggerActivateUI(true);
		}
	}

	public void Accept()
	{
		UIManager.TriggerActivateUI(false);
		active = false;

		if(acceptCallback != null)
			acceptCallback(acceptArguments);
	}

	public void Cancel()
	{
		UIManager.TriggerActivateUI(false);
		active = false;
		
		if(cancelCallback != null)
			cancelCallback();
	}
}
