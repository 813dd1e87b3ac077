/*
 * Creates the tutorial's on-screen aids when the tutorial starts and destroys them when it
 * completes. OnTutorialStarted loads three prefabs from Resources by name. It instantiates them
 * under the main camera, this object and the 3D HUD base, each at unit scale and the given local
 * pose. OnTutorialEnded destroys all three instances.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	
	public string tutorialUiPrefabName;
	public string tutorialHandPrefabName;
	public string tutorialShielArrowPrefabName;
	public Transform mainCamera;
	public Vector3 tutorialHandLocalPosition;
	public Vector3 tutorialHandLocalRotation;
	public Transform hud3dBase;
	
	private GameObject tutorialUIAsset;
	private GameObject tutorialUI;
	
	private GameObject tutorialHandAsset;
	private GameObject tutorialHand;

	private GameObject tutorialShielArrowAsset;
	private GameObject tutorialShielArrow;

	private void OnEnable() {
		GameManager.OnTutorialStarted += OnTutorialStarted;
		GameManager.OnTutorialCompleted += OnTutorialEnded;
	}
	
	private void OnDisable() {
		GameManager.OnTutorialStarted -= OnTutorialStarted;
		GameManager.OnTutorialCompleted -= OnTutorialEnded;
	}

	private void OnTutorialStarted(){
		// Resources.Load returns null for a name not found under a Resources folder, and
		// Instantiate then throws, so each prefab name must match an asset.
		tutorialHandAsset 	= Resources.Load<GameObject>(tutorialHandPrefabName);
		tutorialHand 		= Instantiate(tutorialHandAsset) as GameObject;
		tutorialHand.transform.parent = mainCamera;
		tutorialHand.transform.localScale = Vector3.one;
		tutorialHand.transform.localPosition = tutorialHandLocalPosition;
		// Position and rotation are local to the camera, so the hand follows the view.
		tutorialHand.transform.localEulerAngles = tutorialHandLocalRotation;
		
		tutorialUIAsset 	= Resources.Load<GameObject>(tutorialUiPrefabName);
		tutorialUI 			= Instantiate(tutorialUIAsset) as GameObject;
		tutorialUI.transform.parent = transform;
		tutorialUI.transform.localScale = Vector3.one;
		tutorialUI.transform.localPosition = Vector3.zero;

		tutorialShielArrowAsset 	= Resources.Load<GameObject>(tutorialShielArrowPrefabName);
		tutorialShielArrow			= Instantiate(tutorialShielArrowAsset) as GameObject;
		tutorialShielArrow.transform.parent = hud3dBase;
		tutorialShielArrow.transform.localScale = Vector3.one;
		tutorialShielArrow.transform.localPosition = Vector3.zero;
	}
	
	private void OnTutorialEnded(){
		Destroy(tutorialHand);
		Destroy(tutorialUI);
		Destroy(tutorialShielArrow);
	}

}
