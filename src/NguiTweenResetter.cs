using UnityEngine;

/// <summary>
/// Extension of NGUI's tween functionality.
/// </summary>
public class NguiTweenResetter : MonoBehaviour
{
    /// <summary>
    /// Runs each time the object becomes active, so every show replays the tweens from their start.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < this.tweens.Length; i++)
        {
            tweens[i].ResetToBeginning();
        }
    }

    public UITweener[] tweens;
}
