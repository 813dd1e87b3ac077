/*
 * Shows a message with a tween. When OnTweenEnd is called, it passes the stored arguments to an
 * optional callback.
 */
using UnityEngine;
using System;

public class InfoWindow : MonoBehaviour 
{
	public string textLabelName = "TextLabel";

	private UITweener tween;

	private UILabel textLabel;

	private Action<object[]> endTweenCallback;
	private object[] args;

	private GameObject uGameObject;

	private void Awake()
	{
		uGameObject = gameObject;
		tween = uGameObject.GetComponent<UITweener>();

		textLabel = uGameObject.transform.FindChild(textLabelName).GetComponent<UILabel>();
	}

	public void Activate(string text, Action<object[]> endTweenCallback = null, object[] args = null)
	{
		gameObject.SetActive(true);
		this.endTweenCallback = endTweenCallback;
		this.args = args;

		textLabel.text = text;
		// Resetting first makes a repeated Activate replay the tween from its start.
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	
	public void Deactivate()
	{
		// uGameObject is set only in Awake, so this guards a window that has never woken.
		if(uGameObject != null)
			uGameObject.SetActive(false);
	}

	public void OnTweenEnd()
	{
		if(endTweenCallback != null)
			endTweenCallback(args);
	}
}
