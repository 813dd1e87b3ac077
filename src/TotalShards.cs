/*
 * Sets the label to Score.R3 plus R3Collected each time it is enabled.
 */
using UnityEngine;

public class TotalShards : MonoBehaviour
{
    public UILabel r3;

    private void OnEnable()
    {
        r3.text = (PlayerProgressionKeeper.Instance.Score.R3 + PlayerProgressionKeeper.Instance.R3Collected).ToString();
    }
}
