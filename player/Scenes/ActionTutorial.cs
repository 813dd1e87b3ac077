// The action scene's tutorial: Tutorial on the HUD root, and the three prefabs it loads by name when the
// tutorial starts (TutorialUI with its hints, TutorialHand with the pointing hands, TutorialShieldArrow with
// the shield arrows). Also the mission notices of MissionsHUD, each with its
// MissionNotificationAnimationHandler, and the new-rank notice.
using UnityEngine;

namespace Player
{
    public static partial class ActionScene
    {
        static partial void BuildTutorial(GameObject uiRoot)
        {
            Tutorial tutorial = Go("Tutorial", uiRoot.transform).AddComponent<Tutorial>();
            tutorial.tutorialUiPrefabName = "TutorialUI";
            tutorial.tutorialHandPrefabName = "TutorialHand";
            tutorial.tutorialShielArrowPrefabName = "TutorialShieldArrow";
            tutorial.mainCamera = MainCamera.transform;
            tutorial.tutorialHandLocalPosition = new Vector3(0f, -10f, 30f);
            tutorial.hud3dBase = Ship.transform.Find("Hud3d");
            Resources.Register(tutorial.tutorialUiPrefabName, TutorialUIPrefab());
            Resources.Register(tutorial.tutorialHandPrefabName, HandPrefab());
            Resources.Register(tutorial.tutorialShielArrowPrefabName, ShieldArrowPrefab());

            MissionsHUD missions = uiRoot.transform.Find("MissionsHUD").GetComponent<MissionsHUD>();
            Notice(missions, ref missions.scavenger, missions.scavengerTween, Mission.MissionType.Scavenger);
            Notice(missions, ref missions.survivor, missions.survivorTween, Mission.MissionType.Survivor);
            Notice(missions, ref missions.warlord, missions.warlordTween, Mission.MissionType.Warlord);
            // The new rank shows for the length of its slide.
            UILabel rank = missions.newRankLabel;
            missions.newRankTween.duration = 3f;
            missions.newRankTween.onFinished.Add(new EventDelegate(() => rank.text = ""));
        }

        /// <summary>
        /// The hints, each shown and hidden by its own scale tween. The gatling hint tells of the shield (its
        /// arrows show, then go, which frees the gatling), then of the gatling, and closes a while after its
        /// last line; the pounder hints close a while after they open. Buttons go on with the run after the
        /// core and shard hints, which pause it.
        /// </summary>
        static GameObject TutorialUIPrefab()
        {
            GameObject root = Engine.CreatePrefab("TutorialUI");
            TutorialUI ui = root.AddComponent<TutorialUI>();
            ui.swipeHint = Hint(ui, "SwipeHint", "tutorial_swipe", "OnTweenEndSwipeHint");
            ui.coreHint = Hint(ui, "CoreHint", "tutorial_cores", "OnTweenEndCoreHint");
            HintButton(ui.coreHint, "CoreHintContinue", new EventDelegate(ui, "OnContinueCoreHint"));
            ui.shardHint = Hint(ui, "ShardHint", "tutorial_shards", "OnTweenEndShardHint");
            HintButton(ui.shardHint, "ShardHintContinue", new EventDelegate(ui, "OnContinueShardHint"));
            ui.gatlingHint = Hint(ui, "GatlingHint", "tutorial_gatling", "OnTweenEndGatlingHint");
            Line(ui, ui.gatlingHint, "GatlingShieldLine", "tutorial_shield", 2f, "OnTweenEndShowShieldArrows");
            Line(ui, ui.gatlingHint, "GatlingShieldEnd", null, 4f, "OnTweenEndHideShieldArrows");
            Line(ui, ui.gatlingHint, "GatlingFireLine", "tutorial_gatling_fire", 4.5f, "OnTweenEndGatling3rdDialogue");
            ui.gatlingHintRoot = Go("GatlingHintRoot", ui.gatlingHint.transform);
            Tween<TweenAlpha>(ui.gatlingHintRoot, ui, "OnTweenEndGatlingLastHint").duration = 0.5f;
            ui.pounderHint = Hint(ui, "PounderHint", "tutorial_pounder", "OnTweenEndPounderHint");
            Line(ui, ui.pounderHint, "PounderHintWait", null, 1f, "OnTweenEndPounderLastHint");
            ui.multiPounderHint = Hint(ui, "MultiPounderHint", "tutorial_multi_pounder", "OnTweenEndMultiPounderHint");
            Line(ui, ui.multiPounderHint, "MultiPounderHintWait", null, 1f, "OnTweenEndMultiPounderLastHint");
            ui.endScreen = Hint(ui, "TutorialEnd", "tutorial_end", null);
            return root;
        }

