// Stand-in for NGUI's controls (UIButton, UIToggle, UIToggledObjects, UIProgressBar, UISlider).
// They receive OnClick as NGUI's camera sends it to the object under the finger, hold their values and run
// their EventDelegate lists; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Runs onClick when clicked, unless disabled.</summary>
public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick list is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	private bool mIsEnabled = true;

	public bool isEnabled
	{
		get { return mIsEnabled && enabled; }
		set { mIsEnabled = value; }
	}

	protected void OnClick()
	{
		if (!isEnabled) return;
		UIButton before = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = before;
	}
}

/// <summary>
/// A checkbox or, with a group number, one of a set of radio buttons. Until Start, value is startsActive;
/// Start applies it and runs onChange. Switching a grouped toggle on switches the rest of its group off;
/// a grouped toggle that is on cannot be switched off by itself.
/// </summary>
public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose onChange list is running.</summary>
	public static UIToggle current;

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool mIsActive = true;
	private bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value) Set(value);
		}
	}

	protected void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	protected void OnClick()
	{
		if (enabled) value = !value;
	}

	private void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(UIToggle)))
			{
				UIToggle other = (UIToggle)o;
				if (other == this || other.group != group) continue;
				if (other.mStarted) other.Set(false);
				else other.startsActive = false;
			}
		}
		mIsActive = state;
		UIToggle before = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = before;
	}
}

/// <summary>Shows the activate objects (and hides the deactivate ones) while the toggle on this object is on.</summary>
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	protected void Awake()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
	}

	private void Toggle()
	{
		if (!enabled) return;
		bool on = UIToggle.current.value;
		foreach (GameObject go in activate) if (go != null) go.SetActive(on);
		foreach (GameObject go in deactivate) if (go != null) go.SetActive(!on);
	}
}

/// <summary>A value from 0 to 1; a change runs onChange while the bar is active and enabled.</summary>
public class UIProgressBar : MonoBehaviour
{
	/// <summary>The bar whose onChange list is running.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (!enabled || !gameObject.activeInHierarchy) return;
			UIProgressBar before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}

public class UISlider : UIProgressBar
{
	/// <summary>NGUI's older name for value.</summary>
	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}
}
