using UnityEngine;

/// <summary>
/// Gun sound handler.
/// Plays different gun sounds, depening on the gun states, overheat and boost status.
/// </summary>
public class GunSoundHandler : MonoBehaviour
{
    // the time between cosecutive bullet firings
    public float rateOfFire;
    // overheat level above which the steam and the pitch drop are applied
    public float overheatingRatio;


    /// <summary>
    /// Set by StartFire and cleared by StopFire; the boost handlers only swap the loop while this
    /// is true.
    /// </summary>
    private bool shooting;
    // prevents trackin down the overheating in few frames
    private bool overheated;
    // true while the weapon potency boost is active
    private bool potent;

    // timer for delay calculation
    private float timer;

    /// <summary>
    /// Last value from OnGatlingOverHeatChange; the Negate sound needs it to be exactly 1.
    /// </summary>
    private float overheatlevel;

    private SoundManager soundManager;
    // true once Start has cached the sound manager
    private bool started;
    private float gatlingPitch = 1;


    // the looped sound played when the gun overheats
    private string gatlingOverheatSteamSoundId = string.Empty;

    // the looped sound played when the gun shoots
    private string gatlingShootingLoop = string.Empty;

    // the timer id of the gun start sound
    private string gatlingStartSoundId = string.Empty;

    /// <summary>
    /// Booster.Instance must exist before this object is enabled, because it is dereferenced here
    /// without a null check.
    /// </summary>
    private void OnEnable()
    {
        // Subscribe to events
        WeaponEventManager.OnGatlingStartCommand += OnGatlingStartCommand;
        WeaponEventManager.OnGatlingStartFiring += StartFire;
        WeaponEventManager.OnGatlingStopFiring += StopFire;
        WeaponEventManager.OnGatlingOverheatChange += OnGatlingOverHeatChange;
        UIManager.OnGatlingOverheated += OnGatlingOverheated;
        Booster.Instance.OnWeaponPotencyBoostStart += OnWeaponPotencyBoostStart;
        Booster.Instance.OnWeaponPotencyBoostEnd += OnWeaponPotencyBoostEnd;
        // Death Event, just to stop the looping sound when the player gets killed instead of getting overheated 
        WarfareEventManager.OnPlayerKilled += OnPlayerKilled;
        // Start runs only once, so a re-enabled component caches the sound manager again here
        if (started)
        {
            soundManager = SoundSystem.Instance.SoundManager;
        }
    }

    private void Start()
    {
        // Cached in Start, so events arriving between OnEnable and Start find it null and play
        // nothing.
        soundManager = SoundSystem.Instance.SoundManager;
        started = true;
    }

    private void OnPlayerKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
    {
        // short out if the gun overheated and the player got killed before
        if (soundManager != null && gatlingOverheatSteamSoundId != string.Empty)
        {
            soundManager.StopSoundLoop(gatlingOverheatSteamSoundId);
            gatlingOverheatSteamSoundId = string.Empty;
            // Resetting the flag lets the next overheat start a fresh steam loop instead of being
            // ignored.
            overheated = false; 
        }
    }

    private void OnDisable()
    {
        // Remove subscriptions
        WeaponEventManager.OnGatlingStartCommand -= OnGatlingStartCommand;
        WeaponEventManager.OnGatlingStartFiring -= StartFire;
        WeaponEventManager.OnGatlingStopFiring -= StopFire;
        WeaponEventManager.OnGatlingOverheatChange -= OnGatlingOverHeatChange;
        UIManager.OnGatlingOverheated -= OnGatlingOverheated;
        Booster.Instance.OnWeaponPotencyBoostStart -= OnWeaponPotencyBoostStart;
        Booster.Instance.OnWeaponPotencyBoostEnd -= OnWeaponPotencyBoostEnd;
        WarfareEventManager.OnPlayerKilled -= OnPlayerKilled;
        // Dropping the reference makes every handler skip sound calls until the component is enabled again.
        soundManager = null;
    }
    private void OnWeaponPotencyBoostEnd(float enhancement)
    {
        potent = false;
        // in case the gun is still shooting after the boost end, the looping sound is changed to regular gatling sound
        if (shooting)
        {
            if (gatlingShootingLoop != string.Empty && soundManager != null)
            {
                soundManager.StopSoundLoop(gatlingShootingLoop);
            }
            if (soundManager != null)
            {
                // Loops are swapped by stopping the old one first, so only one shooting loop is
                // ever tracked by id.
                gatlingShootingLoop = SoundSystem.Instance.SoundManager.StartSoundLoop("Gatling_Loop");
            }
        }
    }

