using UnityEngine;

/// <summary>
/// Env sound handler.
/// Plays different environmental sounds, depening on the enviroment.
/// </summary>
public class EnvSoundHandler : MonoBehaviour
{
    // If the environment is arctic, the wind will be set
    public bool arcticEnv = false;

    // Loop Sound ID is there to restore self
    private string articLoopId = string.Empty;
    /// <summary>
    /// The loop is only started when both the sound system and its manager exist; otherwise the id
    /// stays empty and OnDestroy has nothing to stop.
    /// </summary>
    private void Start()
    {

        if (arcticEnv)
        {
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                articLoopId = SoundSystem.Instance.SoundManager.StartSoundLoop("Env_ArcticWind");
                SoundSystem.Instance.SoundManager.ChangeSoundLoopProperty(articLoopId, false, SoundManager.SoundProperty.VOLUME, 0.6F);
                SoundSystem.Instance.SoundManager.ChangeSoundLoopProperty(articLoopId, false, SoundManager.SoundProperty.PITCH, 0.5f);
            }
        }
    }

    private void OnDestroy()
    {
        if (arcticEnv)
        {
            // An empty id means no loop was started, so there is nothing to stop.
            if (articLoopId != string.Empty)
            {
                if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                {
                    SoundSystem.Instance.SoundManager.StopSoundLoop(articLoopId);
                }
                // Cleared even when the sound system is gone, so a second call never tries to stop
                // the same loop.
                articLoopId = string.Empty;
            }
        }
    }

}
