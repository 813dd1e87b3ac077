/*
 * When enabled, instantiates the assigned prefab and evaluates its InterSceneDataHolder curve at
 * the camera's aspect ratio to get a target field of view. After TransitionStart, it eases the
 * field of view there over transitionTime scaled seconds.
 */
using UnityEngine;

public class MenuFovTransition : MonoBehaviour {

	public GameObject interSceneDataHolderObject;
	public float transitionTime;
	
	private InterSceneDataHolder interSceneDataHolder;
	private FloatTimeRamp transitionRamp;
	private bool isInTransition;
	private Camera thisCamera;
	private float startingFov;
	private float targetFov;

	// Use this for initialization
	void OnEnable () {
		// This local gameObject hides the inherited property, so base.gameObject is used below to
		// reach the camera's own object.
		GameObject gameObject = Instantiate(interSceneDataHolderObject) as GameObject;
		interSceneDataHolder = gameObject.GetComponent<InterSceneDataHolder>();
		thisCamera = base.gameObject.camera;
		
		float aspectRatio = thisCamera.aspect;
		targetFov = interSceneDataHolder.masterSceneAnimationCurve.Evaluate(aspectRatio);
	}
	
	public void TransitionStart() {
		startingFov = thisCamera.fieldOfView;
		transitionRamp = new FloatTimeRamp(startingFov);
		transitionRamp.Start(targetFov, transitionTime);
		isInTransition = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (isInTransition) {
			UpdateTransition();
		}
	}
	
	private void UpdateTransition() {
		if (transitionRamp != null && !transitionRamp.Reached) {
			transitionRamp.Update(Time.deltaTime);
			thisCamera.fieldOfView = transitionRamp.Value;
		}
	}
	

}
