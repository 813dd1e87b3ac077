using System;
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;


/// <summary>
/// If we have a session then logging the user out of FB is also going to log her out of the server side service.
/// </summary>
public class SocialNetworking : BaseService {
	/// <summary>
	/// Stands in for the player's id on the dummy leaderboard, where there is no social-network id
	/// to match against.
	/// </summary>
	private const string DUMMY_ID = "----";
	
	public string[] fbReadPermissions;
	public string[] fbPublishPermissions;
	public int fbProfilePicUpdateIntervalInDays = 3;

	private bool sessionValid = false;
	private bool sessionValidOnServer = false;
	private FbUser me;
	private FbFriends myFriends;	
	private List<FbLeaderboardEntry> leaderboard;
	private List<FbLeaderboardEntry> previousLeaderboard;
	private bool cachedScoreSent = false;
	
	// Server API
	private string fbInfoRequestMapping = "/m/pub/social/fbInfo";
	private string fbScoreRequestMapping = "/m/pub/social/fbScore";
	private string fbLogoutRequestMapping = "/m/pub/social/fbLogout";	
	
	private IPlayerDAO playerDao;
	
    public event Action<bool, List<FbLeaderboardEntry>> OnFbLeaderboardReceived;	
    public event Action<bool> OnFbLoginResult;
    public event Action OnFbLogout;

	private SocialNetworking() {}	
	private static volatile SocialNetworking instance;
	private static object syncLock = new object();
	
	/// <summary>
	/// Looks the instance up in the scene on first access and never creates one, so this returns
	/// null when no SocialNetworking component exists.
	/// </summary>
	public static SocialNetworking Instance {
		 get {
			 if (instance == null) {
				 lock (syncLock) {
					 if (instance == null) {
						 instance = FindObjectOfType(typeof(SocialNetworking)) as SocialNetworking;	
					 }
				 }
			 }
		
			 return instance;
     	}
	}
	
	public bool SessionValid { get { return sessionValid; } }
	public bool SessionValidOnServer { get { return sessionValidOnServer; } }
	public FbUser Me { get { return me; } }
	public FbFriends MyFriends { get { return myFriends; } set { myFriends = value; } }
	public List<FbLeaderboardEntry> Leaderboard { get { return leaderboard; } }
	/// <summary>
	/// Each read inserts a fresh player entry into the list held by GameData, so repeated reads add
	/// the player again unless that list is rebuilt per call.
	/// </summary>
	public List<FbLeaderboardEntry> DummyLeaderboard {
		get {
			// Add player's entry to the dummy leaderboard 
			var dummyLeaderboard = GameData.Instance.DummyLeaderboard.Leaderboard;
			int highestScore = PlayerProgressionKeeper.Instance.Score.HighestScore;
			FbLeaderboardEntry myEntry = new FbLeaderboardEntry();
			myEntry.Id = DUMMY_ID;
			myEntry.Name = UIUtility.NguiLocalize("you", UIUtility.LetterCase.Title);
			myEntry.Score = highestScore;
			AddMyEntry(myEntry, dummyLeaderboard);
			return dummyLeaderboard;
		}
	}
	
	public bool CachedScoreSent { get { return cachedScoreSent; } }
		
    public string FBAccessToken() {
        return null;
    }

	
	public void FBLogin() {
	}
		
    /// <summary>
    /// Local state is cleared whether or not the server logout request succeeds; the logout request
    /// goes out only while me is still set, so it must be sent before me is nulled.
    /// </summary>
    public void FBLogout() {
        FBCheckSessionValidityOnServer();
		if (me != null) {
            MakeServerRequest(me.Id);
        }
	
		myFriends = null;
		me = null;
		cachedScoreSent = false;

		playerDao.DeleteFbMe();
		playerDao.DeleteFbLeaderboard();

		TriggerFbLogout();
	}

    /// <summary>
    /// Without a known user there is no id to attach to the score, so the post is skipped.
    /// </summary>
    public void FBPostScore(int score) {
        if (me != null) {
            MakeServerRequest(score);
        }
    }
	
    /// <summary>
    /// The picture is read from a file named after the id in persistent storage; null means it was
    /// never stored. The 100x100 size is replaced by LoadImage with the real image size.
    /// </summary>
    public Texture2D FBProfilePic(string fid) {
        string picPath = Path.Combine(Application.persistentDataPath, fid);
        if (File.Exists(picPath)) {
            Texture2D texture = new Texture2D(100, 100);
            texture.LoadImage(File.ReadAllBytes(picPath));
            return texture;
        }
        return null;
    }
	
