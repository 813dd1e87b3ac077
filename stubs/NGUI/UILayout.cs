// Stand-in for NGUI's scroll view, centring and grid (UIScrollView, UICenterOnChild, UIGrid) and UICamera.
// Nothing scrolls or renders: the grid lays its children out plainly, the rest only keeps what it is told.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	/// <summary>Scrolls back to the start in NGUI; nothing scrolls here.</summary>
	public void ResetPosition() { }
}

public class UICenterOnChild : MonoBehaviour
{
	/// <summary>The object last centred on.</summary>
	public GameObject centeredObject;

	public void CenterOn(Transform target)
	{
		centeredObject = target != null ? target.gameObject : null;
	}
}

/// <summary>Lays its active children out in one row or one column, cellWidth or cellHeight apart, in child order.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	protected void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(n * cellWidth, 0f, z)
				: new Vector3(0f, -n * cellHeight, z);
			n++;
		}
	}
}

/// <summary>Sits on a Camera object; the camera that draws (and takes input for) the UI on that object's layer.</summary>
public class UICamera : MonoBehaviour
{
	/// <summary>The active UICamera whose object is on the given layer, or null.</summary>
	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(UICamera)))
		{
			UICamera cam = (UICamera)o;
			if (cam.gameObject.layer == layer) return cam;
		}
		return null;
	}
}
