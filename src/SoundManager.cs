using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class registers each individual positional sound which is playing, and continuely adjusts
/// their volume as they change. This class also spawns and deactivated AudioSource's.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Source asset; Awake instantiates a copy of it as a child, and all lookups go through that
    /// copy (soundClipDB).
    /// </summary>
    public SoundClipDatabase soundClipDatabase;

    /// <summary>
    /// Distance in meters from the sound source, where volume would be full.
    /// </summary>
    public float soundAttenuationStartDistance;

    /// <summary>
    /// How much more is added to attenuation start distance to give total range of attenuation start to end.
    /// </summary>
    public float soundAttenuationSize;

    /// <summary>
    /// Distnace in meters from the sound source, where the audio would be played 100% in the source's position
    /// (as sound is 3D and is subject to stereo panning).
    /// </summary>
    public float stereoImageSize;

    /// <summary>
    /// How much is added to stereo image distance to give total range.
    /// </summary>
    public float stereoImageStartDistance;

    /// <summary>
    /// Global modifier to turn up or down the panning amount being calculated for positional sounds.
    /// </summary>
    public float panModifier;

    /// <summary>
    /// Global volume modifier that is used to scale 1 to be max volume. Max volume is 1f.
    /// </summary>
    public float volumeModifier;

    /// <summary>
    /// Fixed size of the channel pool, read once in InitSoundSystem. When every channel is busy,
    /// new sounds are dropped rather than queued.
    /// </summary>
    public int soundChannelCount;

    /// <summary>
    /// We don't want sounds to stop and start suddenly (when game is paused for instance)
    /// this is the amount of volume that that is taken off per second from the AudioListener's total sound
    /// </summary>
    public float soundLevelChangeModifier;

    /// <summary>
    /// How quickly the sound's pitch changes in positional sounds that are constantly updating.
    /// </summary>
    public float pitchChangeModifier;

    /// <summary>
    /// Enables debug mode. Keeps track of the number of positional sounds.
    /// </summary>
    public bool debugMode;
    /// <summary>
    /// When set, the manager re-parents itself under Camera.main every time the main camera
    /// changes, so distance and pan are measured from that camera.
    /// </summary>
    public bool autoStick;
    /// <summary>
    /// Used only when autoStick is off. The manager is re-parented under this camera every frame.
    /// </summary>
    public Camera manualStickCam;

    /// <summary>
    /// Set by the first manager to wake. Any later instance logs an error and removes its own
    /// component.
    /// </summary>
    private static SoundManager soundManagerInstance;

    private AudioSource[] soundChannels;
    private GameObject[] channelObjects;
    
    /// <summary>
    /// Loops that follow a Transform. UpdatePositionalLoops recomputes their volume, pan and pitch
    /// every frame.
    /// </summary>
    [HideInInspector]
    public List<PositionalSoundLoop> positionalSoundSources;

    /// <summary>
    /// Plain loops that have no position. They keep the volume they were started or last set with.
    /// </summary>
    [HideInInspector]
    public List<SoundLoopSource> normalSoundLoops;

    public delegate void OnCompressionEvent(string id);

    /// <summary>
    /// Raised when a sound whose database entry is flagged as compressed starts. The id is the loop
    /// id for loops, or a timer id for one-shot sounds.
    /// </summary>
    public event OnCompressionEvent OnCompressionStart;
    /// <summary>
    /// Raised with the same id that was passed to OnCompressionStart: when a loop stops, or when a
    /// one-shot sound's timer runs out.
    /// </summary>
    public event OnCompressionEvent OnCompressionEnd;
    
    /// <summary>
    /// Listener volume converted back to the 0 to 1 scale of the user setting. Example: volume 0.4
    /// with volumeModifier 0.8 gives 0.5. When the modifier is 0 or less, the raw volume is
    /// returned to avoid dividing by zero.
    /// </summary>
    public float MasterSoundEffectLevel
    {
        get
        {
            return volumeModifier > 0 ? AudioListener.volume / volumeModifier : AudioListener.volume;
        }
    }

    public SoundScope currentScope;
    private Camera cameraToFollow;

    private bool isSoundEffectsMuted;
    private bool isPaused;
    private float previousSoundLevel;
    private SoundClipDatabase soundClipDB;
    /// <summary>
    /// Loop id of the slider feedback sound, or empty when that sound is not playing. Update only
    /// runs the stop timer while this is set.
    /// </summary>
    private string sliderId = string.Empty;

    private AudioListener audioListener;
    private bool isBeingDestroyed;

    public enum SoundProperty
    {
        VOLUME,
        PAN,
        PITCH
    }

    /// <summary>
    /// This should be the ID of the action level menu volume indicator sound
    /// </summary>
    public string volumeChangeIndicatorKey = "UISlider";

    [HideInInspector]
    public List<string> soundListToBeTracked;
    /// <summary>
    /// Keyed by sound name, so only one callback can wait on a given sound at a time.
    /// </summary>
    private Dictionary<string, IdWithCallback> trackedCallbacks;
    /// <summary>
    /// Channels paused by a level pause. DisableUnusedChannels skips them so they are not reset
    /// while silent.
    /// </summary>
    private List<AudioSource> pausedChannels;
    /// <summary>
    /// Level that UpdateSoundRoll moves AudioListener.volume towards, already multiplied by
    /// volumeModifier.
    /// </summary>
    private float targetSoundEffectLevel = 1f;

    private List<string> soundsInUse;

    public class SoundLoopSource
    {
        public string id;
        public string name;
        /// <summary>
        /// Index into soundChannels; -1 until assigned.
        /// </summary>
        public int loopChannel = -1;

        public SoundLoopSource(int loopChannel,string name)
        {
            id = LanverenUtility.GenerateId();
            this.name = name;
            this.loopChannel = loopChannel;
        }
    }

    public class PositionalSoundLoop
    {
        public string id;
        public int positionalSoundChannel;
        /// <summary>
        /// Target pitch only. The channel's actual pitch is stepped towards it each frame.
        /// </summary>
        public float positionalSoundPitch;
        public string positionalSoundName;
        public Transform attachedTransform;

        public PositionalSoundLoop(int positionalSoundChannel, string audioKeyword, Transform attachedTransform)
        {
            id = LanverenUtility.GenerateId();
            positionalSoundName = audioKeyword;
            positionalSoundPitch = 1;
            this.positionalSoundChannel = positionalSoundChannel;
            this.attachedTransform = attachedTransform;
        }
    }

    public class IdWithCallback
    {
        public string id;
        public Action<string> callback;
    }

    #region Monobehaviour Methods
    /// <summary>
    /// The debug list is created only when debugMode is on. Every later use checks debugMode first,
    /// so it must not be switched on after enabling.
    /// </summary>
    private void OnEnable()
    {
        GameManager.OnLevelPaused += OnLevelPaused;
        GameManager.OnLevelStarted += OnLevelStarted;
        GameManager.OnPlayerRevived += OnPlayerRevived;
        GameManager.OnReturnToMainMenu += OnReturnToMainMenu;
        GameManager.OnNewRun += OnNewRun;

        UIManager.OnStartActionLevelAnimationEnded += OnStartActionLevelAnimationEnded;
        UIManager.OnSoundVolumeChanged += OnSoundVolumeChanged;

        if (debugMode)
        {
            soundsInUse = new List<string>();
        }
    }

    void OnStartActionLevelAnimationEnded()
    {
        DestroyEveryThing();
    }

    void OnNewRun()
    {
        DestroyEveryThing();
    }

    void OnReturnToMainMenu()
    {
        DestroyEveryThing();
    }

    /// <summary>
    /// The flag stops the same GameObject being queued for Destroy more than once when several
    /// events fire in one frame.
    /// </summary>
    private void DestroyEveryThing()
    {
        if (!isBeingDestroyed)
        {
            Destroy(gameObject);

            isBeingDestroyed = true;
        }
    }

    /// <summary>
    /// The mute state is applied first, so a value that arrives while muted does not change the
    /// target level and does not play the indicator sound.
    /// </summary>
    private void OnSoundVolumeChanged(bool on, float val)
    {
        MuteSound(!on);

        if (val != AudioListener.volume && !isSoundEffectsMuted)
        {
            ChangeSoundLevel(val);

            // The indicator loop is started only once per drag. Later changes just push back its
            // stop time, and SliderDisableTimer stops it 0.2 s after the last change.
            if (sliderId == string.Empty)
            {
                sliderId = StartSoundLoop(volumeChangeIndicatorKey);
            }
            
            lastSliderTrigger = Time.time;
        }
    }

    private void OnPlayerRevived(bool revived)
    {
        if (revived)
        {
            if (pausedChannels != null)
            {
                // Resumes only the channels the pause held back. The list is cleared afterwards so
                // the next pause starts fresh.
                for (int i = pausedChannels.Count - 1; i > -1; i--)
                {
                    pausedChannels[i].Play();
                }

                pausedChannels.Clear();
            }
        }
        else
        {
            // When there is no revive, every channel is stopped, whatever its scope, and the scope
            // switches to MENU.
            for (int i = soundChannels.Length - 1; i > -1; i--)
            {
                soundChannels[i].loop = false;
                soundChannels[i].Stop();
            }

            if (pausedChannels != null)
            {
                pausedChannels.Clear();
            }

            currentScope = SoundScope.MENU;
        }
    }

    private void TriggerCompression(string id)
    {
        if (OnCompressionStart != null)
        {
            OnCompressionStart(id);
        }
    }

    private void EndCompression(string id)
    {
        if (OnCompressionEnd != null)
        {
            OnCompressionEnd(id);
        }
    }

    /// <summary>
    /// Pausing touches only LEVEL-scope sounds, so menu sounds keep playing during a pause. The
    /// list is rebuilt on every pause.
    /// </summary>
    private void PauseSoundChannels(bool pause)
    {
        if (pause)
        {
            pausedChannels = new List<AudioSource>();

            for (int i = 0; i < soundChannels.Length; i++)
            {
                AudioSource source = soundChannels[i];

                if (source.isPlaying)
                {
                    // Assumes every playing clip has a holder in the database; a clip with no
                    // entry would fail here.
                    AudioClipHolder holder = soundClipDB.GetHolderFromClipName(source.clip.name);

                    if (holder.soundScope == SoundScope.LEVEL)
                    {
                        source.Pause();

                        pausedChannels.Add(source);
                    }
                }
            }

            currentScope = SoundScope.MENU;
        }
        else
        {
            // Resumed in reverse order and removed as they go, which leaves the list empty for
            // DisableUnusedChannels.
            if (pausedChannels != null && pausedChannels.Count > 0)
            {
                for (int i = pausedChannels.Count - 1; i > -1; i--)
                {
                    pausedChannels[i].Play();
                    pausedChannels.RemoveAt(i);
                }
            }

            currentScope = SoundScope.LEVEL;
        }
    }

    private void OnLevelStarted()
    {
        currentScope = SoundScope.LEVEL;
    }

    private void OnLevelPaused(bool b, bool t)
    {
        isPaused = b;

        PauseSoundChannels(b);
    }

    private void OnDisable()
    {
        GameManager.OnLevelPaused -= OnLevelPaused;
        GameManager.OnLevelStarted -= OnLevelStarted;
        GameManager.OnPlayerRevived -= OnPlayerRevived;
        UIManager.OnSoundVolumeChanged -= OnSoundVolumeChanged;
        GameManager.OnReturnToMainMenu -= OnReturnToMainMenu;
        GameManager.OnNewRun -= OnNewRun;
        UIManager.OnStartActionLevelAnimationEnded -= OnStartActionLevelAnimationEnded;

        // Tears down the pool and the database copy. Buffers are set to null so per-frame code
        // that checks for null stops touching them.
        Destroy(soundClipDB);
        soundClipDatabase = null;

        for (int i = channelObjects.Length - 1; i > -1; i--)
        {
            Destroy(channelObjects[i]);
            channelObjects[i] = null;
        }

        soundChannels = null;
        channelVolumes = null;
        channelObjects = null;
        positionalSoundSources = null;
        normalSoundLoops = null;
        fadeOutList = null;
        pausedChannels = null;
    }

    private void Awake()
    {
        if (soundManagerInstance == null)
        {
            soundManagerInstance = this;

            // Give SoundSystem the reference to this so they can talk.
            SoundSystem.Instance.SetSoundManager(this);

            if (soundClipDatabase != null)
            {
                // The copy is parented under this object so it is destroyed along with the
                // manager.
                soundClipDB = Instantiate(soundClipDatabase) as SoundClipDatabase;

                soundClipDB.name = "_SoundDatabase";

                soundClipDB.transform.parent = transform;
            }

            InitSoundSystem();
        }
        else
        {
            DebugWrapper.LogError("[SoundManager] There can be only one. SoundManager is on " + soundManagerInstance.gameObject.name + " , destroying this instance ");

            // Removes only this component; its GameObject stays.
            Destroy(this);
        }
    }

    void InitSoundSystem()
    {
        soundChannels = new AudioSource[soundChannelCount];
        channelObjects = new GameObject[soundChannelCount];
        channelVolumes = new float[soundChannelCount];
        positionalSoundSources = new List<PositionalSoundLoop>();
        normalSoundLoops = new List<SoundLoopSource>();

        // Every channel starts inactive. Being inactive is what marks a channel as free for
        // GetNextFreeChannel.
        for (int i = 0; i < soundChannelCount; i++)
        {
            channelObjects[i] = new GameObject();

            channelObjects[i].name = "Audio Channel " + i;

            channelObjects[i].transform.parent = transform;

            soundChannels[i] = channelObjects[i].AddComponent<AudioSource>();

            soundChannels[i].playOnAwake = false;

            soundChannels[i].clip = null;

            soundChannels[i].loop = false;

            channelObjects[i].SetActive(false);
        }

        // Setup sound effect level
        AudioListener.volume = PlayerPreferences.Instance.Data.SoundVolume * volumeModifier;

        if (!PlayerPreferences.Instance.Data.SoundOn)
        {
            AudioListener.volume = 0;

            isSoundEffectsMuted = true;
        }

        targetSoundEffectLevel = AudioListener.volume;

        if (autoStick)
        {
            cameraToFollow = Camera.main;

            transform.parent = cameraToFollow.transform;
        }
    }

    /// <summary>
    /// Order matters. Fades and positional loops write channelVolumes, UpdateChannelVolumes then
    /// pushes those values to the sources, and the tracker must run before DisableUnusedChannels
    /// clears finished clips, or it would no longer see which clip ended.
    /// </summary>
    void Update()
    {
        if (sliderId != string.Empty)
        {
            SliderDisableTimer();
        }

        UpdateListenerPosition();

        UpdatePositionalLoops();

        UpdateFadeouts();

        UpdateSoundRoll();

        UpdateChannelVolumes();

        UpdateSoundTracker();

        DisableUnusedChannels();
    }

    #region Control for volume change indicator
    float lastSliderTrigger = 0f;
    void SliderDisableTimer()
    {
        if (Time.time - lastSliderTrigger > 0.2f)
        {
            StopSoundLoop(sliderId);

            sliderId = string.Empty;
        }
    }
    #endregion

    #region Update sounds
    private void UpdateFadeouts()
    {
        if (fadeOutList != null && fadeOutList.Count > 0)
        {
            for (int i = fadeOutList.Count - 1; i > -1; i--)
            {
                FadeOutWrapper wrapper = fadeOutList[i];

                if (wrapper != null)
                {
                    // The ramp goes from the channel's volume at fade start to 0. When it reaches
                    // the end, the loop is stopped by id and the entry is dropped.
                    if (!wrapper.timeRamp.Reached)
                    {
                        wrapper.timeRamp.Update(Time.deltaTime);

                        channelVolumes[wrapper.channel] = wrapper.timeRamp.Value;
                    }
                    else
                    {
                        if (wrapper.isPSS)
                        {
                            StopLoopingPosition(wrapper.id);
                        }
                        else
                        {
                            StopSoundLoop(wrapper.id);
                        }

                        fadeOutList.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// This scans all sound channels for currently playing sounds. If a sound is not playing any longer,
    /// it gets reset and removed from the SoundSource GameObject in prepartion to be reused.
    /// If there are no sounds playing ever, which ususlaly happens on a loading scene, then this is disabled to save CPU.
    /// </summary>
    private void DisableUnusedChannels()
    {
        // A stopped looping source is restarted. A stopped one-shot source has its settings reset
        // and its object deactivated, which returns it to the free pool. Nothing here runs while
        // paused.
        for (int i = 0; i < soundChannels.Length; i++)
        {
            AudioSource source = soundChannels[i];
            
            // Channel is being used
            if (!source.isPlaying && !isPaused)
            {
                // NOTE ALERT THIS IS A HACK
                if (pausedChannels != null && pausedChannels.Contains(source))
                {
                    continue;
                }
                else
                // END OF HACK
                {
                    // StopSoundLoop and StopLoopingPosition clear loop before stopping, so their
                    // channels fall through to the reset branch instead of restarting.
                    if (source.loop)
                    {
                        source.Play();
                    }
                    else
                    {
                        source.clip = null;
                        source.pan = 0;
                        source.volume = 1;
                        source.pitch = 1;
                        source.loop = false;

                        source.gameObject.SetActive(false);
                    }
                }

            }
            else
            {
                // We can still have sound loops that are playing while the game is paused. This handles those.
                if (source.isPlaying && source.loop && isPaused)
                {
                    // Loops still playing during a pause are paused here if they are LEVEL scope.
                    // This lookup uses the source database asset, not the instantiated copy.
                    AudioClipHolder holder = soundClipDatabase.GetHolderFromClipName(source.clip.name);

                    if (holder != null)
                    {
                        SoundScope scope = holder.soundScope;

                        // in level sounds pauses during pause phase
                        if (scope == SoundScope.LEVEL)
                        {
                            source.Pause();
                        }
                    }
                }
            }
        }
    }

    void UpdateListenerPosition()
    {
        // autostick is on and the main camera has changed from the previous camera we stored
        if (autoStick && cameraToFollow != Camera.main)
        {
            // update the camera we store
            cameraToFollow = Camera.main;

            // and make the sandbox the parent so it can update during pan/zoom events
            transform.parent = cameraToFollow.transform;
        }

        if (!autoStick && manualStickCam != null)
        {
            cameraToFollow = manualStickCam;

            transform.parent = cameraToFollow.transform;
        }
    }

    /// <summary>
    /// This iterates through all positional sounds, and adjusts their volume and stereo panning
    /// if they are not console or 2D sounds.
    /// </summary>
    void UpdatePositionalLoops()
    {
        if (positionalSoundSources != null)
        {
            // Runs in reverse because StopLoopingPosition and RemoveAt take entries out during the
            // loop. A loop whose Transform is gone is stopped.
            for (int i = positionalSoundSources.Count - 1; i > -1; i--)
            {
                PositionalSoundLoop loop = positionalSoundSources[i];

                if (loop != null)
                {
                    if (loop.attachedTransform != null)
                    {
                        float pan = 0;
                        float vol = 0;

                        CalculateRelativeSoundLevels(loop.attachedTransform, out pan, out vol);


                        // Pitch moves by pitchChangeModifier per frame, not per second, and snaps
                        // to the target once within one step. Example: going from 1.0 to 1.5 with
                        // a step of 0.1 takes 5 frames.
                        if (!Mathf.Approximately(loop.positionalSoundPitch, soundChannels[loop.positionalSoundChannel].pitch))
                        {
                            if (loop.positionalSoundPitch > soundChannels[loop.positionalSoundChannel].pitch)
                            {
                                soundChannels[loop.positionalSoundChannel].pitch += pitchChangeModifier;
                            }
                            else if (loop.positionalSoundPitch < soundChannels[loop.positionalSoundChannel].pitch)
                            {
                                soundChannels[loop.positionalSoundChannel].pitch -= pitchChangeModifier;
                            }

                            if (Math.Abs(loop.positionalSoundPitch - soundChannels[loop.positionalSoundChannel].pitch) < pitchChangeModifier)
                            {
                                soundChannels[loop.positionalSoundChannel].pitch = loop.positionalSoundPitch;
                            }
                        }
                        else
                        {
                            soundChannels[loop.positionalSoundChannel].pitch = loop.positionalSoundPitch;
                        }

                        if (soundClipDB != null)
                        {
                            float b;

                            bool c;

                            soundClipDB.GetClip(loop.positionalSoundName, out b, out c);

                            // Final volume is the clip's database level times the distance factor.
                            // It is also stored in channelVolumes so UpdateChannelVolumes keeps
                            // it, which means any volume set from outside is overwritten on the
                            // next frame.
                            soundChannels[loop.positionalSoundChannel].volume = b * vol;
                            
                            channelVolumes[loop.positionalSoundChannel] = b * vol;

                            soundChannels[loop.positionalSoundChannel].pan = pan * panModifier;
                        }

                        // Right here we have to get this audio source's sound name, then check the database for the default sound 
                        // level of that clip name. Then set this sound accordingly.
                    }
                    else
                    {
                        StopLoopingPosition(loop.id);
                    }
                }
                else
                {
                    positionalSoundSources.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Determines how much volume and pan has to be applied to the positional sound given in question.
    /// </summary>
    /// <param name="transformAttached"></param>
    /// <param name="pan"></param>
    /// <param name="volume"></param>
    void CalculateRelativeSoundLevels(Transform transformAttached, out float pan, out float volume)
    {
        pan = 0;

        volume = 1f;

        // Calculate relative sound levels and aply them
        if (transformAttached != null)
        {
            // With no Transform, the results are pan 0 and full volume.
            CalculateRelativeSoundLevels(transformAttached.position, out pan, out volume);
        }
    }

    /// <summary>
    /// Determines how much volume and pan has to be applied to the sound's position given.
    /// </summary>
    /// <param name="position"></param>
    /// <param name="pan"></param>
    /// <param name="volume"></param>
    void CalculateRelativeSoundLevels(Vector3 position, out float pan, out float volume)
    {
        // Distance is measured from this manager, which follows the camera. Pan uses only the x
        // offset.
        float distance = Vector3.Distance(transform.position, position);

        pan = 0;
        volume = 0;

        // Attenuation
        if (distance < soundAttenuationStartDistance)
        {
            volume = 1;
        }
        else if (distance > soundAttenuationStartDistance && distance < soundAttenuationStartDistance + soundAttenuationSize)
        {
            // Example: with a start distance of 10, a size of 20 and a distance of 20, the volume
            // is 1 - 10/20 = 0.5. Note that the divisor is the size alone.
            volume = 1f - ((distance - soundAttenuationStartDistance) / soundAttenuationSize);
        }
        else if (distance > (soundAttenuationStartDistance + soundAttenuationSize))
        {
            volume = 0;
        }

        // Stereo signal position
        float x = position.x - transform.position.x;

        if (Mathf.Abs(x) < stereoImageStartDistance)
        {
            pan = 0;
        }
        else if (Mathf.Abs(x) > stereoImageSize + stereoImageStartDistance)
        {
            pan = 1f * Mathf.Sign(x);
        }
        else
        {
            // Pan grows from 0 at stereoImageStartDistance. Example: with a start of 2, a size of
            // 8 and x = 6, pan is (6 - 2)/10 = 0.4. Beyond start + size, pan is clamped to ±1.
            pan = (x - Mathf.Sign(x) * stereoImageStartDistance) / (stereoImageSize + stereoImageStartDistance);
        }
    }

    AudioSource GetNextFreeChannel()
    {
        int i;

        return GetNextFreeChannel(out i);
    }

    /// <summary>
    /// Returns the first inactive channel and activates it immediately, so a second request in the
    /// same frame cannot claim it too. When the pool is full, returns null and sets the channel
    /// number to -1.
    /// </summary>
    AudioSource GetNextFreeChannel(out int channelNumber)
    {
        for (int i = 0; i < soundChannels.Length; i++)
        {
            AudioSource source = soundChannels[i];

            if (!source.gameObject.activeSelf)
            {
                source.gameObject.SetActive(true);

                channelNumber = i;

                return source;
            }
        }

        DebugWrapper.Log("[SoundManager] SoundDropout. No free channels");

        channelNumber = -1;

        return null;
    }

    private void UpdateSoundRoll()
    {
        // Smooth out any changes to sound levels
        if (AudioListener.volume != targetSoundEffectLevel)
        {
            // Volume moves by soundLevelChangeModifier per second and snaps to the target once
            // within 0.01. Example: at 0.5 per second and 60 fps, each step is about 0.008.
            if (AudioListener.volume > targetSoundEffectLevel)
            {
                AudioListener.volume -= soundLevelChangeModifier * Time.deltaTime;
            }
            else if (AudioListener.volume < targetSoundEffectLevel)
            {
                AudioListener.volume += soundLevelChangeModifier * Time.deltaTime;
            }

            if (Mathf.Abs(AudioListener.volume - targetSoundEffectLevel) < .01f)
            {
                AudioListener.volume = targetSoundEffectLevel;
            }

        }
    }

    private void UpdateChannelVolumes()
    {
        // channelVolumes is the per-channel volume that wins each frame. Anything that sets
        // AudioSource.volume without also writing here is overwritten.
        for (int i = soundChannels.Length - 1; i > -1; i--)
        {
            soundChannels[i].volume = channelVolumes[i];
        }
    }
    #endregion Update Sounds

    #region Sound Control
    /// <summary>
    /// Removes all sound effects or adds them back in
    /// </summary>
    public void MuteSound(bool muted)
    {
        // Muting cuts the sound at once and remembers the current volume. Unmuting restores that
        // volume at once, with no fade. Repeated calls with the same state do nothing.
        if (muted && !isSoundEffectsMuted)
        {
            previousSoundLevel = AudioListener.volume;

            AudioListener.volume = 0f;

            targetSoundEffectLevel = 0;

            isSoundEffectsMuted = true;
        }

        if (!muted && isSoundEffectsMuted)
        {
            isSoundEffectsMuted = false;

            targetSoundEffectLevel = previousSoundLevel;

            AudioListener.volume = previousSoundLevel;
        }
    }

    /// <summary>
    /// Adjusts the level of sound effects so that the user can crank it up or
    /// crank it down. Expects value between 0 and 1.
    /// </summary>
    public void ChangeSoundLevel(float newSoundLevel)
    {
        // Only moves the target; UpdateSoundRoll fades towards it. Expects 0 to 1, which is then
        // multiplied by volumeModifier.
        targetSoundEffectLevel = newSoundLevel * volumeModifier;
    }

    /// <summary>
    /// Plays a sound and creates a new tracker for it, if such function is desired.
    /// </summary>
    /// <param name="soundName">Name of the sound to be played</param>
    /// <param name="callback">the function to be called on sound finish</param>
    /// <param name="pitch">pitch of the sound</param>
    /// <returns>id to identify the sound</returns>
    public string PlayAndTrackSound(string soundName, Action<string> callback, float pitch = 1f)
    {
        return PlayWithTracker(soundName, callback, pitch);
    }

    /// <summary>
    /// Plays an assigned sound keyword 
    /// </summary>
    /// <param name="soundName">Sound Keyword corresponding to sound in SoundClipDatabase</param>
    /// <returns></returns>
    public string PlayWithTracker(string soundName, Action<string> callback, float pitch)
    {
        // The sound plays even when the pool is full, in which case nothing is heard. The tracker
        // is still registered, and its callback waits until a channel holding that clip finishes.
        PlaySound(soundName, pitch);

        string id = LanverenUtility.GenerateId();

        if (soundListToBeTracked == null)
        {
            soundListToBeTracked = new List<string>();
        }

        if (trackedCallbacks == null)
        {
            trackedCallbacks = new Dictionary<string, IdWithCallback>();
        }

        // When a sound name is already tracked, the earlier callback and id are kept. The id
        // returned by this call is then never passed to any callback.
        if (!soundListToBeTracked.Contains(soundName))
        {
            soundListToBeTracked.Add(soundName);

            IdWithCallback idWithCallback = new IdWithCallback();

            idWithCallback.callback = callback;

            idWithCallback.id = id;

            if (!trackedCallbacks.ContainsKey(soundName))
            {
                trackedCallbacks.Add(soundName, idWithCallback);
            }
        }

        return id;
    }

    public void PlaySound(string soundName, float pitch = 1)
    {
        float pan;

        float vol;

        Vector3 position = transform.position;

        // Position is this manager's own position, so the distance is 0, volume is full and pan is
        // 0.
        CalculateRelativeSoundLevels(position, out pan, out vol);

        int channelNumber = -1;

        AudioSource source = GetNextFreeChannel(out channelNumber);

        if (source != null && soundClipDB != null)
        {
            float clipVol;

            bool compressed;

            AudioClip clip = soundClipDB.GetClip(soundName, out clipVol, out compressed);

            channelVolumes[channelNumber] = (clipVol * vol);

            source.clip = clip;

            source.volume = channelVolumes[channelNumber];

            source.pitch = pitch;

            source.pan = pan;

            source.Play();

            if (compressed)
            {
                // One-shot sounds have no loop id. A Level-scope timer lasting the clip length
                // supplies the id and ends the compression.
                string timerId = TimerUtility.Instance.RegisterTimer(source.clip.length, CountdownScope.Level, (string s) => EndCompression(s), null);

                TriggerCompression(timerId);
            }

            if (debugMode)
            {
                if (!soundsInUse.Contains(soundName))
                {
                    soundsInUse.Add(soundName);
                }
            }
        }
    }

    public string StartSoundLoop(string soundName)
    {
        int channel = -1;

        AudioSource source = GetNextFreeChannel(out channel);

        if (source != null && soundClipDB != null)
        {
            float vol;

            bool compressed;

            AudioClip clip = soundClipDB.GetClip(soundName, out vol, out compressed);

            // Plain loops take their database volume with no distance factor.
            channelVolumes[channel] = vol;

            source.clip = clip;

            source.volume = vol;

            source.loop = true;

            source.Play();
            
            if (debugMode)
            {
                if (!soundsInUse.Contains(soundName))
                {
                    soundsInUse.Add(soundName);
                }
            }

            SoundLoopSource loop = new SoundLoopSource(channel, soundName);

            normalSoundLoops.Add(loop);

            if (compressed)
            {
                TriggerCompression(loop.id);
            }

            return loop.id;
        }

        return string.Empty;
    }

    public void StopSoundLoop(string id)
    {
        for (int i = normalSoundLoops.Count - 1; i > -1; i--)
        {
            if (normalSoundLoops[i].id == id && soundClipDB != null)
            {
                bool compressed;
                float level;
                // The clip is looked up only to read its compression flag.
                soundClipDB.GetClip(normalSoundLoops[i].name, out level, out compressed);
                soundChannels[normalSoundLoops[i].loopChannel].Stop();
                // Loop is cleared before the next Update so DisableUnusedChannels frees the
                // channel instead of restarting it.
                soundChannels[normalSoundLoops[i].loopChannel].loop = false;
                soundChannels[normalSoundLoops[i].loopChannel].clip = null;
                normalSoundLoops.RemoveAt(i);

                if (compressed)
                {
                    EndCompression(id);
                }

                break;
            }
        }
    }

    private List<FadeOutWrapper> fadeOutList;

    public class FadeOutWrapper
    {
        public string id;
        public bool isPSS;
        public int channel;
        public FloatTimeRamp timeRamp;
    }

    public void FadeOutLoop(string id, float duration)
    {
        bool pss = false;
        int channel;

        // Plain loops are checked before positional ones. The channel captured here is the one the
        // fade writes to each frame.
        var type = IdentifyLoop(id,out channel);
        switch (type)
        {
            case LoopType.NA:
                DebugWrapper.Log("[SoundManager] Fadeout: The id you provided is not an active loop or invalid");
                return;
            case LoopType.PSS:
                pss = true;
                break;
            case LoopType.LOOP:
                pss = false;
                break;
        }        

        if (fadeOutList == null)
        {
            fadeOutList = new List<FadeOutWrapper>();
        }

        FadeOutWrapper wrapper = new FadeOutWrapper();

        wrapper.id = id;

        wrapper.isPSS = pss;

        wrapper.channel = channel;

        // The fade starts from the channel's current stored volume, not from the source's live
        // volume.
        wrapper.timeRamp = new FloatTimeRamp(channelVolumes[channel]);

        wrapper.timeRamp.Start(0, duration);

        fadeOutList.Add(wrapper);
    }

    public bool IsPSS(string id, out PositionalSoundLoop theLoop)
    {
        theLoop = null;

        if (positionalSoundSources != null)
        {
            for (int i = positionalSoundSources.Count - 1; i > -1; i--)
            {
                if (positionalSoundSources[i].id == id)
                {
                    theLoop = positionalSoundSources[i];

                    return true;
                }
            }
        }

        return false;
    }

    public bool IsLoop(string id, out SoundLoopSource theLoop)
    {
        theLoop = null;

        if (normalSoundLoops != null)
        {
            for (int i = normalSoundLoops.Count - 1; i > -1; i--)
            {
                if (normalSoundLoops[i].id == id)
                {
                    theLoop = normalSoundLoops[i];

                    return true;
                }
            }
        }

        return false;
    }

    public enum LoopType
    {
        NA,
        PSS,
        LOOP
    }

    public LoopType IdentifyLoop(string id, out int channel)
    {
        channel = -1;

        SoundLoopSource loop;

        if (IsLoop(id, out loop))
        {
            channel = loop.loopChannel;

            return LoopType.LOOP;
        }

        PositionalSoundLoop pLoop;

        if (IsPSS(id, out pLoop))
        {
            channel = pLoop.positionalSoundChannel;

            return LoopType.PSS;
        }

        return LoopType.NA;
    }

    /// <summary>
    /// For positional loops, volume and pan set here last only one frame, because
    /// UpdatePositionalLoops recomputes them. Pitch is also stepped back to the loop's target.
    /// </summary>
    public void ChangeSoundLoopProperty(string id, bool isPSS, SoundProperty soundProperty, float val)
    {
        bool failure = true;

        if (isPSS)
        {
            if (positionalSoundSources != null)
            {
                for (int i = positionalSoundSources.Count - 1; i > -1; i--)
                {
                    if (positionalSoundSources[i].id == id)
                    {
                        failure = false;

                        switch (soundProperty)
                        {
                            case SoundProperty.VOLUME:
                                {
                                    soundChannels[positionalSoundSources[i].positionalSoundChannel].volume = val;

                                    channelVolumes[positionalSoundSources[i].positionalSoundChannel] = val;

                                    break;
                                }
                            case SoundProperty.PAN:
                                {
                                    soundChannels[positionalSoundSources[i].positionalSoundChannel].pan = val;

                                    break;
                                }
                            case SoundProperty.PITCH:
                                {
                                    soundChannels[positionalSoundSources[i].positionalSoundChannel].pitch = val;

                                    break;
                                }
                        }

                    }
                }
            }
        }
        else
        {
            if (normalSoundLoops != null)
            {
                for (int i = normalSoundLoops.Count - 1; i > -1; i--)
                {
                    if (normalSoundLoops[i].id == id)
                    {
                        failure = false;

                        switch (soundProperty)
                        {
                            case SoundProperty.VOLUME:
                                {
                                    soundChannels[normalSoundLoops[i].loopChannel].volume = val;

                                    channelVolumes[normalSoundLoops[i].loopChannel] = val;

                                    break;
                                }
                            case SoundProperty.PAN:
                                {
                                    soundChannels[normalSoundLoops[i].loopChannel].pan = val;

                                    break;
                                }
                            case SoundProperty.PITCH:
                                {
                                    soundChannels[normalSoundLoops[i].loopChannel].pitch = val;

                                    break;
                                }
                        }
                    }
                }
            }
        }

        if (failure)
        {
            DebugWrapper.Log("[SoundSystem] Loop property: Sound Loop Id you provided doesn't exist.");
        }
    }

    /// <summary>
    /// Plays a positional sound at the position provided, with a pitch and volume modifier that will
    /// be applied to the sound.
    /// </summary>
    /// <param name="soundName">Sound Keyword corresponding to sound in SoundClipDatabase</param>
    /// <param name="position">World position to play the sound at</param>
    public void PlayPositionalSound(string soundName, Vector3 position)
    {
        PlayPositionalSound(soundName, position, 1f, 1f);
    }

    /// <summary>
    /// Plays a positional sound at the position provided, with a pitch and volume modifier that will
    /// be applied to the sound.
    /// </summary>
    /// <param name="soundName">Sound Keyword corresponding to sound in SoundClipDatabase</param>
    /// <param name="position">World position to play the sound at</param>
    /// <param name="pitch">Value by which the pitch of the sound should be adjusted by</param>
    public void PlayPositionalSound(string soundName, Vector3 position, float pitch)
    {
        PlayPositionalSound(soundName, position, pitch, 1f);
    }

    /// <summary>
    /// Plays a positional sound at the position provided, with a pitch and volume modifier that will
    /// be applied to the sound.
    /// </summary>
    /// <param name="soundName">Sound Keyword corresponding to sound in SoundClipDatabase</param>
    /// <param name="position">World position to play the sound at</param>
    /// <param name="pitch">Value by which the pitch of the sound should be adjusted by</param>
    /// <param name="vol">Value by which the volume of the sound should be adjusted by</param>
    public void PlayPositionalSound(string soundName, Vector3 position, float pitch, float vol)
    {
        float pan;

        float level;

        Vector3 pos = position;

        CalculateRelativeSoundLevels(pos, out pan, out level);

        int chNumber = -1;

        AudioSource source = GetNextFreeChannel(out chNumber);

        if (source != null && soundClipDB != null)
        {
            float clipVol;

            bool compressed;

            AudioClip clip = soundClipDB.GetClip(soundName, out clipVol, out compressed);

            source.clip = clip;

            // The extra vol factor is stored in channelVolumes too, so UpdateChannelVolumes keeps
            // it.
            source.volume = (clipVol * level * vol);

            channelVolumes[chNumber] = (clipVol * level * vol);

            source.pan = pan;
            
            source.pitch = pitch;

            source.Play();

            if (compressed)
            {
                string timerId = TimerUtility.Instance.RegisterTimer(source.clip.length, CountdownScope.Level, (string s) => EndCompression(s), null);

                TriggerCompression(timerId);
            }
            
            if (debugMode)
            {
                if (!soundsInUse.Contains(soundName))
                {
                    soundsInUse.Add(soundName);
                }
            }
        }
    }

    /// <summary>
    /// Plays a sound that will loop and travel with the given transform.
    /// </summary>
    /// <param name="soundName"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public string StartLoopingPosition(string soundName, Transform position)
    {
        int channel;

        AudioSource source = GetNextFreeChannel(out channel);

        if (source != null && soundClipDB != null)
        {
            // Volume, pan and pitch are left for UpdatePositionalLoops to set from the Transform
            // on the next Update.
            source.loop = true;
            float clipVol;
            bool compressed;
            AudioClip clip = soundClipDB.GetClip(soundName, out clipVol, out compressed);
            source.clip = clip;
            source.Play();

            PositionalSoundLoop loop = new PositionalSoundLoop(channel, soundName, position);
            positionalSoundSources.Add(loop);

            if (compressed)
            {
                TriggerCompression(loop.id);
            }

            return loop.id;
        }
        else
        {
            DebugWrapper.Log("[SoundSystem] No free channels.");

            return string.Empty;
        }
    }

    /// <summary>
    /// Allows you to change the pitch of a looping sound that is "attached" to a game object.
    /// 
    /// For instance if you were to accelerate a car, you would want the pitch of the car engine to change.
    /// </summary>
    /// <param name="id">Id of the loop</param>
    /// <param name="newPitchValue">Value by which to change pitch by</param>
    public void LoopingPositionPitchChange(string id, float newPitchValue)
    {
        if (positionalSoundSources != null)
        {
            bool failure = true;

            // Only sets the target; the audible pitch glides there in UpdatePositionalLoops.
            for (int i = 0; i < positionalSoundSources.Count; i++)
            {
                if (positionalSoundSources[i].id == id)
                {
                    positionalSoundSources[i].positionalSoundPitch = newPitchValue;

                    failure = false;

                    break;
                }
            }

            if (failure)
            {
                DebugWrapper.Log("[SoundSystem] Pitch change unsuccessiful. Id doesn't exist.");
            }
        }
    }

    /// <summary>
    /// Stops looping, positional sounds by their id.
    /// </summary>
    /// <param name="id"></param>
    public void StopLoopingPosition(string id)
    {
        bool failure = true;

        if (positionalSoundSources != null)
        {
            for (int i = positionalSoundSources.Count - 1; i > -1; i--)
            {
                if (positionalSoundSources[i] != null)
                {
                    if (positionalSoundSources[i].id == id)
                    {
                        // The entry is removed only when its channel exists. Otherwise the search
                        // ends and the failure message is logged.
                        if (soundChannels != null && soundClipDB != null)
                        {
                            bool compressed;

                            float level;

                            soundClipDB.GetClip(positionalSoundSources[i].positionalSoundName, out level, out compressed);

                            if (soundChannels[positionalSoundSources[i].positionalSoundChannel] != null)
                            {
                                soundChannels[positionalSoundSources[i].positionalSoundChannel].Stop();
                                soundChannels[positionalSoundSources[i].positionalSoundChannel].loop = false;
                                soundChannels[positionalSoundSources[i].positionalSoundChannel].clip = null;
                                
                                failure = false;

                                positionalSoundSources.RemoveAt(i);

                                if (compressed)
                                {
                                    EndCompression(id);
                                }
                            }
                        }

                        break;
                    }
                }
            }

            if (failure)
            {
                DebugWrapper.Log("[SoundSystem] Stop positional loop unsuccessiful. Id doesn't exist.");
            }
        }
    }
    #endregion Sound Controls

    #region Sound Tracker
    private float[] channelVolumes;

    void UpdateSoundTracker()
    {
        if (soundListToBeTracked != null && trackedCallbacks != null && soundListToBeTracked.Count != 0)
        {
            for (int i = 0; i < soundChannels.Length; i++)
            {
                AudioSource source = soundChannels[i];

                // A channel counts as finished when its clip is still set, it is not looping, it
                // is not held by a pause and it is not playing. That state lasts only until
                // DisableUnusedChannels clears the clip later in the same Update.
                if (source.clip != null && source.enabled)
                {
                    for (int j = soundListToBeTracked.Count - 1; j > -1; j--)
                    {
                        string name = soundListToBeTracked[j];

                        if (soundClipDB != null && source.clip.name == soundClipDB.GetClip(name).name)
                        {
                            if (!source.loop && !source.isPlaying && !(pausedChannels != null && pausedChannels.Contains(source)))
                            {
                                IdWithCallback idWithCb = null;

                                if (trackedCallbacks.TryGetValue(name, out idWithCb))
                                {
                                    // The callback runs at most once; the name and callback are
                                    // removed right after it.
                                    idWithCb.callback(idWithCb.id);

                                    soundListToBeTracked.RemoveAt(j);

                                    trackedCallbacks.Remove(name);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
    #endregion Monobehaviour Methods
}
