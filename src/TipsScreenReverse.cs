/*
 * On enable during a new run, hides the transition camera and replays the tip TipsScreen last
 * stored, then hides the tip screen when its tween ends.
 */
using UnityEngine;

public class TipsScreenReverse : MonoBehaviour {

	public GameObject tipsScreen;
	public GameObject transitionCamera;
	public UILabel	tipLabel;

	private UITweener 	tween;
	
	// Use this for initialization
	void Awake () {
		tween = tipsScreen.GetComponent<UITweener>();
	}
	
	private void OnEnable() {
		
		if(PlayerProgressionKeeper.Instance.NewRun) {
		
			transitionCamera.SetActive(false);
			tipsScreen.SetActive(true);	
			
			tipLabel.text 	= UIUtility.NguiLocalize("tip_" + PlayerProgressionKeeper.Instance.LastTipShown);
			tween.ResetToBeginning();
			
			tween.PlayForward();
		
		}
	}
	
	public void OnTweenEnd(){
		tipsScreen.SetActive(false);
	}
}
