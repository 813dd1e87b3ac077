// The menu scene "MainMenu", as the editor scene held it. Two roots: the scene root "Menu" (cameras,
// Quality) and the UI root named as SceneLoader.menuUI says (destroyed when a run launches). Under the UI
// root: the click blocker, the resource bar, the main panel (MainMenu with the gunner Animator, the start
// button, the buttons that open the screens), the launch panel, the dialogue windows, and the
// hangar, options and social screens (MenuHangar.cs, MenuScreens.cs). Shop, missions and sound are added by
// BuildShop/BuildMissions/BuildSound, written in MenuShop.cs, MenuMissions.cs and MenuSound.cs.
//
// Shared pieces, set during Build, for those parts:
//   UIRoot, SceneRoot        the two roots (BuildShop/BuildMissions get UIRoot, BuildSound gets SceneRoot)
//   MainPanel                the main menu panel; OpenButton puts a button on it that opens a screen
//   ResourcesBar             the cores/shards bar (ResourcesInfo); screens that hide it take it as `resources`
//   Blocker                  Idempotency, the click blocker; Call(Blocker, "ActivateUI") lets clicks through
//   Dialogue, Approval       DialogueWindow with yes/no ("DialogueYes"/"DialogueNo"), and with "ApprovalOk"
//   Info                     InfoWindow; its tween's end calls InfoWindow.OnTweenEnd
//   ShopOpener               HangarMenu.shopOpener: BuildShop adds the UIPlayTween(s) that open the shop to it
//   TransitionCamera         the launch transition camera (the start button turns it on)
// Helpers: Child, Label, Button, Toggle, Bar, Fade, Panel, OpenButton, BackButton, Call.
// `click NAME` reaches a button by its object name, so names are unique across the scene.
using System.Globalization;
using UnityEngine;

namespace Player
{
    public static partial class MenuScene
    {
        public static GameObject UIRoot, SceneRoot, MainPanel, ResourcesBar, ShopOpener, TransitionCamera;
        public static Idempotency Blocker;
        public static DialogueWindow Dialogue, Approval;
        public static InfoWindow Info;

        public static void Build()
        {
            SceneRoot = new GameObject("Menu");
            // Quality names, highest first: levels[1] is taken on a phone with memory to spare.
            SceneRoot.AddComponent<Quality>().levels = new[] { "Fantastic", "Good", "Fastest" };
            BuildCameras();

            UIRoot = new GameObject(SceneNames.MenuUI);
            GameObject blocker = Child(UIRoot, "Blocker");
            blocker.AddComponent<BoxCollider>();
            Blocker = blocker.AddComponent<Idempotency>();
            ShopOpener = Child(UIRoot, "ShopOpener");

            ResourcesBar = Child(UIRoot, "Resources");
            ResourcesInfo info = ResourcesBar.AddComponent<ResourcesInfo>();
            info.r1 = Label(ResourcesBar, "Cores", null);
            info.r3 = Label(ResourcesBar, "Shards", null);

            BuildMain();
            BuildLaunch();
            BuildWindows();
            BuildHangar();
            BuildOptions();
            BuildSocial();

            BuildShop(UIRoot);
            BuildMissions(UIRoot);
            BuildSound(SceneRoot);
        }

        static partial void BuildShop(GameObject uiRoot);
        static partial void BuildMissions(GameObject uiRoot);
        static partial void BuildSound(GameObject sceneRoot);

        static MenuFovTransition fovTransition;

