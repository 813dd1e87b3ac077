/*
 * Storage contract for player records, grouped into insert, get and delete calls, with a seed
 * getter and a call that clears everything.
 */
using System.Collections.Generic;
using DbEnt;

public interface IPlayerDAO
{
	string GetSeed();
	void Insert(PlayerProgression progression);
	void Insert(PlayerScore score);
	void Insert(MissionProgression missionProgression);
	void Insert(PlayerPreferencesData data);
	void Insert(LevelProgression progression);
	void Insert(FbUser user);
	void Insert(List<FbLeaderboardEntry> leaderboard);
	/// <summary>
	/// The previous leaderboard has its own insert because both lists share the same element type.
	/// </summary>
	void InsertPreviousFbLeaderboard(List<FbLeaderboardEntry> leaderboard);

	PlayerProgression GetProgression();
	PlayerScore GetScore();
	MissionProgression GetMissionProgression();
	PlayerPreferencesData GetPlayerPreferences();
	LevelProgression GetLevelProgression();
	FbUser GetFbMe();
	List<FbLeaderboardEntry> GetFbLeaderboard();
	List<FbLeaderboardEntry> GetPreviousFbLeaderboard();

	void DeleteProgression();
	void DeleteScore();
	void DeleteMissionProgression();

	/// <summary>
	/// Player preferences and the previous leaderboard have no delete call here.
	/// </summary>
	void DeleteLevelProgression();
	void DeleteFbMe();
	void DeleteFbLeaderboard();

	void ClearDB();
}
