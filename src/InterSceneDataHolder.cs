using UnityEngine;

//holds the data we make after our loading screen tutorial.

//Obsolete CODE
public class InterSceneDataHolder : MonoBehaviour {

	/// <summary>
	/// Nothing shown reads this curve.
	/// </summary>
	public AnimationCurve masterSceneAnimationCurve;
}
