using UnityEngine;

/// <summary>
/// Player sound handler.
///  Plays different sounds, depening on the player sounds
/// </summary>
public class PlayerSoundHandler : MonoBehaviour
{
    // needed for pitch management of the player engine and the wind woosh
    private float speed;
    /// <summary>
    /// Update changes no engine or wind loops until OnFirstUpdate has started them.
    /// </summary>
    private bool firstUpdateDone = false;

    // Multiple R1 can be collected at the same time and played conqruently (i.e: pitch declines to start=1 after increasing to maximum =2,5)
    // this would cause irritating sound effects. A minumum R1 collection sound interval is used in order to prevent it
    public float initialR1CollectionSoundPitch = 1f;
    public float r1PitchIncreaseWithEachCollection = 0.1f;
    public float r1MaxPitch = 2.5f;
    public float r1PitchResetTime = .5f;
    public float r1PitchDecreasePerSecondAfterReset = .5f;

    // Will be used to get if pitch increase or or decrease is needed
    private bool r1GoingUp = false;
    private float r1Pitch = 1f;
    private float lastR1CollectionTime = 0;


    /// <summary>
    /// Tracks whether the hull danger loop is running, so it starts once and stops once.
    /// </summary>
    private bool hullDangerTriggered = false;
    public float hullDangerSoundTreshold = .2f;

    private bool destroyed;

    private SoundSystem soundSystem;

    private string playerEngineId = string.Empty;

    private string windWooshId = string.Empty;

    private string reviveLoop = string.Empty;

    private string hullDangerId = string.Empty;
    private void OnEnable()
    {
        // Subscribe for events
        GamePlayEventManager.OnShipMovementAudio += OnShipMovement;
        CollectibleEventManager.OnR1Collected += OnR1Collected;
        CollectibleEventManager.OnR3Collected += OnR3Collected;
        LevelCreationEventManager.OnFirstUpdate += OnFirstUpdate;
        UIManager.OnEnemyTargeted += OnEnemyTargeted;
        UIManager.OnHitpointPartial += OnHitpointPartial;
        UIManager.OnHitpointFull += OnHitpointFull;
        UIManager.OnShieldDepleted += OnShieldDepleted;
        UIManager.OnShieldFull += OnShieldFull;
        UIManager.OnScoreMultiplierActivated += OnScoreMultiplierActivated;
        MissionManager.OnMissionCompleted += OnMissionCompleted;
        WarfareEventManager.OnPlayerDying += OnPlayerDying;
        WarfareEventManager.OnPlayerKilled += OnPlayerKilled;
        GameManager.OnPlayerRevived += OnPlayerRevived;
        GameManager.OnLevelFinished += OnLevelFinished;
        // cacce the reference to the singleton object for performance 
        soundSystem = SoundSystem.Instance;

    }



