// The sound assets as the editor held them: one SoundClipDatabase prefab with a blank placeholder clip
// (new AudioClip(name, length), silent) under each name the code plays through SoundManager, and the
// music MusicAndBgHandler plays. Both handlers are given this one database.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class SoundData
    {
        // Sounds that go on over a paused run (menu, pause, revive and results screens): scope MENU.
        const string MenuSounds = "Invalid UIClick MenuTab MenuHack MenuUpgrade MenuReturn UISlider UIShrink UINewRank " +
            "UIApplause UIProgress UIPlayerLaunch UIResults UIRevive UIMissionType1Completed UIMissionType2Completed " +
            "UIMissionType3Completed BG_Menu";

        // Sounds of the run, which a level pause holds: scope LEVEL (the default).
        const string LevelSounds = "UIInvalid UIShieldFull UIScoreIncrementor UIPlayerDeath UIHullDanger Negate " +
            "Player_Engine Player_Engine_Start Player_Shards Player_Revive Player_Collision Wind_Woosh SFlyByRL SFlyByLR " +
            "Pick_up_R1 Pick_up_R1_Click Pick_up_R3 HullRepair Magnet_Start Magnet_Loop Magnet_Stop TwoX_Start TwoX_Loop " +
            "TwoX_End WP_Start WP_Loop WP_End Gatling_Trigger Gatling_Loop Potent_Gatling_Loop Gatling_SpinDown " +
            "Gatling_Overheat Gatling_Steam Ricochet_1 Ricochet_2 Ricochet_3 Ricochet_4 Ricochet_5 Ricochet_6 " +
            "Pounder_Particle_Charge Potent_Pounder_Charges Pounder_Shot Potent_Pounder_Shot PounderBullet_Away " +
            "Potent_Pounder_Away Pounder_Reload Potent_Pounder_Reloads PounderHullHit PounderShieldHit " +
            "GatlingHit_Shield_SS Enemy_BeingShot Enemy_TeleportIn Plasma_Engine Explosion_Big Explosion_Small WingbotDeath WingbotDeath2 " +
            "WingbotDeath3 FatbirdDeath Enemy_Gatling_Start Enemy_Gatling_Loop Enemy_Gatling_Stop Enemy_Laser_Start " +
            "Enemy_Laser_Loop Enemy_Laser_Stop LaserHit_Hull_Start LaserHit_Hull_Stop EnemyPounderCharge EnemyPounderFire " +
            "Env_ArcticWind BG_Action Boss_Engine Boss_Incoming Boss_StateChange1 Boss_StateChange2 Boss_Death";

        // Loud sounds that duck the music while they play.
        const string Ducking = "Explosion_Big UIPlayerDeath Player_Revive Boss_Death";

        // The music keys given to MusicAndBgHandler (MenuSound.cs, ActionSound.cs).
        public const string MenuIntro = "Music_MenuIntro", MenuLoop = "Music_Menu", Tutorial = "Music_Tutorial",
            ActionIntro = "Music_Action1_Intro", Action1 = "Music_Action1", Action2 = "Music_Action2", Ending = "Music_Ending";

        static GameObject prefab;

        /// <summary>
        /// SoundManager (it registers with SoundSystem in its Awake, so it comes first) and the music handler
        /// under root; the manager sits at position.
        /// </summary>
        public static SoundManager Build(GameObject root, bool action, Vector3 position)
        {
            GameObject go = new GameObject("SoundManager");
            go.transform.parent = root.transform;
            go.transform.position = position;
            SoundManager manager = go.AddComponent<SoundManager>();
            manager.soundClipDatabase = Database();
            manager.soundChannelCount = 32;
            manager.volumeModifier = 1f;
            manager.soundLevelChangeModifier = 2f;
            manager.pitchChangeModifier = 0.05f;
            // Full volume within 20 m, none past 100 m; panned fully 12 m to a side.
            manager.soundAttenuationStartDistance = 20f;
            manager.soundAttenuationSize = 80f;
            manager.stereoImageStartDistance = 2f;
            manager.stereoImageSize = 10f;
            manager.panModifier = 1f;

            go = new GameObject("MusicAndBG");
            go.transform.parent = root.transform;
            MusicAndBgHandler music = go.AddComponent<MusicAndBgHandler>();
            music.musicDatabase = Database();
            music.thisIsAction = action;
            music.musicLoopHasIntro = true;
            music.bgKey = action ? "BG_Action" : "BG_Menu";
            music.bgModifier = 0.5f;
            music.musicIntroKey = MenuIntro;
            music.musicKey = MenuLoop;
            music.tutorialKey = Tutorial;
            music.endingKey = Ending;
            // Two action tracks: the first enters after its intro, 2 s into the loop; the second has none.
            MusicAndBgHandler.MusicPackage withIntro = new MusicAndBgHandler.MusicPackage { name = Action1 };
            withIntro.introEntryPoints = new[] { new MusicAndBgHandler.MusicPackage.IntroEntryPoint(ActionIntro, 88200) };
            MusicAndBgHandler.MusicPackage plain = new MusicAndBgHandler.MusicPackage { name = Action2 };
            plain.introEntryPoints = new MusicAndBgHandler.MusicPackage.IntroEntryPoint[0];
            music.actionMusicList = new[] { withIntro, plain };
            return manager;
        }

        /// <summary>The prefab's database, built once: one-shots last 0.5 s, music intros 4 s and tracks 60 s.</summary>
        public static SoundClipDatabase Database()
        {
            if (prefab == null)
            {
                prefab = Engine.CreatePrefab("SoundClipDatabase");
                List<AudioClipHolder> holders = new List<AudioClipHolder>();
                Add(holders, MenuSounds, 0.5f, SoundScope.MENU);
                Add(holders, LevelSounds, 0.5f, SoundScope.LEVEL);
                Add(holders, MenuIntro + " " + ActionIntro, 4f, SoundScope.GENERIC);
                Add(holders, MenuLoop + " " + Tutorial + " " + Action1 + " " + Action2 + " " + Ending, 60f, SoundScope.GENERIC);
                SoundClipDatabase db = prefab.AddComponent<SoundClipDatabase>();
                db.audioClipDatabase = holders;
                // The lookup arrays are saved with the asset too: SoundManager reads the asset itself
                // (not its copy) to find the scope of a loop that plays on during a pause.
                db.idList = holders.ConvertAll(h => h.name).ToArray();
                db.clipNameList = db.idList;
            }
            return prefab.GetComponent<SoundClipDatabase>();
        }

        static void Add(List<AudioClipHolder> holders, string names, float length, SoundScope scope)
        {
            foreach (string name in names.Split(' '))
            {
                AudioClipHolder holder = new AudioClipHolder(scope == SoundScope.GENERIC ? AudioCategory.MUSIC_MEL : AudioCategory.SNDEFF, new AudioClip(name, length), name);
                holder.soundScope = scope;
                holder.compressesMusic = (" " + Ducking + " ").Contains(" " + name + " ");
                holders.Add(holder);
            }
        }
    }
}
