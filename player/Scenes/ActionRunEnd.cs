// The run's end on the HUD root (SceneLoader.actionUI), as the editor scene held it:
// - ReviveScreen on the root itself (Store finds it there by name). Its panel "ReviveScreen" fades in over a
//   darkener that darkens, and the countdown shrinks, for the countdown's length; "ReviveButton" (its label
//   shows the price or a free revive) and "ReviveCancel". For the shard pack it offers when shards are short:
//   the purchase window, and the info and approval windows; each window's buttons close it.
// - MissionsResultScreen, shown when the ship is lost: a row a mission (description, criteria, progress, bar,
//   the active mark that fades out and the completed mark that grows in), the new-rank window and
//   "ToRunResults".
// - ResultsScreen: score, cores, shards, kills, bosses, milestone, the new-highscore mark, "ResultsMainMenu",
//   "ResultsNewRun", share and tweet (SocialNetworking's are empty). Its Facebook login window is left out:
//   nothing opens it (ShowFbLoginWindow has no caller and FBLogin is empty).
// - The headstart button of StartBoostHUD, the names of BoostHUD's running boosts, and the collectibles
//   (Collectibles.cs).
// Labels and buttons are made with MenuScene's helpers.
using UnityEngine;
using M = Player.MenuScene;

namespace Player
{
    public static partial class ActionScene
    {
        static partial void BuildRunEnd(GameObject uiRoot)
        {
            Collectibles.Dress(TreasureMaster, SectorPoolerPrefab.sectorDatabase);
            StartBoostHUD boost = uiRoot.GetComponentInChildren<StartBoostHUD>();
            boost.headstartButton.AddComponent<UILabel>();
            boost.headstartButton.AddComponent<UILocalize>().key = "start_boost_headstart";
            boost.headstartButton.AddComponent<UIButton>().onClick.Add(M.Call(boost, "OnHeadstartButtonClicked"));

            BoostHUD boosts = uiRoot.GetComponentInChildren<BoostHUD>();
            foreach (Transform t in new[] { boosts.magnet, boosts.weaponPotency, boosts.scoreMultiplier }) M.Label(t.gameObject, t.name + "Boost", "boost_" + t.name);

            ReviveScreen revive = uiRoot.AddComponent<ReviveScreen>();
            revive.playerDeathCountDownDuration = 5;
            revive.waitBeforeReviveScreen = 1f;
            GameObject panel = EndScreen(uiRoot, "ReviveScreen", revive, "OnTweenEnd");
            revive.reviveScreen = panel.GetComponent<UIPanel>();
            revive.screenDarkenerTween = M.Fade(M.Child(panel, "ReviveDarkener"), 1f, 0f, 0.8f);
            revive.countDownLabel = M.Label(panel, "ReviveCountdown", null);
            TweenScale shrink = Tween<TweenScale>(revive.countDownLabel.gameObject, null, null);
            shrink.to = Vector3.zero;
            revive.countDownTween = shrink;
            revive.reviveLabel = M.Button(panel, "ReviveButton", null, M.Call(revive, "OnReviveClicked")).GetComponent<UILabel>();
            M.Button(panel, "ReviveCancel", "revive_screen_button_cancel", M.Call(revive, "OnCancelReviveClicked"));

            GameObject buy = EndScreen(uiRoot, "RevivePurchaseWindow", null, null);
            PurchaseWindow purchase = revive.purchaseWindow = buy.AddComponent<PurchaseWindow>();
            purchase.textLabel = M.Label(buy, "RevivePurchaseText", null);
            purchase.itemLabel = M.Label(buy, "RevivePurchaseItem", null);
            purchase.priceLabel = M.Label(buy, "RevivePurchasePrice", null);
            M.Button(buy, "RevivePurchaseYes", "purchase_buy", M.Call(purchase, "Accept"), EndClose(buy));
            M.Button(buy, "RevivePurchaseNo", "dialogue_no", M.Call(purchase, "Cancel"), EndClose(buy));
            revive.infoWindow = EndWindow<InfoWindow>(uiRoot, "ReviveInfoWindow");
            revive.infoWindow.GetComponent<UITweener>().onFinished.Add(M.Call(revive.infoWindow, "OnTweenEnd"));
            revive.approvalWindow = EndWindow<DialogueWindow>(uiRoot, "ReviveApprovalWindow");
            M.Button(revive.approvalWindow.gameObject, "ReviveApprovalOk", "dialogue_ok", M.Call(revive.approvalWindow, "Accept"), EndClose(revive.approvalWindow.gameObject));

            MissionsResultScreen missions = Go("MissionsResult", uiRoot.transform).AddComponent<MissionsResultScreen>();
            missions.panel = EndScreen(missions.gameObject, "MissionsResultPanel", missions, "OnTweenEnd");
            foreach (string kind in new[] { "Scavenger", "Survivor", "Warlord" }) EndRow(missions, kind);
            missions.newRankWindow = M.Child(missions.panel, "ResultsNewRankWindow", false);
            M.Label(missions.newRankWindow, "ResultsNewRankTitle", "missions_new_rank");
            missions.newRank = M.Label(missions.newRankWindow, "ResultsNewRank", null);
            missions.newRankWindow.AddComponent<NguiCustomDisableSelf>();
            M.Button(missions.newRankWindow, "ResultsNewRankOk", "dialogue_ok", EndClose(missions.newRankWindow));
            M.Button(missions.panel, "ToRunResults", "results_continue", M.Call(missions, "OnClickToRunResults"));

            ResultsScreen results = Go("Results", uiRoot.transform).AddComponent<ResultsScreen>();
            panel = EndScreen(results.gameObject, "ResultsPanel", results, "OnTweenEnd");
            results.resultsScreen = panel.GetComponent<UIPanel>();
            results.infoWindow = revive.infoWindow;
            results.highScoreVisual = M.Label(panel, "ResultsNewHighscore", "results_new_highscore").gameObject;
            results.highScoreVisual.SetActive(false);
            results.score = M.Label(panel, "ResultsScore", null);
            results.cores = M.Label(panel, "ResultsCores", null);
            results.shards = M.Label(panel, "ResultsShards", null);
            results.enemiesKilled = M.Label(panel, "ResultsKills", null);
            results.bossesKilled = M.Label(panel, "ResultsBosses", null);
            results.milestone = M.Label(panel, "ResultsMilestone", null);
            M.Button(panel, "ResultsMainMenu", "results_main_menu", M.Call(results, "OnMainMenuClicked"));
            M.Button(panel, "ResultsNewRun", "results_new_run", M.Call(results, "OnNewRunClicked"));
            M.Button(panel, "ResultsShare", "results_share", M.Call(results, "OnFBShareClicked"));
            M.Button(panel, "ResultsTweet", "results_tweet", M.Call(results, "OnTweetClicked"));
        }

