/*
 * Shows a random localized tip with a tween on return to the main menu and on each new run. It
 * stores the tip index in PlayerProgressionKeeper so TipsScreenReverse can show the same tip.
 */
using UnityEngine;

public class TipsScreen : MonoBehaviour {
	
	public int numberOfTips;
	
	public GameObject tipsScreen;
	public UILabel	tipLabel;

	private UITweener 	tween;

	private void Awake(){
		
		tween = tipsScreen.GetComponent<UITweener>();
		
	}
	
	private void OnEnable() {
     	tipsScreen.SetActive(false);	
     	
     	GameManager.OnReturnToMainMenu +=  OnShowTips;
     	GameManager.OnNewRun +=  OnShowTips;
	}
	
	private void OnDisable() {
		GameManager.OnReturnToMainMenu -=  OnShowTips;
		GameManager.OnNewRun -=  OnShowTips;
	}

	private void OnShowTips(){
		
		tipsScreen.SetActive(true);

		int tip = MathUtility.NextRandom(0,numberOfTips);
		
		tipLabel.text 	= UIUtility.NguiLocalize("tip_" + tip);
		
		PlayerProgressionKeeper.Instance.LastTipShown = tip;
		
		tween.ResetToBeginning();
		
		tween.PlayForward();
	}
}