    private void OnScoreMultiplierActivated()
    {
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            soundSystem.SoundManager.PlaySound("UIScoreIncrementor", 1);
        }
    }


    /// <summary>
    /// Only blocks the per-frame loop updates in Update; event sounds still play.
    /// </summary>
    private void OnLevelFinished(bool b)
    {
        // the level is finished, just set the flag to block further sound plays
        this.destroyed = true;
    }


    private void OnMissionCompleted(Mission.MissionType missionType)
    {
        // mission complete, play sound appropriately
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            switch (missionType)
            {
                case Mission.MissionType.Scavenger:
                    soundSystem.SoundManager.PlaySound("UIMissionType1Completed", 1);
                    break;
                case Mission.MissionType.Survivor:
                    soundSystem.SoundManager.PlaySound("UIMissionType2Completed", 1);
                    break;
                case Mission.MissionType.Warlord:
                    soundSystem.SoundManager.PlaySound("UIMissionType3Completed", 1);
                    break;
            }
        }

    }

    private void OnHitpointFull()
    {
        // if the element is healed and the hull danger sound loop is running, stop the loop during healing
        if (soundSystem != null && soundSystem.SoundManager != null && this.hullDangerTriggered)
        {
            soundSystem.SoundManager.StopSoundLoop(this.hullDangerId);
            this.hullDangerId = string.Empty;
            this.hullDangerTriggered = false;
        }


    }

    private void OnPlayerRevived(bool b)
    {
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            // if the revieved event called with b=true sound returns to normal
            if (b)
            {
                float currentSpeed = RoadMaster.Instance.CurrentSpeed;
                // player engine loop gets started
                playerEngineId = soundSystem.SoundManager.StartLoopingPosition("Player_Engine", this.transform);
                // pitch is set to match the normal speed of the player
                soundSystem.SoundManager.ChangeSoundLoopProperty(playerEngineId, true, SoundManager.SoundProperty.PITCH, .5f + (currentSpeed - 120) / 100);
            }

            // revive loop sound gets turn off in any case
            if (reviveLoop != string.Empty)
            {
                soundSystem.SoundManager.StopSoundLoop(reviveLoop);
                reviveLoop = string.Empty;
            }
        }

    }

    private void OnPlayerKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
    {
        // play the shards sound and start the revive loop before the player gets a chance to restart
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            soundSystem.SoundManager.PlaySound("Player_Shards", 1);
            // The check keeps repeated kill events from starting several revive loops.
            if (reviveLoop == string.Empty)
            {
                reviveLoop = soundSystem.SoundManager.StartSoundLoop("UIRevive");
            }
        }


    }

    private void OnPlayerDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
    {
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            // stop looping sounds at player death
            if (playerEngineId != string.Empty && soundSystem.IsOnline && soundSystem.SoundManager != null)
            {
                soundSystem.SoundManager.StopLoopingPosition(playerEngineId);
                playerEngineId = string.Empty;
            }

            if (hullDangerTriggered)
            {
                soundSystem.SoundManager.StopSoundLoop(this.hullDangerId);
                this.hullDangerId = string.Empty;
                this.hullDangerTriggered = false;
            }
            // player is dying sound player
            soundSystem.SoundManager.PlaySound("UIPlayerDeath", 1);
        }
    }

    /// <summary>
    /// Plays the fly-by sound on a successful ship movement, otherwise the invalid sound
    /// </summary>
    /// <param name="positive"></param>
    /// <param name="successiful"></param>
    private void OnShipMovement(bool positive, bool successiful)
    {
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            if (successiful)
            {
                float relPosition = transform.position.x - soundSystem.SoundManager.transform.position.x;
                // Fly-by offset grows with speed. At 120 it is 0.2, and at 240 it is 0.7.
                float offset = .2f + (speed - 120) / 240;
                // The sound is chosen by which side of the sound manager the player is on.
                if (relPosition < 0)
                {
                    soundSystem.SoundManager.PlayPositionalSound("SFlyByRL", transform.position, 1, offset);
                }
                else
                {
                    soundSystem.SoundManager.PlayPositionalSound("SFlyByLR", transform.position, 1, offset);
                }
            }
            else
            {
                soundSystem.SoundManager.PlaySound("UIInvalid", 1);
            }
        }
    }

    private void OnShieldFull()
    {
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            soundSystem.SoundManager.PlaySound("UIShieldFull", 1);
        }
    }

    private void OnShieldDepleted()
    {

    }

    private void OnHitpointPartial(float f)
    {
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            // Listen the damage taken and trigger the danger loop sound if the hitpoints are below the treshold
            if (f <= hullDangerSoundTreshold)
            {
                if (!hullDangerTriggered)
                {
                    if (hullDangerId == string.Empty)
                    {
                        hullDangerId = soundSystem.SoundManager.StartSoundLoop("UIHullDanger");
                    }

                    this.hullDangerTriggered = true;
                }

                // if the hitpoint above the treshold and the sound loop going, turn it off
            }
            else if (this.hullDangerTriggered)
            {
                soundSystem.SoundManager.StopSoundLoop(this.hullDangerId);
                this.hullDangerId = string.Empty;
                this.hullDangerTriggered = false;
            }
        }
    }

    private void OnEnemyTargeted(WarfareEntity enemy, float hitpointPercentage, bool hasShield, float shieldPercentage)
    {
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            soundSystem.SoundManager.PlaySound("UIClick", 1);
        }
    }

    private void OnFirstUpdate()
    {

        // start the player engine loop upon the code execution
        if (soundSystem != null && soundSystem.SoundManager != null)
        {

            soundSystem.SoundManager.PlaySound("Player_Engine_Start", 1);

            playerEngineId = soundSystem.SoundManager.StartLoopingPosition("Player_Engine", transform);

            windWooshId = soundSystem.SoundManager.StartSoundLoop("Wind_Woosh");
            soundSystem.SoundManager.ChangeSoundLoopProperty(windWooshId, false, SoundManager.SoundProperty.VOLUME, .2f);
        }
        // The R1 pitch starts from its initial value once the level has begun.
        r1Pitch = initialR1CollectionSoundPitch;

        firstUpdateDone = true;
    }

    private void OnDisable()
    {
        // Stop loops and remove subscriptions
        SoundManager.PositionalSoundLoop located;

        // Stop loops if there is one existing and the related object is intact
        // For example: at the end of level, player engine sound loop is playing. Sound is turned off with player death event.
        // onDissable event triggers after than one by one. An attempt to stop a non-existing loop causes console exception 

        if (playerEngineId != string.Empty && soundSystem != null && soundSystem.IsOnline && soundSystem.SoundManager != null && soundSystem.SoundManager.IsPSS(playerEngineId, out located))
        {
            soundSystem.SoundManager.StopLoopingPosition(playerEngineId);
            playerEngineId = string.Empty;
        }

        // Stop loops if there is one existing and the related object is intact
        // For example: at the end of level, player engine sound loop is playing. Sound is turned off with player death event.
        // onDissable event triggers after than one by one. Attempt stop a non-existing loop causes console exception 
        if (windWooshId != string.Empty && soundSystem != null && soundSystem.IsOnline && soundSystem.SoundManager != null)
        {
            soundSystem.SoundManager.StopSoundLoop(windWooshId);
            windWooshId = string.Empty;
        }

        // Unsubscribe from Events
        GamePlayEventManager.OnShipMovementAudio -= OnShipMovement;
        CollectibleEventManager.OnR1Collected -= OnR1Collected;
        CollectibleEventManager.OnR3Collected -= OnR3Collected;
        LevelCreationEventManager.OnFirstUpdate -= OnFirstUpdate;
        UIManager.OnEnemyTargeted -= OnEnemyTargeted;
        UIManager.OnHitpointPartial -= OnHitpointPartial;
        UIManager.OnHitpointFull -= OnHitpointFull;
        UIManager.OnShieldDepleted -= OnShieldDepleted;
        UIManager.OnShieldFull -= OnShieldFull;
        UIManager.OnScoreMultiplierActivated -= OnScoreMultiplierActivated;
        MissionManager.OnMissionCompleted -= OnMissionCompleted;
        WarfareEventManager.OnPlayerDying -= OnPlayerDying;
        WarfareEventManager.OnPlayerKilled -= OnPlayerKilled;
        GameManager.OnPlayerRevived -= OnPlayerRevived;
        GameManager.OnLevelFinished -= OnLevelFinished;
    }

    private void OnR1Collected(int collectedValue)
    {
        // if R1 colecction gets started, play the sound with increasing pitch with each R1 collection upto MAX
        // keep the last collection time to track when the pitch needs to start to decline
        if (!r1GoingUp)
        {
            r1GoingUp = true;
        }
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            soundSystem.SoundManager.PlaySound("Pick_up_R1", r1Pitch);
            soundSystem.SoundManager.PlaySound("Pick_up_R1_Click", 1);
        }

        // The pitch rises by a step per pickup and is clamped at the maximum. From 1 with a step
        // of 0.1, it reaches 2.5 after 15 pickups.
        if (r1Pitch < r1MaxPitch)
        {
            r1Pitch += r1PitchIncreaseWithEachCollection;
        }
        else
        {
            r1Pitch = r1MaxPitch;
        }
        lastR1CollectionTime = Time.time;
    }

    private void OnR3Collected(int collectedValue)
    {
        if (soundSystem != null && soundSystem.SoundManager != null)
        {
            soundSystem.SoundManager.PlaySound("Pick_up_R3", 1);
        }
    }

    private void Update()
    {
        // Once no R1 has been collected for the reset time, the pitch falls at a per-second rate.
        // At 0.5 per second, it goes from 2.5 back to 1 in 3 seconds.
        if (Time.time - lastR1CollectionTime > r1PitchResetTime)
        {
            // If the collection time reduced, gradully reduce the sound pitch and reset the flags
            // sound pitch decreased gradually since r1 collection might continue and the sound ends abrupt in that case 
            if (r1GoingUp)
            {
                r1GoingUp = false;
            }
            if (r1Pitch > initialR1CollectionSoundPitch)
            {
                r1Pitch -= r1PitchDecreasePerSecondAfterReset * Time.deltaTime;
            }
            else
            {
                r1Pitch = initialR1CollectionSoundPitch;
            }
        }

        // In every frame, the engine pitch and the wind woosh loop are updated
        float tempSpeed = speed;

        if (firstUpdateDone && !this.destroyed)
        {
            tempSpeed = RoadMaster.Instance.CurrentSpeed;

            if (playerEngineId != string.Empty && soundSystem != null && soundSystem.SoundManager != null)
            {
                soundSystem.SoundManager.ChangeSoundLoopProperty(playerEngineId, true, SoundManager.SoundProperty.PITCH, .5f + (tempSpeed - 120) / 100);
            }
            if (windWooshId != string.Empty && soundSystem != null && soundSystem.SoundManager != null)
            {
                soundSystem.SoundManager.ChangeSoundLoopProperty(windWooshId, false, SoundManager.SoundProperty.VOLUME, .5f + (tempSpeed - 120) / (440 - 240));
                soundSystem.SoundManager.ChangeSoundLoopProperty(windWooshId, false, SoundManager.SoundProperty.PITCH, .8f + (tempSpeed - 120) / (440 - 240));
            }
        }
        // tempSpeed holds the current ship speed, so speed, and with it the fly-by offset, follows
        // the ship.
        speed = tempSpeed;
    }

}
