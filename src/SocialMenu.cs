using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the friends' leaderboard, or the dummy leaderboard when none is cached, and refreshes it
/// when a new one arrives.
/// </summary>
public class SocialMenu : MonoBehaviour
{
    /// <summary>
    /// Id of the local player's row in the dummy leaderboard, so that row is highlighted without a
    /// logged-in user.
    /// </summary>
    private const string DUMMY_ID = "----";

    public GameObject resources;
    public InfoWindow infoWindow;
    public Transform container;
    public Transform topLevelPanel;
    public LeaderboardRow rowPrefab;
    public GameObject fbLoginButton;
    public UILabel fbLoginReward;

    private GameObject go;

    private IPlayerDAO playerDao;

    private SocialNetworking socialNetworking;

    private void Awake()
    {
        // Cache reference to the game object
        go = gameObject;

        // Cache playerDao reference
        playerDao = PlayerPrefsDAO.Instance;
    }

    private void OnEnable()
    {
        // Disable resources 
        if (resources != null && resources.activeSelf)
        {
            resources.SetActive(false);
        }

        // Cache social networking reference
        socialNetworking = SocialNetworking.Instance;

        // Register for login result and leaderboard received events
        socialNetworking.OnFbLoginResult += OnFbLoginResult;
        socialNetworking.OnFbLeaderboardReceived += OnFbLeaderboardReceived;
        
        // cache
        List<FbLeaderboardEntry> leaderboard = SocialNetworking.Instance.Leaderboard;
        if (leaderboard != null)
        {
            ShowLeaderboard(leaderboard);
        }
        else
        {
            ShowDummyLeaderboard(SocialNetworking.Instance.DummyLeaderboard);
        }

        fbLoginButton.SetActive(false);
        fbLoginReward.gameObject.SetActive(false);
    }

    /// <summary>
    /// These handlers are added in OnEnable and removed here, so the leaderboard and login result
    /// only update while the menu is enabled.
    /// </summary>
    private void OnDisable()
    {
        // Clear current leaderboard rows
        ClearRows();

        // Unregister for leaderboard received events
        socialNetworking.OnFbLoginResult -= OnFbLoginResult;
        socialNetworking.OnFbLeaderboardReceived -= OnFbLeaderboardReceived;
    }

    public void ScreenReady()
    {
        if (go.activeInHierarchy)
        {
        }
    }

    #region Facebook login & Leaderboard

    public void OnClickFbLoginButton()
    {
        UIManager.TriggerActivateUI(false);

        infoWindow.Activate(UIUtility.NguiLocalize("social_menu_logging_in_facebook", UIUtility.LetterCase.Upper), null, null);
        SocialNetworking.Instance.FBLogin();
    }

    private void OnFbLoginResult(bool success)
    {
        infoWindow.Deactivate();
        UIManager.TriggerActivateUI(true);

        if (success)
        {
            fbLoginButton.SetActive(false);
            fbLoginReward.gameObject.SetActive(false);

            // Send the score only when failed to sent it before
            if (!SocialNetworking.Instance.CachedScoreSent)
            {
                SocialNetworking.Instance.FBPostScore(PlayerProgressionKeeper.Instance.Score.HighestScore);
            }
        }
    }

    private void OnFbLeaderboardReceived(bool success, List<FbLeaderboardEntry> leaderboard)
    {
        if (success)
        {
            // Clear current leaderboard rows then show new leaderboard
            StartCoroutine(UpdateLeaderboard(leaderboard));
        }
    }

    /// <summary>
    /// The delay lets Destroy, which runs at frame end, remove the old rows before new ones go into
    /// the grid.
    /// </summary>
    private IEnumerator UpdateLeaderboard(List<FbLeaderboardEntry> leaderboard)
    {
        ClearRows();
        yield return new WaitForSeconds(0.5f);
        ShowLeaderboard(leaderboard);
    }

    private void ShowLeaderboard(List<FbLeaderboardEntry> leaderboard)
    {
        if (leaderboard != null)
        {
            CreateRows(leaderboard);
        }
    }

    private void ShowDummyLeaderboard(List<FbLeaderboardEntry> leaderboard)
    {
        CreateRows(leaderboard);
    }

    private void CreateRows(List<FbLeaderboardEntry> leaderboard)
    {
        FbUser myFbUser = SocialNetworking.Instance.Me;

        // Replace current user name with "You"
        if (myFbUser != null)
        {
            // Renames the shared entry object itself, so the list in SocialNetworking now holds
            // the localized "you" name as well.
            FbLeaderboardEntry myEntry = leaderboard.Find(item => item.Id.Equals(myFbUser.Id));
            if (myEntry != null)
            {
                myEntry.Name = UIUtility.NguiLocalize("you", UIUtility.LetterCase.Title);
            }
        }

        for (int i = 0; i < leaderboard.Count; i++)
        {
            LeaderboardRow row = (LeaderboardRow)Instantiate(rowPrefab);
            row.MyTransform.parent = container;
            row.MyTransform.localPosition = Vector3.zero;
            row.MyTransform.localScale = Vector3.one;
            row.SetRowValues(i + 1 + ".", leaderboard[i].Name, leaderboard[i].Score.ToString(), leaderboard[i].Id);

            // Highlight current user's entry (in case of local account player, this is true for a dummy leaderboard as well)
            if (leaderboard[i].Name.Equals(UIUtility.NguiLocalize("you", UIUtility.LetterCase.Title), StringComparison.OrdinalIgnoreCase))
            {
                // Without parentheses, && binds tighter than ||: the row is highlighted for the
                // current user's id or for any DUMMY_ID entry whose name is "you".
                if (myFbUser != null && myFbUser.Id.Equals(leaderboard[i].Id) || DUMMY_ID.Equals(leaderboard[i].Id))
                {
                    row.ExtraBg.SetActive(false);
                    row.PlayerBg.color = row.PlayerColor;
                }
            }

            row.AnchorWidget.leftAnchor.target = topLevelPanel;
            row.AnchorWidget.rightAnchor.target = topLevelPanel;
            row.AnchorWidget.leftAnchor.absolute = 0;
            row.AnchorWidget.rightAnchor.absolute = 0;
            row.AnchorWidget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;

            // Force NGUI grid to reposition content area
            container.GetComponent<UIGrid>().Reposition();
        }
    }

    private void ClearRows()
    {
        // Destroy current leaderboard rows
        if (container.childCount > 0)
        {
            // Children are collected into a list first so they are not destroyed while the
            // transform is being iterated.
            List<GameObject> rows = new List<GameObject>(container.childCount);
            foreach (Transform child in container)
            {
                rows.Add(child.gameObject);
            }

            rows.ForEach((row) => Destroy(row));
        }
    }
    #endregion
}
