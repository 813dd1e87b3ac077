// The action scene's pause, as the editor scene held it: the pause button, the pause screen (PauseHUD: best
// score, the three missions, resume and exit run) in the HUD's PauseButton and PauseScreen objects, the
// resume countdown screen, and a *Pause component beside each Animator, Animation, Rigidbody and
// ParticleSystem of the run (its objects, its effect prefabs and the enemies' and bosses' prefabs), so that
// a level pause holds them still. No TweenPause: the run has no looping tween, and TweenPause enables its
// tween on every resume, which would play a one-shot tween that was never started or end a finished one again.
// Built after the other parts of the scene (ActionScene.Build calls it after BuildSound).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class ActionPauseUI
    {
        static readonly Type[][] Holds =
        {
            new[] { typeof(Animator), typeof(AnimatorPause) }, new[] { typeof(Animation), typeof(AnimationPause) },
            new[] { typeof(Rigidbody), typeof(RigidbodyPause) }, new[] { typeof(ParticleSystem), typeof(ParticleSystemPause) },
        };

        public static void Build(GameObject uiRoot)
        {
            // The countdown: its screen fades in, counts down 3 s, fades out, and then the run goes on.
            GameObject screen = MenuScene.Child(uiRoot, "ResumeScreen", false);
            UITweener fade = MenuScene.Fade(screen, 0.3f, 0f, 1f);
            ResumeCountDown countdown = MenuScene.Child(uiRoot, "ResumeCountdown").AddComponent<ResumeCountDown>();
            countdown.countDownScreenPanel = screen.GetComponent<UIPanel>();
            countdown.countDownLabel = MenuScene.Label(screen, "ResumeCountdownLabel", null);
            countdown.countDownFrom = 3;
            fade.onFinished.Add(MenuScene.Call(countdown, "OnAnimationCompleted"));

            // The pause button pauses the run and fades the pause screen in; clicks pass again when it has.
            GameObject pause = ActionScene.PauseScreen;
            MenuScene.Fade(pause, 0.25f, 0f, 1f);
            GameObject button = ActionScene.PauseButton;
            button.AddComponent<UILabel>();
            button.AddComponent<UILocalize>().key = "pause_button";
            button.AddComponent<BoxCollider>();
            UIPlayTween show = button.AddComponent<UIPlayTween>();
            show.tweenTarget = pause;
            show.enableThenPlay = true;
            show.resetOnPlay = true;
            show.onFinished.Add(MenuScene.Call(button.AddComponent<PauseButton>(), "OnAnimationFinished"));

            PauseHUD hud = pause.AddComponent<PauseHUD>();
            MenuScene.Label(pause, "BestScoreTitle", "pause_best_score");
            hud.highestscore = MenuScene.Label(pause, "BestScore", null);
            foreach (string mission in new[] { "scavenger", "survivor", "warlord" })
                foreach (string part in new[] { "Description", "Criteria", "Progress", "Status" })
                    typeof(PauseHUD).GetField(mission + part).SetValue(hud,
                        MenuScene.Label(pause, "Pause" + char.ToUpper(mission[0]) + mission.Substring(1) + part, null));
            // Resume is the pause button's second press: the Director, already paused, shows the countdown.
            GameObject resume = MenuScene.Button(pause, "ResumeButton", "pause_resume", new EventDelegate(() => pause.SetActive(false)));
            fade.onFinished.Add(MenuScene.Call(resume.AddComponent<PauseButton>(), "OnAnimationFinished"));
            MenuScene.Button(pause, "ExitRunButton", "pause_exit_run", MenuScene.Call(hud, "OnExitRunClicked"));

            List<GameObject> held = new List<GameObject> { ActionScene.Root };
            foreach (WeaponFxPooler.PoolCategoryType fx in ActionScene.FxPoolerPrefab.pool) held.Add(fx.objectToPool.gameObject);
            foreach (EnemyGenerator enemies in ActionScene.Root.GetComponentsInChildren<EnemyGenerator>(true))
            {
                held.Add(enemies.wingbotPrefab);
                held.Add(enemies.fatbirdPrefab);
                foreach (BossPair boss in enemies.bossRecord ?? new BossPair[0]) held.Add(boss.boss);
            }
            foreach (GameObject root in held)
                foreach (Type[] hold in Holds)
                    if (root != null) Hold(root, hold);
        }

        static void Hold(GameObject root, Type[] hold)
        {
            foreach (Component c in root.GetComponentsInChildren(hold[0], true))
                if (c.GetComponent(hold[1]) == null) c.gameObject.AddComponent(hold[1]);
        }
    }
}
