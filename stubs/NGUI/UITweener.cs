// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenColor) and UIPlayTween.
// A tween runs while its component is enabled: playing enables it; at the end of a Once tween it disables
// itself, then runs onFinished. Easing is linear.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
	}

	/// <summary>The tween whose finished callbacks are running.</summary>
	public static UITweener current;

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	/// <summary>Runs on real time, so it still plays while the game is paused (timeScale 0).</summary>
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mFactor;
	private int mDirection = 1;
	private bool mStarted;
	private float mStartTime;
	private float mLastRealTime = -1f;

	/// <summary>Where the tween is, from 0 (from) to 1 (to).</summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Plays towards `to` (forward) or back towards `from`, from where the tween is now.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction and applies it; the delay will run again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0 ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Applies the tween's value at the given factor.</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected void OnDisable()
	{
		mLastRealTime = -1f;
	}

	protected void Update()
	{
		float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		float delta;
		if (ignoreTimeScale)
		{
			// The first frame after enabling only applies the current value.
			delta = mLastRealTime < 0f ? 0f : now - mLastRealTime;
			mLastRealTime = now;
		}
		else
		{
			delta = Time.deltaTime;
		}

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = now + delay;
		}
		if (now < mStartTime) return;

		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		mFactor = Mathf.Clamp01(mFactor);

		bool finished = style == Style.Once && (duration <= 0f || (mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f));
		Sample(mFactor, finished);
		if (finished)
		{
			enabled = false;
			UITweener before = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = before;
		}
	}
}

/// <summary>Fades the UIWidget or UIPanel on the same object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = from + (to - from) * factor;
	}
}

/// <summary>Moves the object's local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

/// <summary>Scales the object's local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

/// <summary>Changes the colour of the UIWidget on the same object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = from * (1f - factor) + to * factor;
	}
}

/// <summary>
/// Plays every UITweener on tweenTarget (this object when unset), and on its children when
/// includeChildren is set; onFinished runs when all of them have finished. A click on the object plays it
/// forward when playOnClick is set, as NGUI's default click trigger does.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public bool includeChildren;
	public bool resetOnPlay;
	public bool playOnClick = true;
	/// <summary>Activates an inactive target before playing (else an inactive target is not played).</summary>
	public bool enableThenPlay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private List<UITweener> mPlaying = new List<UITweener>();

	protected void OnClick()
	{
		if (playOnClick && enabled) Play(true);
	}

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy)
		{
			if (!enableThenPlay) return;
			go.SetActive(true);
		}
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		mPlaying.Clear();
		foreach (UITweener tween in tweens)
		{
			mPlaying.Add(tween);
			tween.Play(forward);
			if (resetOnPlay) tween.ResetToBeginning();
			EventDelegate.Add(tween.onFinished, OnTweenFinished);
		}
	}

	private void OnTweenFinished()
	{
		if (!mPlaying.Remove(UITweener.current) || mPlaying.Count > 0) return;
		EventDelegate.Execute(onFinished);
	}
}
