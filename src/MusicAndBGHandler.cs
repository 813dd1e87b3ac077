/*
 * Drives two AudioSource channels for music, plus a background loop played through the sound
 * manager. Channel 2 plays a one-shot intro, and channel 1 plays the looping track, scheduled on
 * the DSP clock to begin when the intro ends. OnEnable subscribes to game events and runs
 * InitializeMusicSystem, which clones the database, adds the sources and reads the saved volume.
 * Playback waits for the first Update, which picks the tutorial track, a random action track, or
 * the fixed intro and loop pair. Every frame, each channel's volume is the master volume times its
 * clip volume times a compression level. That level ramps down while the sound manager reports
 * compression ids and back up when the last one ends. Pause and resume, the ending track when the
 * player is not revived, and the fade on Kill also run here.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MusicAndBgHandler : MonoBehaviour {

    /// <summary>
    /// Scales the database clip volume in every play method: a clip volume of 0.8 with a modifier
    /// of 1.25 gives a channel volume of 1.0.
    /// </summary>
    public float musicModifier = 1f; // also pitch.
    public float bgModifier = 1f;
    /// <summary>
    /// Applied to the background loop as its PITCH property in FirstUpdate.
    /// </summary>
    public float bgPitchModifier = 1f; // also speed.
    /// <summary>
    /// Used both as the background loop fade-out time in Kill and as the per-second rate at which
    /// masterMusicVolume falls after Kill.
    /// </summary>
    public float cutVoicesOnStartDuration = 1f;

    // Custom sound source components
    public SoundClipDatabase musicDatabase;
    public string musicIntroKey;
    public string musicKey;
    public string endingKey;
    public string bgKey;
    public string tutorialKey;
    public bool thisIsAction;
    public MusicPackage[] actionMusicList;

    /// <summary>
    /// When true, loops start with PlayScheduled at the given DSP time. When false, the time is
    /// ignored and channel 1 restarts at once.
    /// </summary>
    public bool musicLoopHasIntro;

    /// <summary>
    /// Lets Update run FirstUpdate exactly once, on the first frame.
    /// </summary>
    private bool firstUpdate = true;
    private bool tutorialEnabled;

    private AudioSource musicChannel1;
    private AudioSource musicChannel2;
    /// <summary>
    /// Id of the background loop, empty until FirstUpdate starts it.
    /// </summary>
    private string bgId = string.Empty;
    private float masterMusicVolume;
    private float channel1Vol;
    private float channel2Vol;
    /// <summary>
    /// Scene copy of musicDatabase, parented to this object; every clip lookup goes through it.
    /// </summary>
    private SoundClipDatabase musicDB;

    private string endingTimerId;
	
	// Compression fields
	public float compressionAttack = 0.1f;
	/// <summary>
	/// Attack and release are the durations passed to the compression ramp when it ducks down and
	/// when it returns to 1.
	/// </summary>
	public float compressionRelease = 0.1f;
	/// <summary>
	/// The duck target is the reciprocal of this ratio: a ratio of 2 lowers music to 0.5. A ratio
	/// of zero or below is replaced by 1, which means no ducking.
	/// </summary>
	public float compressionRatio = 2f;
	private float compressionTarget;
	/// <summary>
	/// Ids of the active compression requests; music stays ducked while the list is non-empty.
	/// </summary>
	private List<string> compressionIds;
	/// <summary>
	/// Current compression multiplier on both channels, where 1 means no ducking.
	/// </summary>
	private float compressionLevel = 1f;
	private bool compressionActive = false;
	private FloatTimeRamp compressionRamp;

    /// <summary>
    /// Set when the ending track starts, and it keeps resume from restarting the paused music.
    /// </summary>
    private bool levelEnding;
    private bool menuFadeOut;
    private bool isPaused;
    /// <summary>
    /// The current music time. Only used when music is paused.
    /// </summary>
    private float musicTime;
    /// <summary>
    /// Records whether the pause caught the intro on channel 2 rather than the loop, so resume
    /// restarts the right channel.
    /// </summary>
    private bool isIntroOn;
    /// <summary>
    /// Sample offset at which the loop is entered after the current intro, reused when resume
    /// reschedules the loop.
    /// </summary>
    private int sampleTime;
    private string currentLoop;



    private void OnEnable()
    {
        // Subscribes and initializes at once, so SoundSystem.Instance.SoundManager must already
        // exist when this component is enabled.
        UIManager.OnMusicVolumeChanged += OnMusicVolumeChanged;
        SoundSystem.Instance.SoundManager.OnCompressionStart += OnCompressionStart;
        SoundSystem.Instance.SoundManager.OnCompressionEnd += OnCompressionEnd;
        GameManager.OnLevelPaused += OnLevelPaused;
        GameManager.OnPlayerRevived += OnPlayerRevived;
        GameManager.OnTutorialCompleted += OnTutorialCompleted;
        InitializeMusicSystem();
    }

	void OnTutorialCompleted()
	{
		// Switches from the tutorial track to a random action track, but only in action scenes
		// that began in tutorial mode.
		if (this.tutorialEnabled)
		{
			if (this.thisIsAction)
			{
				this.HandleActionMusic();
			}
		}
	}

    void OnPlayerRevived(bool b)
    {
        // False means the player was not revived: the loop stops, levelEnding blocks any resume,
        // and the ending track starts immediately on channel 1.
        if (!b)
        {
            if (this.musicChannel1 != null)
            {
                this.musicChannel1.Stop();
                this.levelEnding = true;
                this.PlayNow(endingKey);
            }
        }
    }

    void OnLevelPaused(bool b, bool t)
    {
        // A true second flag ignores the event. Otherwise the first flag pauses or resumes, and
        // isPaused makes a repeated pause or resume do nothing.
        if (!t)
        {
            if (b)
            {
                if (!this.isPaused)
                {
                    // With the intro silent, only the loop is running, so its position is saved
                    // and it is paused.
                    if (this.musicChannel2 != null && !this.musicChannel2.isPlaying)
                    {
                        if (this.musicChannel1 != null)
                        {
                            this.isIntroOn = false;
                            this.musicTime = this.musicChannel1.time;
                            this.musicChannel1.Pause();
                        }
                    }


                    // With the intro playing, channel 1 holds a loop scheduled for a future DSP
                    // time that the pause would make wrong. It is stopped here and rescheduled on
                    // resume.
                    if (this.musicChannel2 != null && this.musicChannel2.isPlaying)
                    {
                        this.isIntroOn = true;
                        this.musicTime = musicChannel2.time;
                        this.musicChannel2.Pause();

                        if (this.musicChannel1 != null)
                        {
                            this.musicChannel1.Stop();
                        }
                    }

                    this.isPaused = true;
                }
            }
            else
            {
                if (this.isPaused)
                {
                    if (this.musicChannel1 != null)
                    {
                        if (!this.levelEnding && !this.isIntroOn)
                        {
                            this.musicChannel1.Play();
                            this.musicChannel1.time = this.musicTime;
                        }
                    }

                    if (this.musicChannel2 != null)
                    {
                        if (!this.levelEnding & this.isIntroOn)
                        {
                            this.musicChannel2.Play();
                            this.musicChannel2.time = this.musicTime;

                            // The loop is rescheduled for when the rest of the intro ends. For
                            // example, a 12 s intro paused at 4 s and resumed at dspTime 100 puts
                            // the loop at 108, entered at sampleTime.
                            double playFromHere = AudioSettings.dspTime + (this.musicChannel2.clip.length - this.musicTime);
                            this.PlayMusicLoop(this.currentLoop, playFromHere, this.sampleTime);
                        }
                    }

                    this.isPaused = false;
                }
            }
        }
    }

	void OnCompressionEnd(string id)
	{
		// Unknown ids are ignored. The ramp back up starts only when the last active id is
		// removed.
		if (this.compressionIds != null && this.compressionIds.Contains(id))
		{
			this.compressionIds.Remove(id);

			if (this.compressionIds.Count < 1)
			{
				this.EndCompression();
			}
		}
	}

	void OnCompressionStart(string id)
	{
		if (this.compressionIds == null)
		{
			this.compressionIds = new List<string>();
		}

		// Only the first id starts the duck; overlapping requests just join the list. Duplicate
		// ids are added twice and need two end events.
		if (this.compressionIds.Count == 0)
		{
			this.StartCompression();
		}

		this.compressionIds.Add(id);
	}

	void StartCompression()
	{
		// The attack ramp starts from 1, not from the current compressionLevel.
		this.compressionRamp = new FloatTimeRamp(1f);
		this.compressionRamp.Start(this.compressionTarget, this.compressionAttack);
	}

	void EndCompression()
	{
		// The release starts from the current level, so ending before the attack finished still
		// ramps smoothly back to 1.
		this.compressionRamp = new FloatTimeRamp(this.compressionLevel);
		this.compressionRamp.Start(1f, this.compressionRelease);
	}

	void OnDisable()
	{
		UIManager.OnMusicVolumeChanged -= OnMusicVolumeChanged;
		SoundSystem.Instance.SoundManager.OnCompressionStart -= OnCompressionStart;
		SoundSystem.Instance.SoundManager.OnCompressionEnd -= OnCompressionEnd;
		GameManager.OnLevelPaused -= OnLevelPaused;
        GameManager.OnPlayerRevived -= OnPlayerRevived;
        GameManager.OnTutorialCompleted -= OnTutorialCompleted;
        // The sound system is released once this component is disabled and unsubscribed.
        SoundSystem.Release();
    }

    void InitializeMusicSystem()
    {
        // Guards the division below against zero and negative ratios.
        if (this.compressionRatio <= 0f)
        {
            this.compressionRatio = 1f;
        }

        this.compressionTarget = 1f / this.compressionRatio;
        // Copy the database.
        if (this.musicDatabase == null)
        {
            DebugWrapper.LogError("No music database is specified.");
            // Throwing here aborts OnEnable before any audio source is created.
            throw new MissingComponentException();
        }
        this.musicDB = Instantiate(this.musicDatabase) as SoundClipDatabase;
        this.musicDB.name = "_MusicDatabase";
        this.musicDB.transform.parent = this.transform;

        //create the sound sources
        this.musicChannel1 = this.gameObject.AddComponent<AudioSource>();
        // ignoreListenerVolume makes both sources skip AudioListener.volume, so music loudness
        // comes only from the volumes this class sets.
        this.musicChannel2 = this.gameObject.AddComponent<AudioSource>();
        this.musicChannel1.ignoreListenerVolume = true;
        this.musicChannel2.ignoreListenerVolume = true;


        // Starts from the saved music volume, and zero when music is switched off.
        this.masterMusicVolume = PlayerPreferences.Instance.Data.MusicVolume;
        if (!PlayerPreferences.Instance.Data.MusicOn)
        {
            this.masterMusicVolume = 0f;
        }
    }

    /// <summary>
    /// Fades the background loop over cutVoicesOnStartDuration seconds and starts the per-frame
    /// music fade. With a rate of 1, a volume of 0.8 reaches 0 after 0.8 s.
    /// </summary>
    public void Kill()
    {
        if (this.bgId != string.Empty)
        {
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.FadeOutLoop(this.bgId, this.cutVoicesOnStartDuration);
            }
        }

        this.menuFadeOut = true;
    }

    void OnMusicVolumeChanged(bool on, float val)
    {
        // When music is switched off, the volume becomes zero; the value passed in is not kept.
        if (on)
        {
            this.masterMusicVolume = val;
        }
        else
        {
            this.masterMusicVolume = 0f;
        }
    }

    void Start()
    {
    }

    void FirstUpdate()
    {
        // With no progression data, tutorialEnabled keeps its default of false.
        LevelProgression data = PlayerPrefsDAO.Instance.GetLevelProgression();

        if (data != null)
        {
            this.tutorialEnabled = !data.TutorialCompleted;
        }

        // The background loop starts once, with its volume and pitch taken from the modifiers.
        if (this.bgId == string.Empty)
        {
            this.bgId = SoundSystem.Instance.SoundManager.StartSoundLoop(this.bgKey);

            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.ChangeSoundLoopProperty(this.bgId, false, SoundManager.SoundProperty.VOLUME, this.bgModifier);
                SoundSystem.Instance.SoundManager.ChangeSoundLoopProperty(this.bgId, false, SoundManager.SoundProperty.PITCH, this.bgPitchModifier);
            }
        }
        // Action scenes play the tutorial track or a random action track. Other scenes play the
        // fixed intro on channel 2, followed by musicKey.
        if (this.thisIsAction)
        {
			if (this.tutorialEnabled)
			{
				this.PlayMusicLoop(this.tutorialKey, AudioSettings.dspTime);
			}
			else
			{
				this.HandleActionMusic();
			}


        }
        else
        {
            if (this.musicDB != null)
            {
                float channelVol;
                bool lead;
                // get the first track and play it
                AudioClip musicLoop = this.musicDB.GetClip(this.musicIntroKey, out channelVol, out lead);
                this.musicChannel2.clip = musicLoop;
                this.channel2Vol = channelVol * this.musicModifier;
                this.musicChannel2.volume = this.masterMusicVolume * this.channel2Vol;
                this.musicChannel2.loop = false;
                this.musicChannel2.Play();

                // The loop is scheduled on the DSP clock for the end of the intro: a 10 s intro
                // started at dspTime 50 gives a loop start of 60.
                double loopTime = AudioSettings.dspTime + musicLoop.length;
                // With no entry offset, a resume after pausing during the intro enters the loop at
                // its start.
                this.sampleTime = 0;
                this.currentLoop = this.musicKey;
                this.PlayMusicLoop(this.musicKey, loopTime);
            }
        }
    }

    void HandleActionMusic()
    {
        if (this.thisIsAction && this.actionMusicList != null)
        {
            // create an index
            Session session = Session.Instance;
            // Builds one starting point per intro entry point, or a single one with an empty intro
            // and 0 samples for a package without intros. Package A with two intros and B with
            // none gives three entries.
            List<MusicPackage.StartingPoint> indexList = new List<MusicPackage.StartingPoint>();

            for (int i = 0; i < this.actionMusicList.Length; i++)
            {
                if (this.actionMusicList[i].introEntryPoints != null && this.actionMusicList[i].introEntryPoints.Length > 0)
                {
                    for (int j = 0; j < this.actionMusicList[i].introEntryPoints.Length; j++)
                    {
                        indexList.Add(new MusicPackage.StartingPoint(this.actionMusicList[i].name,
                                      this.actionMusicList[i].introEntryPoints[j].introKeyword,
                                      this.actionMusicList[i].introEntryPoints[j].samples));
                    }
                }
                else
                {
                    indexList.Add(new MusicPackage.StartingPoint(this.actionMusicList[i].name, string.Empty, 0));
                }
            }

            // COMPARE with session's last played object to prevent playing the same track twice
            // in succession
            if (session != null && indexList.Count > 1)
            {
                MusicPackage.StartingPoint lastPlayed = null;
                // Only runs with more than one entry, so a single entry may repeat. Matching on
                // both loop and intro means the same loop can still play with a different intro.
                lastPlayed = (MusicPackage.StartingPoint)session.Get("MUSIC_LASTPLAYED");
                // The index is built anew each time, so the last track is matched by its loop and intro.
                if (lastPlayed != null)
                {
                    indexList.RemoveAll(p => p.loop == lastPlayed.loop && p.intro == lastPlayed.intro);
                }
            }

            // Pick a random track from this index
            int randomChoice = UnityEngine.Random.Range(0, indexList.Count);

            // Remember it as the last track played
            if (session != null)
            {
                // The stored choice is excluded on the next call. Random.Range with ints excludes
                // its upper bound, so the index runs from 0 to Count-1.
                session.Insert("MUSIC_LASTPLAYED", indexList[randomChoice], true);
            }


            // build the music track, if any, and play this track

            if (this.musicDB != null)
            {
                // With an intro, channel 2 plays it and the loop is scheduled to follow, entering
                // at the stored samples. Without one, the loop starts at once on channel 1.
                if (indexList[randomChoice].intro != string.Empty)
                {
                    float channelVol;
                    bool lead;
                    // get the first track and play it
                    AudioClip musicLoop = this.musicDB.GetClip(indexList[randomChoice].intro, out channelVol, out lead);
                    this.musicChannel2.clip = musicLoop;

                    this.channel2Vol = channelVol * this.musicModifier;
                    this.musicChannel2.volume = this.masterMusicVolume * this.channel2Vol;
                    this.musicChannel2.loop = false;
                    this.musicChannel2.Play();

                    double loopTime = AudioSettings.dspTime + musicLoop.length;
                    this.sampleTime = indexList[randomChoice].samples;
                    this.currentLoop = indexList[randomChoice].loop;
                    this.PlayMusicLoop(this.currentLoop, loopTime, this.sampleTime);
                }
                else
                {
                    this.PlayNow(indexList[randomChoice].loop);
                }
            }
        }
    }

    void Update()
    {
        // FirstUpdate runs on the first frame, after OnEnable has created the channels.
        if (firstUpdate)
        {
            FirstUpdate();
            firstUpdate = false;
        }

		this.UpdateCompression();

        if (this.menuFadeOut)
        {
            // After Kill, the volume falls by cutVoicesOnStartDuration per second.
            this.masterMusicVolume -= Time.deltaTime * this.cutVoicesOnStartDuration;
        }
        // Volumes are reapplied every frame, so volume changes, compression and the fade all take
        // effect.
        this.UpdateMusicLevels();
    }

	void UpdateCompression()
	{
		// The ramp advances only while the sound manager's effect level is above 0.5; otherwise
		// compressionLevel holds its value.
		if (this.compressionRamp != null && SoundSystem.Instance.SoundManager.MasterSoundEffectLevel > 0.5f)
		{
			this.compressionRamp.Update(Time.deltaTime);
			this.compressionLevel = this.compressionRamp.Value;
		}
	}

    /// <summary>
    /// Starts the clip at once from sample 0 as a loop on channel 1, whatever musicLoopHasIntro
    /// says.
    /// </summary>
    void PlayNow(string key)
    {
        if (this.musicChannel1 != null && this.musicDB != null)
        {
            float channelVol;
            bool lead;
            // get the first track and play it
            AudioClip clip = this.musicDB.GetClip(key, out channelVol, out lead);
            this.musicChannel1.clip = clip;
            this.channel1Vol = channelVol * this.musicModifier;
            this.musicChannel1.volume = this.masterMusicVolume * this.channel1Vol;
            this.musicChannel1.loop = true;
            this.musicChannel1.timeSamples = 0;
            this.musicChannel1.PlayScheduled(AudioSettings.dspTime);
        }
    }

    void PlayMusicLoop(string key, double time)
    {
        if (this.musicChannel1 != null && this.musicDB != null)
        {
            float channelVol;
            bool lead;
            // get the first track and play it
            AudioClip musicLoop = this.musicDB.GetClip(key, out channelVol, out lead);
            this.musicChannel1.clip = musicLoop;
            this.channel1Vol = channelVol * this.musicModifier;
            this.musicChannel1.volume = this.masterMusicVolume * this.channel1Vol;
            this.musicChannel1.loop = true;
            if (this.musicLoopHasIntro)
            {
                this.musicChannel1.PlayScheduled(time);
            }
            else
            {
                this.musicChannel1.Stop();
                this.musicChannel1.Play();
            }
        }
    }

    /// <summary>
    /// Same as the overload above, but it enters the loop at atSamples: 44100 at a 44.1 kHz clip
    /// rate means one second in.
    /// </summary>
    void PlayMusicLoop(string key, double time, int atSamples)
    {
        if (this.musicChannel1 != null && this.musicDB != null)
        {
            float channelVol;
            bool lead;
            // get the first track and play it
            AudioClip musicLoop = this.musicDB.GetClip(key, out channelVol, out lead);
            this.musicChannel1.clip = musicLoop;
            this.channel1Vol = channelVol * this.musicModifier;
            this.musicChannel1.volume = this.masterMusicVolume * this.channel1Vol;
            this.musicChannel1.loop = true;
            this.musicChannel1.timeSamples = atSamples;
            if (this.musicLoopHasIntro)
            {
                this.musicChannel1.PlayScheduled(time);
            }
            else
            {
                this.musicChannel1.Stop();
                this.musicChannel1.Play();
            }
        }
    }

    void UpdateMusicLevels()
    {
        if (this.musicChannel1 != null)
        {
            // Three factors multiply: master 0.8, clip 0.9 and compression 0.5 give 0.36.
            float vol = this.masterMusicVolume * this.channel1Vol * this.compressionLevel;

            this.musicChannel1.volume = vol;
        }

        if (this.musicChannel2 != null)
        {
            this.musicChannel2.volume = this.masterMusicVolume * this.channel2Vol * this.compressionLevel;
        }
    }

    // defines a music package. An index is created which will contain
    // starting points for the entire music package. This index will determine
    // the behaviour of the system.
    [Serializable]
    public class MusicPackage
    {
        /// <summary>
        /// The package name serves as the loop key in the starting-point index.
        /// </summary>
        public string name;
        public IntroEntryPoint[] introEntryPoints;

        /// <summary>
        /// True when the package lists at least one intro entry point.
        /// </summary>
        public bool HasIntro()
        {
            if (this.introEntryPoints.Length > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Each entry point pairs an intro clip keyword with the sample offset into the loop where
        /// playback enters after that intro.
        /// </summary>
        [Serializable]
        public class IntroEntryPoint
        {
            public int samples;
            public string introKeyword;

            public IntroEntryPoint(string keyword, int samples)
            {
                this.samples = samples;
                this.introKeyword = keyword;
            }
        }

        // temporary class to carry information about the entry point
        public class StartingPoint
        {
            /// <summary>
            /// These objects are stored in the session as the last played track and compared by
            /// their loop and intro keys.
            /// </summary>
            public string loop;
            public string intro;
            public int samples;

            public StartingPoint(string loop, string intro, int samples)
            {
                this.loop = loop;
                this.intro = intro;
                this.samples = samples;
            }
        }
    }
}