    public void FBShare(Dictionary<string, object> parameters) {
	}
	
	public bool CanTweet() {
		return false;
	}
	
	public void Tweet (string status) {
	}
	
	private void OnEnable() {		
		playerDao = PlayerPrefsDAO.Instance;
		
		// Cached data is restored only for a valid session, and the saved leaderboard doubles as
		// the previous one so change markers start from it.
		if (sessionValid) {
			me = playerDao.GetFbMe();								

			leaderboard = playerDao.GetFbLeaderboard();
			
			// We get the saved leaderboard and update it
			if (leaderboard != null) {
	        	previousLeaderboard = leaderboard;
				UpdateLeaderboard();
			}
		}
				
		UIManager.OnNewHighscore += OnNewHighscore;
	}
	
	private void OnDisable() {
		UIManager.OnNewHighscore -= OnNewHighscore;
    }
	
    private void CompletionHandler(string error, object result) {
		if (error != null) {
			Debug.LogError(error);
		} else {
			Debug.Log("result type: " + result.GetType());	
            Debug.Log("result: " + result.ToString());
		}
    }
	
	private void OnNewHighscore(int score) {
		if (me != null) {
            FBPostScore(score);
        }
	}
	
	private void OnFBShareSuccess(Dictionary<string, object> parameters) {
		if(parameters.ContainsKey("didComplete") && (bool)parameters["didComplete"]
			&& parameters.ContainsKey("completionGesture") && ((string)parameters["completionGesture"]).Equals("post")) {			
		}
	}
	
	private void OnTweetCompleted(bool success) {
	}
	
    private void FBCheckSessionValidityOnServer() {
    }
		
	/// <summary>
	/// Failed requests and non-success result codes on a score response raise no event, so
	/// listeners hear nothing in those cases.
	/// </summary>
	protected override void OnResponseReceived(bool success, object response) {
		if (success) {
			if (response is FacebookInfoResponse) {
				FacebookInfoResponse r = response as FacebookInfoResponse;				
				BaseStatus result = (BaseStatus) Enum.ToObject(typeof(BaseStatus), r.Result.Code);
				if (result == BaseStatus.SUCCESS) {
					TriggerFbLoginResult(true);	
				} else {
					TriggerFbLoginResult(false);	
				}
			} else if (response is FacebookScoreResponse) {
				FacebookScoreResponse r = response as FacebookScoreResponse;				
				BaseStatus result = (BaseStatus) Enum.ToObject(typeof(BaseStatus), r.Result.Code);
				if (result == BaseStatus.SUCCESS) {
					// Save the leaderboard that we already had before updating it. We will use it to find the previous
					// positions of the entries and find out the differences
					if (leaderboard != null) {
						// Kept only when a leaderboard exists, so on first receipt the previous
						// one stays null and no change markers are set.
						previousLeaderboard = leaderboard;	
					}
			
					leaderboard = r.FbLeaderboard;
					UpdateLeaderboard();
			
					// The leaderboard is stored after the player's entry has been moved, so the
					// saved copy already reflects the local high score.
					playerDao.Insert(leaderboard);
			
					cachedScoreSent = true;
				
					TriggerFbLeaderboardReceived(true, r.FbLeaderboard);	
				}								

			} else if (response is FacebookLogoutResponse) {
            }    
		} 
	}
	
    /// <summary>
    /// The checksum covers the user data followed by the score data in that order, so the server
    /// must hash the same concatenation.
    /// </summary>
    protected override void MakeServerRequest() {
        FbScore fbScore = new FbScore(me.Id, PlayerProgressionKeeper.Instance.Score.HighestScore, AppInfo.Version);
        	
        // Calculate the right data to be used in our checksum string
        StringBuilder csb = new StringBuilder();
        csb.Append(me.HashData()).Append(fbScore.HashData());
        string checksum = LanverenCipher.Instance.DigestSha256(csb.ToString(), AppInfo.CSK);
        
        FacebookInfoRequest request = new FacebookInfoRequest(GameInfo.Language, GameInfo.Game, 
            SystemInfo.deviceUniqueIdentifier, me, fbScore, myFriends, checksum);
        MakeServerRequest(CreateEndpointUrl(AppInfo.ServerUrl, fbInfoRequestMapping),
                request, typeof(FacebookInfoResponse));
    }
	
