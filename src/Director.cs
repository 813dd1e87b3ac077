using UnityEngine;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

/// <summary>
/// Scene : GamePlay
/// This script is responsible for all level creation and flow control of the game, mainly:
/// - Listen Game Manager for game events like level pause etc
/// - Spawn Sector Pooler, which is responsible creating and releasing sectors and all enemy squads
/// - Initialize Level Flow related with profile and level 
/// - Spawn FX System, Initial Pool of FXs
/// - Listen all events triggered by road obstacles and libraries
///
/// </summary>

public class Director : MonoBehaviour
{
    //Properties
    public string[] LastSectors
    {
        get { return lastSectors; }
    }

    #region Editable Parameters
    public Tractor shipTractor;                                                         //Tractor component of the ship for manipulating ship position
    public GameObject fxPooler;                                                         //Pooled Game Objects That are Reusable for performance
    public int headStartSpeed;                                                          //Speed of the level when hades headstart is on
    public float headStartInTime;                                                       //Time it take to reach head start speed
    public float headStartOutTime;                                                  //Time it take to reach level's default speed from head start speed
    public GameObject sectorPooler;                                     // Master component that creates sectors and enemy squads
    public GameObject reviveWhiteOutQuad;                           //Full white FX object that is used for player revival
    public bool useProfileData;                                                         //if true, links with database of profiles
    public GameObject[] profiles;                                           //profiles that contaiets sequence, sector and enemy squad information
    #endregion

    #region Local Variables
    private bool isGamePaused;                     //Set true when pause menu is active
    private bool isTutorialPaused;                  //Set true if the pause is originated by tutorial events
    private SectorPooler runtimeSectorPooler;       //Holder of sectorPooler Variable that is instantiated at runtime
    private LevelCreationProfile currentProfile;        //Holder of profile that is instantiated at runtime
    private string[] lastSectors;                       //Holds the last two sectors the user has played for internal analytics use
    private int currentMilestone;                   //Current milestone for palyer
    private bool playerAchievedLastMilestone;   //  //Controler check variable for last milestone achievement
    private bool firstUpdateDone;                       //Variable for checking first update
    #endregion

    #region Hide-Inspector Public Fields
    [HideInInspector]
    public int           buildIndex;        //Set by level select, profile data use only
    [HideInInspector]
    public int           levelFlowIndex;    //Set by level select, profile data use only
    [HideInInspector]
    public bool          overrideTutorial;    //Set by level select, profile data use only
    [HideInInspector]
    public bool isCustomTutorial;               //Forces the tutorial to be the custom one if it is neccessary
    [HideInInspector]
    public string customTutorial;               //Custom Tutorial if it is necessary
    #endregion

    #region Timers
    private string highscoreTimerId;
    #endregion

    #region Internal Debugging
    #endregion

    #region private vars
    private string headstartLoopSoundId = string.Empty; //sound loop that's played when we activate headstart bonus

    private IPlayerDAO playerDAO;
    private LevelProgression levelProgression;
    #endregion

    // NEW TUTORIAL> 
    private TutorialDirector tutorialDirector;
    private TutorialControls tutorialControls;
    private TutorialSoundHandler tutorialSounds;
    // <NEW TUTORIAL.

    #region Event Handlers
    void OnEnable()
    {
        //register to game events
        GameManager.OnPlayerRevived       += OnPlayerRevived;
        GameManager.OnLevelPaused         += OnLevelPaused;
        GameManager.OnLevelFinished       += OnLevelFinished;
        GameManager.OnApplicationPaused   += OnApplicationPaused;

        GamePlayEventManager.OnPauseButtonCommand             += OnPauseButtonCommand;
        GamePlayEventManager.OnResumeScreenEnd                += OnResumeScreenEnd;
        GamePlayEventManager.OnTrigger                        += OnTrigger;
        GamePlayEventManager.OnMilestoneChanged       += OnMilestoneChanged;

        LevelCreationEventManager.OnHeadstartUpdate += OnHeadstartUpdate;

        UIManager.OnHeadstartActivated += OnHeadstartActivated;
        UIManager.OnNewHighscore += OnNewHighscore;
        GameManager.OnTutorialCompleted += OnTutorialCompleted;

        #region Set Analytic Track Arrays
        // The array is created here, before any sector trigger can arrive, and reset on every
        // enable; OnTrigger shifts entries left, so the oldest sector always sits in index 0 and
        // "-NONE-" marks an empty slot.
        lastSectors = new string[2];
        lastSectors[0] = "-NONE-";
        lastSectors[1] = "-NONE-";
        #endregion
    }
    //GameEvent Listeners
    /// <summary>
    /// Invoked when new highscore reached. Plays sounds.
    /// </summary>
    /// <param name="changeAmount">Change amount.</param>
    void OnNewHighscore(int changeAmount)
    {
        SoundManager sManager = SoundSystem.Instance.SoundManager;
        if(sManager != null)
        {
            sManager.PlaySound("UINewRank", 1f);
            sManager.PlaySound("UIApplause", 1f);
        }  
    }

