/*
 * Persists each game record as a JSON string under its own PlayerPrefs key, using JsonWriter to
 * save and JsonReader to load. Every write and delete is followed by PlayerPrefs.Save, so the
 * change is flushed at once rather than left pending. Reads go through GetJsonValue, which yields
 * null for a key that was never written, so callers such as PlayerPreferences must supply their
 * own defaults. Leaderboards are stored inside a LeaderboardWrapper object rather than as a bare
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;


public class PlayerPrefsDAO : IPlayerDAO
{
	/// <summary>
	/// These key strings locate existing saved data; changing one leaves the old entry unreachable,
	/// and the matching getter returns null.
	/// </summary>
	private const string PLAYER_PROGRESSION = "player_progression";

	private const string PLAYER_SCORE = "player_score";

	private const string MISSION_PROGRESSION = "mission_progression";

	private const string PLAYER_PREFERENCES = "player_preferences";     

	private const string LEVEL_PROGRESSION = "level_progression";

	private const string FB_ME = "fb_me";

	private const string FB_LB = "fb_leaderboard";

	private const string FB_PLB = "previous_fb_leaderboard";

	/// <summary>
	/// Created on first use behind a double-checked lock; volatile keeps other threads from seeing
	/// the reference before construction finishes.
	/// </summary>
	private static volatile PlayerPrefsDAO instance;

	private static object syncLock = new object();

	private PlayerPrefsDAO ()
	{

	}

	public static PlayerPrefsDAO Instance {
		get {

			if (instance == null) {
				lock (syncLock) {
					if (instance == null) {
						instance = new PlayerPrefsDAO ();
					}
				}
			}

			return instance;			
		}

	}

	public string GetSeed ()
	{
		// Returns Unity's per-device identifier, so the value differs between devices.
		return SystemInfo.deviceUniqueIdentifier;
	}


	#region C:DU
	public void Insert (PlayerProgression progression)
	{
		PlayerPrefs.SetString (PLAYER_PROGRESSION, JsonWriter.Serialize (progression));
		PlayerPrefs.Save ();
	}

	public void Insert (PlayerScore score)
	{
		PlayerPrefs.SetString (PLAYER_SCORE, JsonWriter.Serialize (score));
		PlayerPrefs.Save ();
	}

	public void Insert (MissionProgression missionProgression)
	{
		PlayerPrefs.SetString (MISSION_PROGRESSION, JsonWriter.Serialize (missionProgression));
		PlayerPrefs.Save ();
	}

	public void Insert (LevelProgression progression)
	{
		PlayerPrefs.SetString (LEVEL_PROGRESSION, JsonWriter.Serialize (progression));
		PlayerPrefs.Save ();
	}

    public void Insert (PlayerPreferencesData data)
    {

        PlayerPrefs.SetString (PLAYER_PREFERENCES, JsonWriter.Serialize (data));
		PlayerPrefs.Save ();
    }

    public void Insert (FbUser user)
    {
        PlayerPrefs.SetString(FB_ME, JsonWriter.Serialize(user));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Both leaderboard slots share one private writer that differs only in the key, so the current
    /// and previous lists never overwrite each other.
    /// </summary>
    public void Insert (List<FbLeaderboardEntry> leaderboard)
    {
        this.Insert(leaderboard, FB_LB);
    }

    public void InsertPreviousFbLeaderboard (List<FbLeaderboardEntry> leaderboard)
    {
        this.Insert(leaderboard, FB_PLB);
    }

    #endregion

    #region R(etrieve)
	public PlayerProgression GetProgression ()
	{
		return GetJsonValue<PlayerProgression> (PLAYER_PROGRESSION);
	}

	public PlayerScore GetScore ()
	{
		return GetJsonValue<PlayerScore> (PLAYER_SCORE);
	}

	public MissionProgression GetMissionProgression ()
	{
		return  GetJsonValue<MissionProgression> (MISSION_PROGRESSION);
	}

	public LevelProgression GetLevelProgression ()
	{
		return  GetJsonValue<LevelProgression> (LEVEL_PROGRESSION);
	}

	public PlayerPreferencesData GetPlayerPreferences ()
	{
		return  GetJsonValue<PlayerPreferencesData> (PLAYER_PREFERENCES);
	}

	public FbUser GetFbMe ()
	{
		return GetJsonValue<FbUser> (FB_ME);
	}

	public List<FbLeaderboardEntry> GetFbLeaderboard ()
	{
		return GetFbLeaderboard(FB_LB);
	}

	public List<FbLeaderboardEntry> GetPreviousFbLeaderboard ()
	{
		return GetFbLeaderboard(FB_PLB);
	}

    #endregion
	#region D(elete)
	public void DeleteProgression ()
	{
		PlayerPrefs.DeleteKey (PLAYER_PROGRESSION);
		PlayerPrefs.Save ();
	}

	public void DeleteScore ()
	{
		PlayerPrefs.DeleteKey (PLAYER_SCORE);
		PlayerPrefs.Save ();
	}

	public void DeleteMissionProgression ()
	{
		PlayerPrefs.DeleteKey (MISSION_PROGRESSION);
		PlayerPrefs.Save ();
	}

	public void DeleteLevelProgression ()
	{
		PlayerPrefs.DeleteKey (LEVEL_PROGRESSION);
		PlayerPrefs.Save ();
	}

    public void DeleteFbMe ()
    {
        PlayerPrefs.DeleteKey(FB_ME);
        PlayerPrefs.Save();
    }

    public void DeleteFbLeaderboard ()
    {
        PlayerPrefs.DeleteKey(FB_LB);
        PlayerPrefs.Save();
    }

    #endregion
	#region ClearDB()
	public void ClearDB ()
	{
		// DeleteAll removes every PlayerPrefs key of the application, not just the keys above,
		// including keys set elsewhere such as DebugMode.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save ();		
	}
	#endregion

    private void Insert(List<FbLeaderboardEntry> leaderboard, string leaderboardName)
    {
        // The list is wrapped in an object before serializing, and GetFbLeaderboard reads back the
        // same wrapper shape, so both must change together.
        LeaderboardWrapper lw = new LeaderboardWrapper();
        lw.Leaderboard = leaderboard;

        PlayerPrefs.SetString(leaderboardName, JsonWriter.Serialize(lw));
        PlayerPrefs.Save();
    }

    private List<FbLeaderboardEntry> GetFbLeaderboard(string leaderboardName)
    {
        LeaderboardWrapper lw = GetJsonValue<LeaderboardWrapper>(leaderboardName);
        // A missing key yields a null wrapper, so the caller gets null rather than an empty list.
        if (lw != null)
        {
            return lw.Leaderboard;
        }

        return null;
    }

    private T GetJsonValue<T>(string key)
    {
        // Passing null as the default makes an absent key come back as null, which is how a
        // never-saved record is detected. default(T) is then null for class types.
        string jsonString = PlayerPrefs.GetString(key, null);

        if (jsonString != null)
        {
            return JsonReader.Deserialize<T>(jsonString);
        }

        return default(T);
    }
}