        /// <summary>A hidden screen under parent that closes itself and fades in (0.25 s); the fade's ends call the receiver's method.</summary>
        static GameObject EndScreen(GameObject parent, string name, MonoBehaviour receiver, string onEnd)
        {
            GameObject panel = M.Child(parent, name, false);
            UITweener fade = M.Fade(panel, 0.25f, 0f, 1f);
            if (receiver != null) fade.onFinished.Add(M.Call(receiver, onEnd));
            panel.AddComponent<NguiCustomDisableSelf>();
            return panel;
        }

        static EventDelegate EndClose(GameObject window)
        {
            return M.Call(window.GetComponent<NguiCustomDisableSelf>(), "DisableSelf");
        }

        /// <summary>An info or dialogue window: a screen with the "TextLabel" child it writes to.</summary>
        static T EndWindow<T>(GameObject parent, string name) where T : MonoBehaviour
        {
            GameObject window = EndScreen(parent, name, null, null);
            M.Label(window, "TextLabel", null);
            return window.AddComponent<T>();
        }

        /// <summary>One mission's row; the fields are MissionsResultScreen's "kind..." ones.</summary>
        static void EndRow(MissionsResultScreen screen, string kind)
        {
            string f = kind.ToLowerInvariant(), n = "Result" + kind;
            GameObject row = M.Child(screen.panel, n);
            EndSet(screen, f + "Description", M.Label(row, n + "Description", null));
            EndSet(screen, f + "Criteria", M.Label(row, n + "Criteria", null));
            EndSet(screen, f + "Progress", M.Label(row, n + "Progress", null));
            EndSet(screen, f + "ProgressBar", M.Child(row, n + "Bar").AddComponent<UIProgressBar>());
            GameObject active = M.Child(row, n + "Active");
            M.Fade(active, 0.3f, 1f, 0f);
            EndSet(screen, f + "ActiveStatus", active);
            GameObject done = M.Label(row, n + "Completed", "missions_completed").gameObject;
            Tween<TweenScale>(done, screen, "OnTweenEnd" + kind + "Complete").from = Vector3.zero;
            EndSet(screen, f + "CompleteStatus", done);
        }

        static void EndSet(object target, string field, object value)
        {
            target.GetType().GetField(field).SetValue(target, value);
        }
    }
}