    private void OnWeaponPotencyBoostStart(float enhancement, float duration)
    {
        potent = true;
        // in case the gun is shooting when the boost starts, the looping sound is changed to potent gatling sound
        if (shooting)
        {
            if (gatlingShootingLoop != string.Empty && soundManager != null)
            {
                soundManager.StopSoundLoop(gatlingShootingLoop);
            }
            if (soundManager != null)
            {
                gatlingShootingLoop = soundManager.StartSoundLoop("Potent_Gatling_Loop");
            }
        }
    }

    private void OnGatlingStartCommand()
    {
        // this is because the game checks to resovle the braking state before the player gets a change to push the triger
        // so first play the sound and then check for the trigger condition is used
        if (soundManager != null)
        {
            // The trigger click always plays first; the overheat check decides only whether Negate
            // follows it.
            soundManager.PlaySound("Gatling_Trigger", 1);
        }
        // the negate sound gets played when the gun is still spinning from the very beginning of an overheat process
        if (overheated && overheatlevel == 1f && soundManager != null)
        {
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("Negate", 1);
            }
        }
    }

    private void OnGatlingOverheated()
    {
        // Gun overheat sound
        if (soundManager != null)
        {
            soundManager.PlaySound("Gatling_Overheat", 1);
        }
        // gun overheat protocol (steam + state of gun related)
        if (!overheated)
        {
            if (soundManager != null)
            {
                gatlingOverheatSteamSoundId = soundManager.StartSoundLoop("Gatling_Steam");
            }
            overheated = true;
        }
    }

    private void OnGatlingOverHeatChange(float percentage)
    {
        // Store the overheat level to track the Negate sound
        overheatlevel = percentage;


        // during the spin down proccess a decrease in the pitch is observed
        if (percentage > overheatingRatio)
        {
            // Above the ratio the pitch falls off as a curve. With ratio 0.5 and a percentage of
            // 1, the pitch is 1 + 1 × (0.5 − 1) = 0.5.
            gatlingPitch = 1 + percentage * (overheatingRatio - percentage);
        }
        else
        {
            gatlingPitch = 1;
        }
        // In the important point of overheating the gun looping sound pitch drops
        if (gatlingShootingLoop != string.Empty && soundManager != null)
        {
            soundManager.ChangeSoundLoopProperty(gatlingShootingLoop, false, SoundManager.SoundProperty.PITCH, gatlingPitch);
        }
        if (overheated)
        {
            // Cooling back under the ratio ends the overheat state and stops the steam loop.
            if (percentage < overheatingRatio)
            {
                if (gatlingOverheatSteamSoundId != string.Empty)
                {
                    if (soundManager != null)
                    {
                        soundManager.StopSoundLoop(gatlingOverheatSteamSoundId);
                    }
                    gatlingOverheatSteamSoundId = string.Empty;
                }
                overheated = false;
            }
            else
            {
                // Gun overheat smoke volume = (Current ratio - the ratio when the player gets the chance to fire again) * 2
                // this line is for the gun overheat process, during the spin up process
                if (gatlingOverheatSteamSoundId != null && soundManager != null)
                {
                    // Steam volume grows with heat above the ratio. With ratio 0.5 and a
                    // percentage of 0.8, the volume is 0.6, and at 1 it is 1.0.
                    soundManager.ChangeSoundLoopProperty(gatlingOverheatSteamSoundId, false, SoundManager.SoundProperty.VOLUME, (percentage - overheatingRatio) * 2);
                }
            }
        }
    }

    private void StopFire()
    {
        if (shooting)
        {
            if (soundManager != null)
            {
                soundManager.StopSoundLoop(gatlingShootingLoop);
            }

            // Cleared so that a later start-sound callback can start a new loop.
            gatlingShootingLoop = string.Empty;

            if (soundManager != null)
            {
                soundManager.PlaySound("Gatling_SpinDown", 1);
            }

            shooting = false;
        }
    }

    private void OnGatlingStartSoundEnd(string id)
    {


        //if the gun fire sound is finished, play the looping sound, paying attention to the current potency value
        if (id == this.gatlingStartSoundId && gatlingShootingLoop == string.Empty && shooting)
        {
            if (potent)
            {
                if (soundManager != null)
                {
                    gatlingShootingLoop = soundManager.StartSoundLoop("Potent_Gatling_Loop");

                }

            }
            else
            {
                if (soundManager != null)
                {
                    gatlingShootingLoop = soundManager.StartSoundLoop("Gatling_Loop");
                }
            }
        }
    }

    private void StartFire()
    {
        // sooting now, make the flag appropriately
        shooting = true;
        // The timer has zero delay, so the loop starts on the timer callback rather than in this
        // call.
        gatlingStartSoundId = TimerUtility.Instance.RegisterTimer(0f, CountdownScope.Level,
                          (s) => OnGatlingStartSoundEnd(s), null);

    }
}