    private void OnMilestoneChanged(int newMilestone)
    {
        // A new milestone starts as not yet reached; only the FIRSTROADBLOCKINMILESTONE trigger
        // sets this flag back to true.
        this.playerAchievedLastMilestone = false;
        this.currentMilestone = newMilestone;

    }

    void OnDisable()
    {
        // The highscore timer id is cleared on disable so a later enable does not reuse a stale
        // id.
        highscoreTimerId = string.Empty;

        //Unregister from all game events
        GameManager.OnPlayerRevived -= OnPlayerRevived;
        GameManager.OnLevelPaused   -= OnLevelPaused;
        GameManager.OnLevelFinished -= OnLevelFinished;
        GameManager.OnApplicationPaused -= OnApplicationPaused;
        
        GamePlayEventManager.OnPauseButtonCommand             -= OnPauseButtonCommand;
        GamePlayEventManager.OnResumeScreenEnd                -= OnResumeScreenEnd;
        GamePlayEventManager.OnTrigger                        -= OnTrigger;
        GamePlayEventManager.OnMilestoneChanged       -= OnMilestoneChanged;

        LevelCreationEventManager.OnHeadstartUpdate -= OnHeadstartUpdate;

        UIManager.OnHeadstartActivated -= OnHeadstartActivated;
        UIManager.OnNewHighscore -= OnNewHighscore;
        GameManager.OnTutorialCompleted -= OnTutorialCompleted;
    }

    void Start()
    {
        // Start goes straight to the start-animation handler, so Initialize and DirectorStart run
        // on the first frame, before Update sends its first-update event.
        OnStartAnimationEnd();
    }

    void OnLevelPaused(bool paused, bool tutorial)
    {
        isGamePaused = paused;
        isTutorialPaused = tutorial;
    }

    void OnApplicationPaused(bool isApplicationPaused)
    {
        // When the app goes to the background, an unpaused level is paused through GameManager.
        // Resuming the app never unpauses by itself: it only asks the UI to check the pause
        // screen, and only when the pause was not raised by the tutorial.
        if (isApplicationPaused == true)
        {
            // ApplicationPause called
            if (isGamePaused == false)
            {
                // not paused, so pause it
                GameManager.TriggerLevelPaused(true, false);
                // The flag is set locally as well, so the state holds even if this object's
                // OnLevelPaused listener is not invoked by the trigger.
                isGamePaused = true;
            }

        }
        else
        {
            // ApplicationResume Called
            if (isGamePaused == true && isTutorialPaused == false)
            {
                UIManager.TriggerCheckPauseScreenStatus();
            }

        }
    }
    void OnStartAnimationEnd()
    {
        Initialize();
        DirectorStart();
    }

    void OnLevelFinished(bool forced)
    {
        DeInitialize();
    }
    #endregion

    #region Initialization Functions
    void Initialize ()
    {
        // A missing tractor stops the level here; the revive path reads shipTractor without a null
        // check.
        if (shipTractor == null) {
            DebugWrapper.LogError("npE: Ship Tractor reference is missing. Please assign a Ship Tractor to Director.");
            throw new MissingReferenceException();
        }
    }
    void OnHeadstartActivated()
    {
        GamePlayEventManager.TriggerLaunchHeadstart();

    }

    void OnHeadstartUpdate(bool isActive) {
    }

    /// <summary>
    /// The player leaves pause only after the resume screen ends; the pause button shows that
    /// screen and does not unpause directly.
    /// </summary>
    void OnResumeScreenEnd()
    {
        GameManager.TriggerLevelPaused(false, false);
        isGamePaused = false;
    }

