/// <summary>
/// This class is for holding game wide constants. 
/// </summary>
using System.Collections.Generic;
using static Warfare;

public abstract class GameConstants
{
    #region Scoring
    /// <summary>
    /// Score values are awarded per event.
    /// </summary>
    public const int R1ScoreValue       = 30;
    public const int R2ScoreValue       = 15;
    public const int R3ScoreValue       = 500;
    public const int KillScoreValue     = 20;
    public const int BossKillScoreValue = 5000;
    #endregion

    /// <summary>
    /// Unity layer indices must be in the range 0–31; 31 is the last layer.
    /// </summary>
    public const int touchAwareLayer = 9;
    public const int aiGridTestLayer = 31;
    public const string roadBlockFolderName = "BlockPrefabs/";
    public const string obstacleFolderName  = "ObjectPrefabs/";

    /// <summary>
    /// The index order must match Director.profiles, which is indexed by the same buildIndex.
    /// </summary>
    public static readonly string[] profileNames           = {
        "Alex", "Blake", "Casey", "Drew"
    };

    // these profiles will receive an analytics event if part unlocked
    public static readonly string[] partAccessibleProfiles = {
        "Alex", "Casey"
    };

    /// <summary>
    /// The Trigger Types
    /// </summary>
    public enum TriggerType
    {
        COLLECTIBLE_CONTROL,
        ALTER_SPEED,
        DISPLAY_CONTENT,
        PLAY_MUSIC,
        PLAY_AUDIO,
        SPAWN_ENEMY_SQUAD,
        SPAWN_BOSS,
        ALTER_CAMERA_FOV,
        CHANGE_RENDER_SETTINGS,
        CUSTOM_TRIGGER,
        ENEMY_RETREAT
    }

    /// <summary>
    /// This enum lists the available stock conditions which triggers designer tutorial event.
    /// </summary>
    public enum StockConditions
    {
        ACTION_SWIPE_LEFT,
        ACTION_SWIPE_RIGHT,
        ACTION_FIREPOUNDER,
        ACTION_FIREGATLING,
        DEATH_BOSS,
        DEATH_ALLENEMIES,
        CUSTOMEVENT
    }

    /// <summary>
    /// This holds the hash codes of what can and can be held by enemy fighters.
    /// </summary>
    public static readonly Dictionary<EnemyType, int[]> enemyWeaponLayoutLookup          = new Dictionary<EnemyType, int[]>()
    {
        {
            EnemyType.Fatbird,
            new int[] {0, 3, 4, 5}
        },
        {
            EnemyType.Wingbot,
            new int[] {0, 1, 4}
        },
        {
            EnemyType.Robotruck,
            new int[] {0, 4, 6}
        }
    };

    public const string designDataHolderPath = "DataHolders/newDataHolder";

    #region TheCaveThemePaths
    public const string testPath        = "IceTheme/";
    public const string iceThemePath    = "IceTheme/";
    public const string lowTechPath     = "Test/";
    public const string highTechPath    = "Test/";
    public const string cityThemePath   = "Test/";
    public const string desertThemePath = "Test/";
    #endregion

    #region RealTestMission
    public const string testMission = "Real Test Mission";
    public const bool runTestMission = true;
    #endregion
    public const string defaultEnemyName = "Seeker";

    public const string preferencesFilePath     = "Assets/Resources/DataHolders/editorPreferences.cfg";
    public const string gameSettingsFilePath    = "/Settings";
    public const string gameSettingsFileName    = "/settings.json";

    /// <summary>
    /// Constants that are used by Settings component.
    /// </summary>
    #region Settings Constants
    public const float aiCubeSize = 25f;
    /// <summary>
    /// These are the grid dimensions in cubes of aiCubeSize units each; for example, the X extent
    /// is 9 × 25 = 225 units.
    /// </summary>
    public const int aiCubeXSize = 9;
    public const int aiCubeYSize = 4;
    public const int aiCubeZSize = 8;
    public const int angularResolution = 5;
    #endregion

    public const string versionString = "Pre Alpha v 0.07";
}
