// The menu scene's options screen (OptionsMenu: sound and music toggles and sliders, the languages,
// battery saving, tutorial, credits, Facebook logout) and social screen (SocialMenu: the leaderboard
// grid and its row prefab, the Facebook login button and reward).
using UnityEngine;

namespace Player
{
    public static partial class MenuScene
    {
        /// <summary>
        /// Builds the Options panel, puts an OptionsMenu on it, and stores each control made below
        /// in one of that menu's fields. The controls' callbacks go to the menu's handlers.
        /// </summary>
        static void BuildOptions()
        {
            GameObject panel = Panel("Options");
            OptionsMenu options = panel.AddComponent<OptionsMenu>();
            // The options and social screens are both handed the same ResourcesBar object.
            options.resources = ResourcesBar;
            options.activeSliderColor = Color.white;
            options.deactiveSliderColor = Color.grey;
            // The main menu's open button calls the menu's ScreenReady. Unlike the shop's back
            // button, this one adds no callbacks of its own.
            OpenButton("OptionsButton", "main_menu_options", panel, Call(options, "ScreenReady"));
            BackButton(panel);

            options.soundToggle = Toggle(panel, "SoundToggle", "options_sound", 0, true, Call(options, "OnValueChangeSoundOnOff"));
            options.soundVolume = Bar<UISlider>(panel, "SoundVolume");
            options.soundVolume.onChange.Add(Call(options, "OnValueChangeSoundVolume"));
            // Each thumb sprite is made as a child of its slider's object. It is handed to
            // OptionsMenu next to the white and grey slider colours set above.
            options.soundSliderButton = Child(options.soundVolume.gameObject, "SoundThumb").AddComponent<UISprite>();
            options.musicToggle = Toggle(panel, "MusicToggle", "options_music", 0, true, Call(options, "OnValueChangeMusicOnOff"));
            options.musicVolume = Bar<UISlider>(panel, "MusicVolume");
            options.musicVolume.onChange.Add(Call(options, "OnValueChangeMusicVolume"));
            options.musicSliderButton = Child(options.musicVolume.gameObject, "MusicThumb").AddComponent<UISprite>();

            // Each language is named in its own language.
            options.englishToggle = Toggle(panel, "EnglishToggle", null, 2, true, Call(options, "OnValueChangeEnglish"));
            // The three language toggles all pass 2 where the other toggles pass 0. Only English
            // starts on.
            options.chineseToggle = Toggle(panel, "ChineseToggle", null, 2, false, Call(options, "OnValueChangeChinese"));
            options.chineseToggle.GetComponent<UILabel>().text = "中文";
            options.turkishToggle = Toggle(panel, "TurkishToggle", null, 2, false, Call(options, "OnValueChangeTurkish"));
            options.turkishToggle.GetComponent<UILabel>().text = "Türkçe";

            options.batterySavingToggle = Toggle(panel, "BatterySavingToggle", "options_battery", 0, false, Call(options, "OnValueChangeBatterySaving"));
            options.tutorialToggle = Toggle(panel, "TutorialToggle", "options_tutorial", 0, true, Call(options, "OnValueChangeTutorial"));
            // Credits is the only toggle here without a handler. Its effect comes entirely from
            // the UIToggledObjects on the next line.
            options.creditsToggle = Toggle(panel, "CreditsToggle", "options_credits", 0, false);
            // UIToggledObjects shows the credits text label while the credits toggle is on and
            // hides it when the toggle is off.
            options.creditsToggle.gameObject.AddComponent<UIToggledObjects>().activate.Add(Label(panel, "Credits", "options_credits_text").gameObject);
            // No Facebook session is ever made in this build, so the logout button stays hidden.
            options.fbLogoutButton = Button(panel, "FbLogout", "options_fb_logout", Call(options, "OnClickFbLogoutButton"));
            options.fbLogoutButton.SetActive(false);
        }

        /// <summary>
        /// Builds the Social panel and its SocialMenu. It also builds a separate LeaderboardRow
        /// prefab, which the menu keeps as its row template.
        /// </summary>
        static void BuildSocial()
        {
            GameObject panel = Panel("Social");
            SocialMenu social = panel.AddComponent<SocialMenu>();
            social.resources = ResourcesBar;
            social.infoWindow = Info;
            OpenButton("SocialButton", "main_menu_social", panel, Call(social, "ScreenReady"));
            BackButton(panel);

            GameObject top = Child(panel, "Leaderboard");
            // The leaderboard gets its own UIPanel. Its transform is what SocialMenu receives as
            // topLevelPanel.
            top.AddComponent<UIPanel>();
            Label(top, "LeaderboardTitle", "social_title");
            GameObject rows = Child(top, "Rows");
            UIGrid grid = rows.AddComponent<UIGrid>();
            // A vertical UIGrid stacks its children downward 60 units apart. For example, the
            // third row (index 2) sits at y = -120 within Rows.
            grid.arrangement = UIGrid.Arrangement.Vertical;
            grid.cellHeight = 60f;
            social.topLevelPanel = top.transform;
            // container points at the grid's own object, so rows placed under it are laid out by
            // that grid.
            social.container = rows.transform;
            social.fbLoginButton = Button(panel, "FbLogin", "social_fb_login", Call(social, "OnClickFbLoginButton"));
            social.fbLoginReward = Label(panel, "FbLoginReward", "social_fb_reward");

            // The row is built as a prefab, not inside the panel, and SocialMenu only receives its
            // LeaderboardRow component.
            GameObject row = Engine.CreatePrefab("LeaderboardRow");
            // The three labels get no text key, so their text is left for the row's own code to
            // fill.
            UILabel rank = Label(row, "Rank", null), name = Label(row, "Name", null), score = Label(row, "Score", null);
            GameObject extraBg = Child(row, "ExtraBg");
            UISprite playerBg = Child(row, "PlayerBg").AddComponent<UISprite>();
            LeaderboardRow prefab = row.AddComponent<LeaderboardRow>();
            prefab.rankLabel = rank;
            prefab.nameLabel = name;
            prefab.scoreLabel = score;
            // The anchor widget is added to the row's root object itself, not to a child.
            prefab.anchorWidget = row.AddComponent<UIWidget>();
            prefab.playerBg = playerBg;
            prefab.playerColor = Color.yellow;
            // ExtraBg is a bare object with no component. LeaderboardRow only gets the GameObject.
            prefab.extraBg = extraBg;
            social.rowPrefab = prefab;
        }
    }
}
