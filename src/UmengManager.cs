/*
 * Keeps its object alive across scene loads and forwards app start, pause, resume and quit to
 * Umeng analytics.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour
{
    /// <summary>
    /// Starts true so the first pause callback reports a pause; the callback flips it each time,
    /// alternating pause and resume.
    /// </summary>
    bool isPause = true;
    void Awake()
    {
        DontDestroyOnLoad (transform.gameObject);
        Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
    }

    void OnApplicationPause()
    {
        if (isPause) {
            Umeng.Analytics.onPause ();
        } else {
            Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
        }
        isPause = !isPause;
    }

    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess ();
    }
}
