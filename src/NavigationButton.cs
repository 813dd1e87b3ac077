/*
 * NGUI sends OnClick on each click, which reports UI as inactive through UIManager.
 */
using UnityEngine;

public class NavigationButton : MonoBehaviour 
{

	private void OnClick()
	{
		UIManager.TriggerActivateUI(false);
	}
}