    void OnPlayerRevived (bool revived) {
        // Both outcomes unpause the level and send the revive speed-up event; only the branches
        // that follow differ.
        GameManager.TriggerLevelPaused(false, false);
        GamePlayEventManager.TriggerPlayerReviveSpeedUp();
        if (revived == true) {
            GameObject ship = shipTractor.tractedShip;

            if ((SoundSystem.Instance != null) && (SoundSystem.Instance.SoundManager != null))
            {
                SoundSystem.Instance.SoundManager.PlaySound("Player_Revive", 1f);
            }

            //Allow old sectors to be thrown away
            GameManager.TriggerLevelRestarted();

            GamePlayEventManager.TriggerStartImmortality(false);

            // The ship collider is turned off for the revive, so the ship cannot be hit while it
            // comes back.
            if (ship != null && ship.collider != null) { ship.collider.enabled = false; }
            GameObject overlay = WeaponFxManager.Instance.GetNextFreeOf(reviveWhiteOutQuad, null);
            if (overlay != null) {
                Transform overlayTransform = overlay.transform;
                Transform camTransform = Camera.main.transform;
                overlay.SetActive(true);

                // The white-out quad is placed 5 units along world Z from the camera, scaled to
                // 100x100 so it fills the view, then parented to the camera so it moves with it.
                overlayTransform.position = new Vector3(camTransform.position.x, camTransform.position.y, camTransform.position.z + 5.0f);
                overlayTransform.rotation = camTransform.rotation;
                Vector3 scaleFactor = new Vector3(100.0f, 100.0f, 1.0f);
                overlayTransform.localScale = scaleFactor;
                overlayTransform.parent = camTransform;   // Easy way to attach overlay to camera frustum
            }
        }
        else {
            // player's dead.
            shipTractor = null;
            UIManager.TriggerGunshipExplosionAnimationEnded();

            if ((SoundSystem.Instance != null) && (SoundSystem.Instance.SoundManager != null))
            {
                SoundSystem.Instance.SoundManager.PlaySound("UIResults", 1f);
            }
        }
    }
    #endregion

    #region Public Functions
    void DirectorStart()
    {
        // A first run has no saved progression, so a new one is stored; TutorialCompleted on it
        // decides whether the tutorial runs.
        playerDAO = PlayerPrefsDAO.Instance;
        levelProgression = playerDAO.GetLevelProgression();

        if (levelProgression == null)
        {
            levelProgression = new LevelProgression();
            playerDAO.Insert(levelProgression);
        }

        GameObject tmpRuntimeSP = Instantiate(sectorPooler) as GameObject; 
        runtimeSectorPooler = tmpRuntimeSP.GetComponent<SectorPooler>();

        if (useProfileData) {
            String profileName;
            int profileIndex = this.buildIndex;
            // buildIndex picks both the profile name and the profile prefab, so profileNames and
            // profiles must keep the same order and length. An index out of range throws here.
            profileName = GameConstants.profileNames[this.buildIndex];

            LanveRenLevelUtility.Debug.Log("Profile:" + profileName);

            GameObject tmpRuntimeProfile = Instantiate(profiles[profileIndex]) as GameObject;
            currentProfile = tmpRuntimeProfile.GetComponent<LevelCreationProfile>();
            // The underscore prefix marks the runtime copy of the profile in the scene hierarchy.
            tmpRuntimeProfile.name = "_" + tmpRuntimeProfile.name;
            LevelFlow flow = currentProfile.levelFlowDatabase.currentLevelFlow;
            // The override flag is written into the shared flow asset before SectorManager.SetUp
            // reads it.
            flow.overrideTutorialRegistry = this.overrideTutorial;
            SectorManager.Instance.SetUp(runtimeSectorPooler, flow, currentProfile.sectorDatabase, currentProfile.enemySquadDatabase, !levelProgression.TutorialCompleted);
        }
        else {

            LevelFlow tmpFlow = runtimeSectorPooler.levelFlowDatabase.currentLevelFlow;
            tmpFlow.overrideTutorialRegistry = this.overrideTutorial;

            if (this.isCustomTutorial)
            {
                tmpFlow.tutorialSectorName = this.customTutorial;
            }

            SectorManager.Instance.SetUp(runtimeSectorPooler, tmpFlow, runtimeSectorPooler.sectorDatabase, runtimeSectorPooler.enemySquadDatabase, !levelProgression.TutorialCompleted);
        }
        


        Instantiate(fxPooler, Vector3.zero, Quaternion.identity);

        // The FX pooler prefab is instantiated before the generic pool is initialized, and both
        // happen before the level-start event.
        WeaponFxManager.TriggerInitializeGenericPool();
        GameManager.TriggerLevelStarted();

        // NEW TUTORIAL>
        if ((!this.levelProgression.TutorialCompleted) || (overrideTutorial))
        {
            // The tutorial director is taken only when the tutorial is unfinished or overridden.
            // Otherwise it stays null, and the tutorial controls and sounds are never created.
            this.tutorialDirector = TutorialDirector.Instance;
        }
        
        LevelCreationEventManager.TriggerLevelCreationStart();

        if (this.tutorialDirector != null)
        {
            //Yap control sistemini aciyoruz
            this.tutorialControls = new TutorialControls();
            this.tutorialSounds = new TutorialSoundHandler();
            this.tutorialDirector.Start();
        }
        // <NEW TUTORIAL
    }

    void DeInitialize()
    {
        this.shipTractor = null;

        // The managers are killed before they are released, and the tractor is cleared first so no
        // later revive can use it.
        SectorManager.Instance.Kill();
        TargettingManager.Instance.Kill();

        TargettingManager.Release();
        SectorManager.Release();
        RoadMaster.Release();
    }

