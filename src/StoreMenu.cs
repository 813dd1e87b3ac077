/*
 * Store menu driven by the joystick: selecting a new index clicks that button and centres the
 * scroller on the button's great-grandparent transform. A repeated index or one past selectBtns is
 * ignored.
 */
using UnityEngine;

public class StoreMenu : JoyStickMenu {

	public GameObject[] selectBtns;
	public GameObject[] unselectBtns;
	private int lastIndex = -1;

	public UICenterOnChild scroller;

	void Awake(){
		scroller.enabled = true;
	}

	public override void OnSelectedBtn(int index){
		if(lastIndex!=index && index<selectBtns.Length){
		selectBtns[index].SendMessage("OnClick");

		scroller.CenterOn(btns[index].transform.parent.parent.parent);
		lastIndex = index;
		}
	}
}
