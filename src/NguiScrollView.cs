/*
 * Keeps the panel static except while child tweens run, tracking the running tweens by id.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIPanel))]
public class NguiScrollView : MonoBehaviour 
{
	private UIScrollView view;
	private UIPanel panel;

	private HashSet<int> activeChildrenTweens;

	private void Awake()
	{
		view = gameObject.GetComponent<UIScrollView>();
		panel = gameObject.GetComponent<UIPanel>();

		activeChildrenTweens = new HashSet<int>();
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
		activeChildrenTweens.Clear();
	}
	
	public void TweenActive(bool active, int id)
	{
		if(active)
		{
			panel.widgetsAreStatic = false;
			// The HashSet keeps one entry per id. For example, adding 3 and 5 and then removing 3
			// leaves a count of 1, so the panel stays non-static until 5 is removed.
			activeChildrenTweens.Add(id);
		}
		else
		{
			activeChildrenTweens.Remove(id);

			if(activeChildrenTweens.Count == 0)
				panel.widgetsAreStatic = true;
		}
	}

	public void Refresh()
	{
		panel.Refresh();
	}

	public void SetStatic(bool state)
	{
		panel.widgetsAreStatic = state;
	}
}
