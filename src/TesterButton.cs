/*
 * Requests a test data refresh from GameManager and colours the button background: the waiting
 * colour on request, then the success or failure colour when the progression event reports back.
 */
using UnityEngine;

public class TesterButton : MonoBehaviour 
{
	public UISprite buttonBackground;

	public Color waitingResponseColor;
	public Color successResponseColor;
	public Color failedResponseColor;

	private void OnEnable()
	{
		// Subscribed only while enabled, so a reply that arrives after disabling leaves the
		// waiting colour.
		GameManager.OnProgressionChanged += OnProgressionChanged;
	}

	private void OnDisable()
	{
		GameManager.OnProgressionChanged -= OnProgressionChanged;
	}

	public void RefreshTestData()
	{
		buttonBackground.color = waitingResponseColor;
		GameManager.TriggerRefreshTestData();
	}

	private void OnProgressionChanged(bool success)
	{
		if(success)
		{
			buttonBackground.color = successResponseColor;
		}
		else
		{
			buttonBackground.color = failedResponseColor;
		}
	}
}
