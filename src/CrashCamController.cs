/*
 * Hands rendering to crashCam: the main camera's pose and field of view are copied onto this
 * object, crashCam is tagged MainCamera and enabled, and the old camera is disabled.
 */
using UnityEngine;

public class CrashCamController : MonoBehaviour {

	public Camera crashCam;
	public Camera defaultCam;

	void OnEnable()
	{
		OnActivate(Camera.main);
	}

	void OnActivate(Camera defaultCam)
	{
		this.defaultCam = defaultCam;
		transform.position = defaultCam.transform.position;
		transform.rotation = defaultCam.transform.rotation;
		crashCam.tag = "MainCamera";
		
		crashCam.fieldOfView = defaultCam.fieldOfView;

		crashCam.enabled = true;
		defaultCam.enabled = false;
	}

}
