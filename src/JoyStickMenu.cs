using UnityEngine;

/// <summary>
/// Base of menus a game-pad can drive. Leaning the horizontal axis past
/// JoyStickConfig.motionSensitivity moves the selection one button left or right (once per lean)
/// and reports it through OnSelectedBtn; the 'a' button sends OnClick to the selected button.
/// </summary>
public class JoyStickMenu : MonoBehaviour
{
	public GameObject[] btns;

	private int selectedIndex;
	private bool axisHeld;

	protected virtual void Update()
	{
		if (btns == null || btns.Length == 0)
		{
			return;
		}

		float axis = Input.GetAxis("Horizontal");
		if (axis >= JoyStickConfig.motionSensitivity || axis <= -JoyStickConfig.motionSensitivity)
		{
			if (!axisHeld)
			{
				axisHeld = true;
				int index = selectedIndex + (axis > 0f ? 1 : -1);
				if (index >= 0 && index < btns.Length)
				{
					selectedIndex = index;
					OnSelectedBtn(selectedIndex);
				}
			}
		}
		else
		{
			axisHeld = false;
		}

		if (Input.GetKeyDown(JoyStickConfig.a) && btns[selectedIndex] != null)
		{
			btns[selectedIndex].SendMessage("OnClick");
		}
	}

	/// <summary>
	/// Called with the newly selected button's index.
	/// </summary>
	public virtual void OnSelectedBtn(int index)
	{
	}
}
