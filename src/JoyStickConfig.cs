using UnityEngine;

/// <summary>
/// Game-pad buttons read by the controls. Unity numbers a pad's buttons without naming them; the
/// numbering here is the common Xbox-style one (A 0, X 2, Y 3, left and right shoulder 4 and 5,
/// Back 6). Triggers are axes on most pads; as buttons they take 8 and 9, the plainest free
/// numbers.
/// </summary>
public static class JoyStickConfig
{
	public static KeyCode a = KeyCode.JoystickButton0;
	public static KeyCode x = KeyCode.JoystickButton2;
	public static KeyCode y = KeyCode.JoystickButton3;
	public static KeyCode ls = KeyCode.JoystickButton4;
	public static KeyCode rs = KeyCode.JoystickButton5;
	public static KeyCode back = KeyCode.JoystickButton6;
	public static KeyCode lt = KeyCode.JoystickButton8;
	public static KeyCode rt = KeyCode.JoystickButton9;

	/// <summary>
	/// How far the horizontal axis must lean (0 to 1) to count as a move; half way is taken.
	/// </summary>
	public static float motionSensitivity = 0.5f;
}