    void OnPauseButtonCommand()
    {
        // When already paused, the button asks for the resume screen instead of unpausing; a
        // button pause is marked as not coming from the tutorial.
        if (isGamePaused == true)
        {
            GamePlayEventManager.TriggerShowResumeScreen();
        }
        else
        {
            GameManager.TriggerLevelPaused(true, false);
            this.isGamePaused = true;
            this.isTutorialPaused = false;
        }
    }
    #endregion

    void Update()
    {
        if (!firstUpdateDone)
        {
            // This is sent once per Director lifetime, on the first frame after the level is set
            // up.
            LevelCreationEventManager.TriggerFirstUpdate();
            firstUpdateDone = true;
        }
    }

    private void OnTutorialCompleted()
    {
        // Completion is saved at once, so the tutorial does not run on the next session even if
        // this one ends early.
        this.levelProgression.TutorialCompleted = true;
        playerDAO.Insert(this.levelProgression);

        // NEW TUTORIAL
        if (this.tutorialControls != null)
        {
            this.tutorialControls.Release();
        }
        if (this.tutorialSounds != null)
        {
            this.tutorialSounds.Kill();
        }
        this.tutorialSounds = null;
        this.tutorialControls = null;
        //<NEW TUTORIAL


        if (PlayerPrefs.HasKey("install_time"))
        {
            // install_time is parsed with the en-US culture and compared with UtcNow, so it has to
            // be stored as a UTC en-US date string. A string that does not parse makes
            // DateTime.Parse throw.
            DateTime timeWhenInstalled = DateTime.Parse(PlayerPrefs.GetString("install_time"), CultureInfo.GetCultureInfo("en-US"));
            TimeSpan durationOfPlay = DateTime.UtcNow - timeWhenInstalled;
        }
    }

    private void OnTrigger(GameConstants.TriggerType type, String[] parameters)
    {
        switch (type)
        {
            case GameConstants.TriggerType.ALTER_SPEED:
                int lerpTime;
                float speed;

                // parameters[0] is the lerp time as an integer and parameters[1] is the speed as a
                // float. A missing or unparsable value drops the trigger without any error.
                if (parameters != null && parameters.Length > 1 && int.TryParse(parameters[0], out lerpTime) && float.TryParse(parameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out speed))
                {
                    GamePlayEventManager.TriggerChangeFlightSpeed(lerpTime, speed);
                }
                break;


            case GameConstants.TriggerType.DISPLAY_CONTENT:
                if (parameters != null && parameters.Length > 0)
                {
                    if (parameters[0] == "FIRSTROADBLOCKINMILESTONE")
                    {
                        this.playerAchievedLastMilestone = true;
                        PlayerProgressionKeeper.Instance.Milestone = this.currentMilestone;
                        GamePlayEventManager.TriggerPlayerEntersMilestone(this.currentMilestone);

                    }
                    else if (parameters[0] == "FIRSTROADBLOCKINLASTSECTOR")
                    {
                        // If the milestone roadblock has not been seen since the last milestone
                        // change, the last sector is credited to the previous milestone. For
                        // example, milestone 3 not reached reports 2.
                        if (this.playerAchievedLastMilestone == true)
                        {
                            GamePlayEventManager.TriggerPlayerEntersLastSectorOfMilestone(this.currentMilestone);
                        }
                        else
                        {
                            GamePlayEventManager.TriggerPlayerEntersLastSectorOfMilestone(this.currentMilestone - 1);
                        }

                    }
                    else if ((parameters[0] == "FIRSTROADBLOCKINSECTOR") && (parameters.Length == 2))
                    {


                        StringBuilder trackingName = new StringBuilder();
                        // A sector id "S12" is stored as "[S12]"; the array then shifts, for
                        // example from {"-NONE-","[S11]"} to {"[S11]","[S12]"}.
                        trackingName.AppendFormat("[{0}]", parameters[1]);

                        LanveRenLevelUtility.Debug.LogSector(trackingName.ToString());


                        if (this.lastSectors != null)
                        {
                            this.lastSectors[0] = lastSectors[1];
                            this.lastSectors[1] = trackingName.ToString();

                            // The keeper gets the same array instance, not a copy.
                            PlayerProgressionKeeper.Instance.LastTwoSectors = this.LastSectors;
                        }

                    }
                    else { }
                }
                break;

            case GameConstants.TriggerType.CUSTOM_TRIGGER:
                if (parameters != null && parameters.Length > 0)
                {
                    if (parameters[0] == "BANG")
                    {
                        Debug.Log("Bang!");
                    }
                }
                break;
        }
    }
}
