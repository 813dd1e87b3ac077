/*
 * Sets the camera's field of view once, on Awake, by reading the camera's aspect ratio and looking
 * it up on an animation curve whose x axis is aspect ratio and y axis is fov. UpdateCurve rebuilds
 * that curve with one key per control point. The control points can be ordered by aspect ratio
 * through their CompareTo, which SortList relies on.
 */
using UnityEngine;

public class DeviceFOVSettings : MonoBehaviour 
{
	public AnimationCurve animationCurve;
	public ScreenRatioFovControlPoint[] controlPoints;
	public bool isMasterScene;
	private Camera mainCamera;

	[System.Serializable]
	public class ScreenRatioFovControlPoint: System.IComparable
	{
		public string name;
		public float aspectRatio;
		public float fov;

	    /// <summary>
	    /// Orders by aspectRatio ascending: returns -1 when the other point's ratio is larger, 0
	    /// when equal, 1 when smaller; a null or non-control-point argument throws
	    /// NotSupportedException.
	    /// </summary>
	    public int CompareTo(object otherObj)
	    {
	        ScreenRatioFovControlPoint other = otherObj as ScreenRatioFovControlPoint;

	        if (other != null)
	        {
				if (other.aspectRatio > this.aspectRatio)
					return -1;
				else if (other.aspectRatio == this.aspectRatio)
					return 0;

				return 1;
	        }
	        else
	            throw new System.NotSupportedException();
	    }
	}

	void Awake()
	{
        mainCamera = gameObject.camera;
		float aspectRatio = CalculateAspectRatio();
		// The fov comes only from the curve, so an empty curve or a ratio outside its keys yields
		// whatever AnimationCurve.Evaluate returns there.
		float newFov = animationCurve.Evaluate(aspectRatio);

		mainCamera.fieldOfView = newFov;
	}

	void OnEnable()
	{

	}

	void SortList()
	{
		Sort.Quicksort(controlPoints, 0, controlPoints.Length - 1);
	}

	float CalculateAspectRatio()
	{
		return mainCamera.aspect;
	}

	public void UpdateCurve ()
	{
		animationCurve = new AnimationCurve();
		for (int i = 0; i < controlPoints.Length; i++)
		{
			animationCurve.AddKey(new Keyframe(controlPoints[i].aspectRatio, controlPoints[i].fov));
		}
	}
}
