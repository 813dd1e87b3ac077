// Stand-in for NGUI's rect, widget and panel classes (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel).
// Nothing is drawn: widgets hold their text, colour and alpha; anchors hold their settings only.
using UnityEngine;

/// <summary>Base of widgets and panels: an alpha, and left and right anchors (settings only).</summary>
public abstract class UIRect : MonoBehaviour
{
	/// <summary>What a side is anchored to: a target transform and an offset in pixels from it.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public int absolute;
	}

	public enum AnchorUpdate
	{
		OnEnable,
		OnUpdate,
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorUpdate updateAnchors = AnchorUpdate.OnEnable;

	public abstract float alpha { get; set; }

	/// <summary>This rect's alpha times the alpha of every rect above it: 0 means nothing of it shows.</summary>
	public float finalAlpha
	{
		get
		{
			float a = alpha;
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null) return a * rect.finalAlpha;
			}
			return a;
		}
	}
}

public class UIWidget : UIRect
{
	private Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}
}

public class UILabel : UIWidget
{
	private string mText = "";

	/// <summary>The label's text; null is kept as an empty string.</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	private float mAlpha = 1f;

	/// <summary>Clip centre (x, y) and size (z, w).</summary>
	public Vector4 clipRange;
	public bool widgetsAreStatic;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>Rebuilds the panel's draw calls in NGUI; nothing is drawn here.</summary>
	public void Refresh() { }
}
