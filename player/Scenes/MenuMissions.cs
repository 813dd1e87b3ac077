// The menu scene's missions screen (MissionsMenu): the rank; a row a mission with its description,
// criteria, progress, the skip button with its price in shards and the completed mark; the new-rank
// window; and the purchase window offered when a skip costs more shards than the player has.
using UnityEngine;

namespace Player
{
    public static partial class MenuScene
    {
        static partial void BuildMissions(GameObject uiRoot)
        {
            GameObject panel = Panel("Missions");
            MissionsMenu missions = panel.AddComponent<MissionsMenu>();
            missions.infoWindow = Info;
            missions.dialogueWindow = Dialogue;
            missions.approvalWindow = Approval;
            OpenButton("MissionsButton", "main_menu_missions", panel, Call(missions, "ScreenReady"));
            BackButton(panel, Call(missions, "ScreenInactive"));

            missions.rankLabel = Label(panel, "MissionsRank", null);
            Fade(missions.rankLabel.gameObject, 0.3f, 0f, 1f);
            // The descriptions slide out warlord first and back in the same order, so the scavenger's ends each slide.
            MissionRow(missions, panel, "Warlord", "OnSkipWarlordClicked");
            MissionRow(missions, panel, "Survivor", "OnSkipSurvivorClicked");
            MissionRow(missions, panel, "Scavenger", "OnSkipScavengerClicked").onFinished.Add(Call(missions, "OnTweenEndLastDescriptionSlideFinished"));

            missions.newRankWindow = Child(panel, "NewRankWindow", false);
            Label(missions.newRankWindow, "NewRankTitle", "missions_new_rank");
            missions.newRank = Label(missions.newRankWindow, "NewRank", null);
            Fade(missions.newRankWindow, 2f, 0f, 1f).onFinished.Add(Call(missions, "OnTweenEndNewRankWindowFinished"));

            GameObject buy = Panel("MissionsPurchaseWindow");
            PurchaseWindow purchase = buy.AddComponent<PurchaseWindow>();
            purchase.textLabel = Label(buy, "PurchaseText", null);
            purchase.itemLabel = Label(buy, "PurchaseItem", null);
            purchase.priceLabel = Label(buy, "PurchasePrice", null);
            EventDelegate close = Call(buy.GetComponent<NguiCustomDisableSelf>(), "DisableSelf"), unblock = Call(Blocker, "ActivateUI");
            Button(buy, "PurchaseYes", "purchase_buy", Call(purchase, "Accept"), close, unblock);
            Button(buy, "PurchaseNo", "dialogue_no", Call(purchase, "Cancel"), close, unblock);
            missions.purchaseWindow = purchase;
        }

        /// <summary>
        /// One mission's row; the fields are MissionsMenu's "kind..." ones. The skip price sits on the skip
        /// button, which hides once the mission is done; the completed mark shows when its fade-in has ended.
        /// Returns the description's slide.
        /// </summary>
        static UITweener MissionRow(MissionsMenu menu, GameObject panel, string kind, string onSkip)
        {
            string f = kind.ToLowerInvariant();
            GameObject row = Child(panel, kind);
            UILabel description = Label(row, kind + "Description", null);
            Set(menu, f + "Description", description);
            Set(menu, f + "Criteria", Label(row, kind + "Criteria", null));
            UILabel progress = Label(row, kind + "Progress", null);
            Set(menu, f + "Progress", progress);
            Set(menu, f + "ProgressTween", Fade(progress.gameObject, 0.3f, 0f, 1f));
            Set(menu, f + "Status", Label(row, kind + "Status", null));

            GameObject skip = Button(row, kind + "Skip", "missions_skip", Call(menu, onSkip));
            Set(menu, f + "SkipButton", skip);
            UILabel price = Label(skip, kind + "SkipPrice", null);
            Set(menu, f + "SkipPrice", price);
            UITweener skipTween = Fade(price.gameObject, 0.3f, 0f, 1f);
            skipTween.onFinished.Add(Call(menu, "OnTweenEndSkipFinished"));
            Set(menu, f + "SkipTween", skipTween);

            GameObject mark = Child(row, kind + "CompleteMark");
            GameObject done = Label(mark, kind + "Completed", "missions_completed").gameObject;
            done.SetActive(false);
            UITweener complete = Fade(mark, 0.3f, 0f, 1f);
            complete.onFinished.Add(new EventDelegate(() => done.SetActive(complete.tweenFactor >= 1f)));
            complete.onFinished.Add(Call(menu, "OnTweenEndCompleteFinished"));
            Set(menu, f + "CompleteTween", complete);
            return Fade(description.gameObject, menu.descriptionSlideTweenInterval, 1f, 0f);
        }
    }
}
