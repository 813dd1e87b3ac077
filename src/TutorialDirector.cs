/*
 * Scripts the tutorial as a chain of timers and event reactions held by a lazily created
 * singleton. Start subscribes to resource collection and enemy kills, announces the tutorial and,
 * after an initial wait, pauses the level and raises the swipe hint. EndSwipeHint then resumes
 * play, moves the ship and places collectibles, while the first R1 and first R3 collections each
 * pause the level and raise a hint once. StartBattleTutorial spawns the first enemy, and a running
 * kill count drives the later hints and waves up to the end screen. After the end screen, Stop
 * unsubscribes and Release drops the instance, so the next access builds a fresh director.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialDirector
{
    public delegate void OnTutorialEvent();

    public static event OnTutorialEvent OnShowSwipeHint;
    public static event OnTutorialEvent OnEndSwipeHint;
    public static event OnTutorialEvent OnShowCoreHint;
    public static event OnTutorialEvent OnShowShardHint;
    public static event OnTutorialEvent OnShowGatlingHint;
    public static event OnTutorialEvent OnEndGatlingHint;
    public static event OnTutorialEvent OnShowPounderHint;
    public static event OnTutorialEvent OnEndPounderHint;
    public static event OnTutorialEvent OnShowMultiPounderHint;
    public static event OnTutorialEvent OnEndMultiPounderHint;
    public static event OnTutorialEvent OnShowEndScreen;
    public static event OnTutorialEvent OnShowShieldArrows;
    public static event OnTutorialEvent OnHideShieldArrows;

    /// <summary>
    /// Every Trigger method checks for null first, because raising a C# event that has no
    /// subscribers throws a NullReferenceException.
    /// </summary>
    public static void TriggerShowShieldArrows()
    {
        if (OnShowShieldArrows != null)
        {
            OnShowShieldArrows();
        }
    }

    public static void TriggerHideShieldArrows()
    {
        if (OnHideShieldArrows != null)
        {
            OnHideShieldArrows();
        }
    }

	/// <summary>
	/// Volatile so the double-checked read in Instance sees a fully constructed object.
	/// </summary>
	private static volatile TutorialDirector instance;

	private TutorialStage tutorialStage;
    private bool firstR1Collected;
    private bool firstR3Collected;

    private int killedEnemies;

	/// <summary>
	/// The constructor only resets state; subscriptions happen in Start, which callers must invoke
	/// themselves.
	/// </summary>
	private TutorialDirector(){
		tutorialStage = new TutorialStage();
        firstR1Collected = false;
        firstR3Collected = false;
        killedEnemies = 0;
	}

    private static object syncLock = new object();

    public static TutorialDirector Instance
    {
        get
        {
            // The outer check skips the lock once an instance exists; the inner check stops two
            // threads that both passed the outer check from each building one.
            if (instance == null)
            {
                lock (syncLock)
                {
                    if (instance == null)
                        instance = new TutorialDirector();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Only drops the reference; the event handlers stay subscribed unless Stop removed them first.
    /// </summary>
    public static void Release(){
    	lock(syncLock){
	    	instance = null;
    	}
    }
	
	public void Start(){

        PlayerProgressionKeeper.Instance.OnR1Collection += OnR1Collected;
        PlayerProgressionKeeper.Instance.OnR3Collection += OnR3Collected;
        WarfareEventManager.OnEnemyKilled += OnEnemyKilled;
		
		GameManager.TriggerTutorialStarted();

        //this is to allow OSC to adjust
        TimerUtility.Instance.RegisterTimer(
            GameData.Instance.TutorialParams.initialWaitingDuration,
            CountdownScope.Level,
            s => OnInitialWaitingDurationEnd(s));
	}

    public void EndSwipeHint(bool left)
    {
        TriggerEndSwipeHint();//remove shield arrows, fadeout background, slow motion unlock
		// Resumes the level paused by OnInitialWaitingDurationEnd before the ship moves.
		GameManager.TriggerLevelPaused(false, true);
        tutorialStage.TriggerMoveShip(left);		//move left/right
        tutorialStage.PlaceCollectibles();			//place first coin batch
    }

    public void StartBattleTutorial()
    {
        // The first enemy appears after waitingBeforeWingbotDuration, and the gatling hint follows
        // wingbotAttackDuration later.
        TimerUtility.Instance.RegisterTimer(
            GameData.Instance.TutorialParams.waitingBeforeWingbotDuration,
            CountdownScope.Level,
            s => OnStartBattleTutorial(s));
    }
    
    private void OnInitialWaitingDurationEnd(string timer)
    {
        //this is to allow OSC to adjust
        GameManager.TriggerLevelPaused(true, true);
		
        TriggerShowSwipeHint();
    }

    private void OnStartBattleTutorial(string timer)
    {
        tutorialStage.GenerateTutorialEnemies(1);
        TimerUtility.Instance.RegisterTimer(
            GameData.Instance.TutorialParams.wingbotAttackDuration,
            CountdownScope.Level,
            s => OnRetaliateWingbot(s));
    }

    private void OnRetaliateWingbot(string timer)
    {
        TriggerShowGatlingHint();
    }

    private void OnEndScreenAliveEnded(string timer)
    {
        // Completion is announced before Stop, so completion handlers such as TutorialControls
        // unlocking every control run while this director is still subscribed and set.
        GameManager.TriggerTutorialCompleted();
        Stop();
    }

    private void OnSpawnEnemy(string timer)
    {
        // The counter is read when the timer fires, not when it was scheduled. Trace: a count of 1
        // shows the pounder hint and calls GenerateTutorialEnemies(2), 2 calls
        // GenerateTutorialEnemies(3) and shows the multi-pounder hint, and 4 shows the end screen
        // and schedules completion. Any other count does nothing.
        switch(killedEnemies)
        {
            case 1:
                TriggerShowPounderHint();
                tutorialStage.GenerateTutorialEnemies(2);
                break;
            case 2:
                tutorialStage.GenerateTutorialEnemies(3);
                TriggerShowMultiPounderHint();
                break;
            case 4:
                TriggerShowEndScreen();
                TimerUtility.Instance.RegisterTimer(
                    GameData.Instance.TutorialParams.endScreenAliveDuration,
                    CountdownScope.Level,
                    s => OnEndScreenAliveEnded(s));
                break;
        }
    }

    private void OnR1Collected(int r1, int r1Final)
    {
        // The flag makes the pause and the core hint happen only for the first R1 collection of
        // this instance.
        if (firstR1Collected == false)
        {
            firstR1Collected = true;
            //this is to allow OSC to adjust
            GameManager.TriggerLevelPaused(true, true);
            TriggerShowCoreHint();
        }
    }

    private void OnR3Collected(int r3, int r3Final)
    {
        if (firstR3Collected == false)
        {
            firstR3Collected = true;
            //this is to allow OSC to adjust
            GameManager.TriggerLevelPaused(true, true);
            TriggerShowShardHint();
        }
    }

    private void OnEnemyKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers)
    {
        // Kills 1, 2 and 4 each end the current hint and schedule OnSpawnEnemy after
        // betweenHintDuration. Kill 3, and any kill after 4, schedules nothing.
        killedEnemies++;
        switch (killedEnemies)
        {
            case 1:
                TriggerEndGatlingHint();
                TimerUtility.Instance.RegisterTimer(
                    GameData.Instance.TutorialParams.betweenHintDuration,
                    CountdownScope.Game,
                    s => OnSpawnEnemy(s));
                break;
            case 2:
                TriggerEndPounderHint();
                TimerUtility.Instance.RegisterTimer(
                    GameData.Instance.TutorialParams.betweenHintDuration,
                    CountdownScope.Game,
                    s => OnSpawnEnemy(s));
                break;
            case 4:
                TriggerEndMultiPounderHint();
                TimerUtility.Instance.RegisterTimer(
                    GameData.Instance.TutorialParams.betweenHintDuration,
                    CountdownScope.Game,
                    s => OnSpawnEnemy(s));
                break;
        }
    }

#region Trigger Statics

    private static void TriggerShowSwipeHint()
    {
        if (OnShowSwipeHint != null)
        {
            OnShowSwipeHint();
        }
    }

    private static void TriggerEndSwipeHint()
    {
        if (OnEndSwipeHint != null)
        {
            OnEndSwipeHint();
        }
    }

    private static void TriggerShowCoreHint()
    {
        if (OnShowCoreHint != null)
        {
            OnShowCoreHint();
        }
    }

    private static void TriggerShowShardHint()
    {
        if (OnShowShardHint != null)
        {
            OnShowShardHint();
        }
    }

    private static void TriggerShowGatlingHint()
    {
        if (OnShowGatlingHint != null)
        {
            OnShowGatlingHint();
        }
    }

    private static void TriggerEndGatlingHint()
    {
        if (OnEndGatlingHint != null)
        {
            OnEndGatlingHint();
        }
    }

    private static void TriggerShowPounderHint()
    {
        if (OnShowPounderHint != null)
        {
            OnShowPounderHint();
        }
    }

    private static void TriggerEndPounderHint()
    {
        if (OnEndPounderHint != null)
        {
            OnEndPounderHint();
        }
    }

    private static void TriggerShowMultiPounderHint()
    {
        if (OnShowMultiPounderHint != null)
        {
            OnShowMultiPounderHint();
        }
    }

    private static void TriggerEndMultiPounderHint()
    {
        if (OnEndMultiPounderHint != null)
        {
            OnEndMultiPounderHint();
        }
    }

    private static void TriggerShowEndScreen()
    {
        if (OnShowEndScreen != null)
        {
            OnShowEndScreen();
        }
    }
    
#endregion 

    private static void Stop()
    {
        // These handlers are reached through instance, so they must be removed before Release sets
        // it to null.
        PlayerProgressionKeeper.Instance.OnR1Collection -= instance.OnR1Collected;
        PlayerProgressionKeeper.Instance.OnR3Collection -= instance.OnR3Collected;
        WarfareEventManager.OnEnemyKilled -= instance.OnEnemyKilled;

        Release();
    }
}