        /// <summary>The menu camera: field of view by aspect ratio, the launch zoom, the tilt follow; and the transition camera.</summary>
        static void BuildCameras()
        {
            GameObject cam = Child(SceneRoot, "Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            DeviceFOVSettings fov = cam.AddComponent<DeviceFOVSettings>();
            fov.isMasterScene = true;
            fov.controlPoints = new[] { FovPoint("4:3", 1.333f, 60f), FovPoint("16:9", 1.778f, 52f) };
            fov.UpdateCurve();
            GameObject holder = Engine.CreatePrefab("InterSceneDataHolder");
            holder.AddComponent<InterSceneDataHolder>().masterSceneAnimationCurve = fov.animationCurve;
            fovTransition = cam.AddComponent<MenuFovTransition>();
            fovTransition.interSceneDataHolderObject = holder;
            fovTransition.transitionTime = 1.5f;
            cam.AddComponent<MainMenuCamGyro>().gyroTarget = Child(SceneRoot, "GyroTarget");
            TransitionCamera = Child(SceneRoot, "TransitionCamera", false);
            TransitionCamera.AddComponent<Camera>();
        }

        static DeviceFOVSettings.ScreenRatioFovControlPoint FovPoint(string name, float aspect, float fov)
        {
            return new DeviceFOVSettings.ScreenRatioFovControlPoint { name = name, aspectRatio = aspect, fov = fov };
        }

        /// <summary>
        /// The main panel holds MainMenu and the gunner's Animator, whose start animation (bool ActionStarting)
        /// ends with the event MainMenu.StartActionLevelAnimationEnded after 1.5 s.
        /// </summary>
        static void BuildMain()
        {
            MainPanel = Child(UIRoot, "MainMenu");
            Animator gunner = MainPanel.AddComponent<Animator>();
            gunner.SetLayers("Base Layer");
            gunner.AddParameterEvent("ActionStarting", true, 1.5f, "StartActionLevelAnimationEnded");
            MainMenu main = MainPanel.AddComponent<MainMenu>();
            main.resources = ResourcesBar;
            main.gunnerAnimator = MainPanel;
            MainPanel.AddComponent<TotalShards>().r3 = Label(MainPanel, "TotalShards", null);
            NguiStartButtonCustomEnable reveal = MainPanel.AddComponent<NguiStartButtonCustomEnable>();
            reveal.target1 = TransitionCamera;
            Button(MainPanel, "StartButton", "main_menu_start", Call(main, "OnStartButtonClicked"),
                Call(fovTransition, "TransitionStart"), Call(reveal, "StartButtonEnableOther"));
        }

        /// <summary>The launch panel: shown by the start, its bar follows the action scene's loading, its sequences show in turn.</summary>
        static void BuildLaunch()
        {
            GameObject root = Child(UIRoot, "Launch");
            LaunchProgression launch = root.AddComponent<LaunchProgression>();
            GameObject panel = Child(root, "LaunchPanel", false);
            UITweener fade = Fade(panel, 0.5f, 0f, 1f);
            fade.onFinished.Add(Call(launch, "OnTweenEndProgressionBar"));
            panel.AddComponent<NguiTweenResetter>().tweens = new[] { fade };
            launch.progressionPanel = panel;
            launch.progression = Bar<UIProgressBar>(panel, "LaunchBar");
            GameObject sequences = Child(panel, "LaunchSequences", false);
            for (int i = 1; i <= 4; i++) Label(sequences, "LaunchSequence" + i, "launch_sequence_" + i).gameObject.SetActive(false);
            launch.launchSequenceParent = sequences.transform;
            MainPanel.GetComponent<NguiStartButtonCustomEnable>().target2 = sequences;
        }

        /// <summary>The modal windows. Their buttons close them (NguiCustomDisableSelf) and let clicks through again.</summary>
        static void BuildWindows()
        {
            Dialogue = Window<DialogueWindow>("DialogueWindow");
            GameObject w = Dialogue.gameObject;
            EventDelegate close = Call(w.GetComponent<NguiCustomDisableSelf>(), "DisableSelf"), unblock = Call(Blocker, "ActivateUI");
            // Accept last: its callback may block clicks again (to open the shop).
            Button(w, "DialogueYes", "dialogue_yes", close, unblock, Call(Dialogue, "Accept"));
            Button(w, "DialogueNo", "dialogue_no", Call(Dialogue, "Cancel"), close, unblock);
            Approval = Window<DialogueWindow>("ApprovalWindow");
            w = Approval.gameObject;
            Button(w, "ApprovalOk", "dialogue_ok", Call(Approval, "Accept"), Call(w.GetComponent<NguiCustomDisableSelf>(), "DisableSelf"), unblock);
            Info = Window<InfoWindow>("InfoWindow");
            Info.GetComponent<UITweener>().onFinished.Add(Call(Info, "OnTweenEnd"));
        }

        static T Window<T>(string name) where T : MonoBehaviour
        {
            GameObject w = Panel(name);
            w.AddComponent<NguiTweenResetter>().tweens = new[] { w.GetComponent<UITweener>() };
            Label(w, "TextLabel", null);
            return w.AddComponent<T>();
        }

        // ---- helpers ----

        public static EventDelegate Call(MonoBehaviour target, string method)
        {
            return new EventDelegate(target, method);
        }

        public static GameObject Child(GameObject parent, string name, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.SetActive(active);
            return go;
        }

        /// <summary>A label; with a key, UILocalize keeps its text in the current language.</summary>
        public static UILabel Label(GameObject parent, string name, string key, string text = null)
        {
            GameObject go = Child(parent, name);
            UILabel label = go.AddComponent<UILabel>();
            label.text = text ?? "";
            if (key != null) go.AddComponent<UILocalize>().key = key;
            return label;
        }

        /// <summary>A labelled button whose onClick runs the given calls in order.</summary>
        public static GameObject Button(GameObject parent, string name, string key, params EventDelegate[] onClick)
        {
            GameObject go = Label(parent, name, key).gameObject;
            go.AddComponent<BoxCollider>();
            go.AddComponent<UIButton>().onClick.AddRange(onClick);
            return go;
        }

        /// <summary>A labelled toggle (group 0: a checkbox); its "NAMECheck" label shows [x] or [ ] as its checkmark would.</summary>
        public static UIToggle Toggle(GameObject parent, string name, string key, int group, bool on, params EventDelegate[] onChange)
        {
            UILabel label = Label(parent, name, key, key == null ? name.Replace("Toggle", "") : null);
            label.gameObject.AddComponent<BoxCollider>();
            UIToggle toggle = label.gameObject.AddComponent<UIToggle>();
            toggle.group = group;
            toggle.startsActive = on;
            UILabel check = Label(label.gameObject, name + "Check", null);
            toggle.onChange.Add(new EventDelegate(() => check.text = UIToggle.current.value ? "[x]" : "[ ]"));
            toggle.onChange.AddRange(onChange);
            return toggle;
        }

        /// <summary>A progress bar or slider; its "NAMEValue" label shows the value as a percentage label would.</summary>
        public static T Bar<T>(GameObject parent, string name) where T : UIProgressBar
        {
            T bar = Child(parent, name).AddComponent<T>();
            UILabel shown = Label(bar.gameObject, name + "Value", null, "1.00");
            bar.onChange.Add(new EventDelegate(() => shown.text = UIProgressBar.current.value.ToString("0.00", CultureInfo.InvariantCulture)));
            return bar;
        }

        /// <summary>A fade that code or a UIPlayTween starts (disabled until played); a UIPanel takes the alpha.</summary>
        public static UITweener Fade(GameObject go, float duration, float from, float to)
        {
            if (go.GetComponent<UIRect>() == null) go.AddComponent<UIPanel>();
            TweenAlpha fade = go.AddComponent<TweenAlpha>();
            fade.duration = duration;
            fade.from = from;
            fade.to = to;
            fade.enabled = false;
            return fade;
        }

        /// <summary>A screen under the UI root: hidden, fades in when opened, closes itself (NguiCustomDisableSelf).</summary>
        public static GameObject Panel(string name)
        {
            GameObject panel = Child(UIRoot, name, false);
            Fade(panel, 0.25f, 0f, 1f);
            panel.AddComponent<NguiCustomDisableSelf>();
            return panel;
        }

        /// <summary>
        /// A main-menu button that opens a screen: it blocks clicks (NavigationButton), hides the main panel
        /// (NguiCustomDisableOther, found by name), shows and fades in the screen (UIPlayTween); when the fade
        /// ends onReady runs and clicks pass again.
        /// </summary>
        public static GameObject OpenButton(string name, string key, GameObject panel, params EventDelegate[] onReady)
        {
            GameObject go = Label(MainPanel, name, key).gameObject;
            go.AddComponent<BoxCollider>();
            UIPlayTween play = go.AddComponent<UIPlayTween>();
            play.tweenTarget = panel;
            play.enableThenPlay = true;
            play.resetOnPlay = true;
            play.onFinished.AddRange(onReady);
            play.onFinished.Add(Call(Blocker, "ActivateUI"));
            go.AddComponent<NavigationButton>();
            NguiCustomDisableOther hide = go.AddComponent<NguiCustomDisableOther>();
            hide.name = MainPanel.name;
            go.AddComponent<UIButton>().onClick.Add(Call(hide, "DisableOther"));
            return go;
        }

        /// <summary>The screen's "NAMEBack" button: onBack runs, the main panel shows again and the screen closes.</summary>
        public static GameObject BackButton(GameObject panel, params EventDelegate[] onBack)
        {
            GameObject go = Button(panel, panel.name + "Back", "menu_back", onBack);
            NguiCustomEnableOther show = go.AddComponent<NguiCustomEnableOther>();
            show.target = MainPanel;
            UIButton button = go.GetComponent<UIButton>();
            button.onClick.Add(Call(show, "EnableOther"));
            button.onClick.Add(Call(panel.GetComponent<NguiCustomDisableSelf>(), "DisableSelf"));
            return go;
        }

        /// <summary>Sets a component's field by name, as the inspector does.</summary>
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field).SetValue(target, value);
        }
    }
}
