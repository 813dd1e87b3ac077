using UnityEngine;

/// <summary>
/// Camera fx controller.
/// For handling bloom effect, it receives the informaton in player preferrances on start
/// </summary>
public class CameraFxController : MonoBehaviour
{

    void OnEnable()
    {

        // Read only on enable, so a change to the setting takes effect the next time the camera is
        // enabled.
        if (PlayerPreferences.Instance.Data.BloomOn)
        {
            GetComponent<FastBloom>().enabled = true;
        }
        else
        {
            GetComponent<FastBloom>().enabled = false;
        }

    }

}