        static GameObject Hint(TutorialUI ui, string name, string key, string onTweenEnd)
        {
            GameObject hint = Go(name, ui.transform);
            Text(hint, key);
            TweenScale scale = Tween<TweenScale>(hint, onTweenEnd == null ? null : ui, onTweenEnd);
            scale.from = Vector3.zero;
            scale.duration = 0.3f;
            return hint;
        }

        /// <summary>A line of a hint (or, without a key, only a wait), whose fade runs when the hint shows.</summary>
        static void Line(TutorialUI ui, GameObject hint, string name, string key, float seconds, string onTweenEnd)
        {
            GameObject line = Go(name, hint.transform);
            if (key != null) Text(line, key);
            TweenAlpha fade = Tween<TweenAlpha>(line, ui, onTweenEnd);
            fade.from = 0f;
            fade.duration = seconds;
            fade.enabled = true;
        }

        static void HintButton(GameObject hint, string name, EventDelegate onClick)
        {
            GameObject button = Go(name, hint.transform);
            Text(button, "tutorial_continue");
            button.AddComponent<BoxCollider>();
            button.AddComponent<UIButton>().onClick.Add(onClick);
        }

        static UILabel Text(GameObject go, string key)
        {
            UILabel label = go.AddComponent<UILabel>();
            go.AddComponent<UILocalize>().key = key;
            return label;
        }

        /// <summary>The pointing hands, on the camera; each hides (its renderer off) when its hint ends.</summary>
        static GameObject HandPrefab()
        {
            GameObject root = Engine.CreatePrefab("TutorialHand");
            TutorialHandController hands = root.AddComponent<TutorialHandController>();
            hands.swipeHand = Hand(root, "SwipeHand");
            hands.gatlingHand = Hand(root, "GatlingHand");
            hands.gatlingHandQuad = Hand(hands.gatlingHand, "GatlingHandQuad");
            hands.gatlingHandVis = Hand(hands.gatlingHand, "GatlingHandVis");
            hands.pounderHand = Hand(root, "PounderHand");
            hands.multiPounderHand = Hand(root, "MultiPounderHand");
            return root;
        }

        static GameObject Hand(GameObject parent, string name)
        {
            GameObject hand = Go(name, parent.transform);
            hand.AddComponent<Renderer>();
            return hand;
        }

        /// <summary>The two arrows at the ship's shield, shown with their animation while the gatling hint speaks of the shield.</summary>
        static GameObject ShieldArrowPrefab()
        {
            GameObject root = Engine.CreatePrefab("TutorialShieldArrow");
            root.AddComponent<Animator>().enabled = false;
            TutorialShieldArrowController arrows = root.AddComponent<TutorialShieldArrowController>();
            arrows.arrow1 = Go("ShieldArrow1", root.transform);
            arrows.arrow2 = Go("ShieldArrow2", root.transform);
            arrows.arrow1.SetActive(false);
            arrows.arrow2.SetActive(false);
            return root;
        }

        /// <summary>
        /// A mission's notice: MissionsHUD puts it in a free slot and plays its slide, which moves a child of the
        /// slot; the text then shows for three seconds, after which MissionNotificationAnimationHandler tells
        /// MissionsHUD the slot is free.
        /// </summary>
        static void Notice(MissionsHUD hud, ref Transform slot, TweenPosition slide, Mission.MissionType type)
        {
            GameObject holder = Go(type + "NoticeSlot", hud.transform);
            slide.transform.parent = holder.transform;
            slide.name = type + "Notice";
            slot = holder.transform;
            slide.from = new Vector3(-400f, 0f, 0f);
            slide.duration = 0.5f;
            UILabel text = Text(slide.gameObject, "mission_done_" + type.ToString().ToLowerInvariant());
            text.enabled = false;
            MissionNotificationAnimationHandler handler = slide.gameObject.AddComponent<MissionNotificationAnimationHandler>();
            handler.missionType = type;
            TweenAlpha hold = Tween<TweenAlpha>(slide.gameObject, handler, "NotificationAnimationEnded");
            hold.duration = 3f;
            hold.onFinished.Insert(0, new EventDelegate(() => text.enabled = false));
            slide.onFinished.Add(new EventDelegate(() => { text.enabled = true; hold.ResetToBeginning(); hold.PlayForward(); }));
        }
    }
}