    /// <summary>
    /// Only the score data is hashed here, unlike the info request which also prefixes the user
    /// data.
    /// </summary>
    private void MakeServerRequest(int newHighestScore) {
        FbScore fbScore = new FbScore(me.Id, newHighestScore, AppInfo.Version);

        string checksum = LanverenCipher.Instance.DigestSha256(fbScore.HashData(), AppInfo.CSK);
        
        FacebookScoreRequest request = new FacebookScoreRequest(GameInfo.Language, GameInfo.Game, 
            SystemInfo.deviceUniqueIdentifier, fbScore, checksum);
        MakeServerRequest(CreateEndpointUrl(AppInfo.ServerUrl, fbScoreRequestMapping), 
            request, typeof(FacebookScoreResponse));
	}

    private void MakeServerRequest(string fid) {
        FacebookLogoutRequest request = new FacebookLogoutRequest(GameInfo.Language, GameInfo.Game, 
            SystemInfo.deviceUniqueIdentifier, fid);
        MakeServerRequest(CreateEndpointUrl(AppInfo.ServerUrl, fbLogoutRequestMapping), 
            request, typeof(FacebookLogoutResponse));
	}
	
	private void TriggerFbLeaderboardReceived(bool success, List<FbLeaderboardEntry> leaderboard) {
		if (OnFbLeaderboardReceived != null) {	
			OnFbLeaderboardReceived(success, leaderboard);
		}	
	}
	
	private void TriggerFbLoginResult(bool success) {
		if (OnFbLoginResult != null) {	
			OnFbLoginResult(success);
		}	
	}
	
	private void TriggerFbLogout() {
		if (OnFbLogout != null) {	
			OnFbLogout();
		}	
	}
	
	/// <summary>
	/// This method focus on calculating the change value for each entry in our leaderboard
	/// and it cares about placing the player's entry into the right place depending on his/her score
	/// </summary>
	private void UpdateLeaderboard() {
		// With no user loaded the leaderboard is left untouched and no change markers are set.
		if (me != null) {
			FbLeaderboardEntry myEntry = leaderboard.Find(item => item.Id.Equals(me.Id));
			int highestScore = PlayerProgressionKeeper.Instance.Score.HighestScore;	
			
			// This situation can only happen when player has just logged in and no cached score has been
			// sent yet or when player has killed the boss and got the new high score. 
			// Then we need to reposition the score on the leaderboard. We can directly add it because
			// we are sure that it is the highest one at that moment and our list is orderd desceandig
			if (myEntry != null && highestScore > myEntry.Score) {
				leaderboard.Remove(myEntry);
				myEntry.Score = highestScore;
				AddMyEntry(myEntry, leaderboard);
			}
			
			// Determine the position of the players since they have been changed due to
			// the newly updated leaderboard
			for (int i = 0; i < leaderboard.Count; i++) {
				// Without a previous leaderboard every entry keeps whatever Change it already had.
				if (previousLeaderboard != null) {
					FbLeaderboardEntry previouSameUserScore = previousLeaderboard.Find(item => 
						item.Id.Equals(leaderboard[i].Id));
					if (previouSameUserScore != null) {
						int previousIndex = previousLeaderboard.IndexOf(previouSameUserScore); 
					
						// Positive means a larger index, so a lower rank: moving from index 1 to 3
						// gives 2 and marks Down.
						int changeAmount = i - previousIndex;
						if (changeAmount == 0) {
							leaderboard[i].Change = RankingChange.Same;
						} else if (changeAmount > 0) {
							leaderboard[i].Change = RankingChange.Down;
						} else {
							leaderboard[i].Change = RankingChange.Up;
						}
					} else {
						leaderboard[i].Change = RankingChange.New;
					}	
				}
			}
		}
	}
	
	/// <summary>
	/// Add our played score to the list
	/// </summary>
	/// <param name='myEntry'>
	/// My score entry
	/// </param>
	/// <param name='leaderboard'>
	/// Leaderboard.
	/// </param>
	private void AddMyEntry(FbLeaderboardEntry myEntry, List<FbLeaderboardEntry> leaderboard) {
		// First find the position in the ordered list
		int myEntryIndex = -1;
		for (int i = 0; i < leaderboard.Count; i++) {
			if (myEntry.Score >= leaderboard[i].Score) {
				myEntryIndex = i;
				break;
			}
		}

		// Insert it at the proper location
		if (myEntryIndex > -1) {
			leaderboard.Insert(myEntryIndex, myEntry);
		} else {
			leaderboard.Add(myEntry);
		}
	}
}
