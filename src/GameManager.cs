/*
 * Acts as a static event hub: gameplay code calls a Trigger method and every handler subscribed to
 * the matching static event runs in turn. Several triggers also drive PlayerProgressionKeeper and
 * PlayerPreferences, saving progress after a level ends, and the level-finished and pause triggers
 * force a garbage collection. Because the events are static, a subscriber stays referenced until
 * it unsubscribes.
 */
using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using System;

public class GameManager
{
    #region EVENTS
    public delegate void OnNonArgumentEvent();
    public delegate void OnBoolArgumentEvent(bool b);
    public delegate void OnDoubleBoolArgumentEvent(bool b1, bool b2);

    /// <summary>
    /// Each event is null when it has no subscribers, which is why every trigger checks before
    /// invoking; calling a null delegate would throw NullReferenceException.
    /// </summary>
    public static event OnNonArgumentEvent OnGameInitialized;
    public static event OnNonArgumentEvent OnSysInfoRequired;
    public static event OnNonArgumentEvent OnUpdateRequired;
    public static event OnNonArgumentEvent OnLevelStarted;
    public static event OnNonArgumentEvent OnLevelRestarted;
    public static event OnNonArgumentEvent OnReturnToMainMenu;
    public static event OnNonArgumentEvent OnNewRun;
    public static event OnNonArgumentEvent OnTutorialStarted;
    public static event OnNonArgumentEvent OnTutorialCompleted;
    public static event OnNonArgumentEvent OnRefreshTestData;
    public static event OnBoolArgumentEvent OnLevelFinished;
    public static event OnBoolArgumentEvent OnPlayerRevived;
    public static event OnBoolArgumentEvent OnApplicationPaused;
    public static event OnBoolArgumentEvent OnProgressionChanged;
    /// <summary>
    /// Receives the paused state and whether the pause comes from the tutorial.
    /// </summary>
    public static event OnDoubleBoolArgumentEvent OnLevelPaused;
    #endregion

    #region TRIGGER METHODS
    public static void TriggerLevelRestarted()
    {
        if (OnLevelRestarted != null)
        {
            OnLevelRestarted();
        }
    }

    public static void TriggerGameInitialized()
    {
        if ( OnGameInitialized != null)
        {
            OnGameInitialized();
        }
    }

    public static void TriggerSysInfoRequired()
    {
        if( OnSysInfoRequired != null)
        {
            OnSysInfoRequired();
        }
    }

    public static void TriggerUpdateRequired()
    {
        if(OnUpdateRequired != null)
        {
            OnUpdateRequired();
        }
    }

    public static void TriggerLevelStarted()
    {
        // Progression hears about the level start before any subscriber, so handlers run with
        // progression already told.
        PlayerProgressionKeeper.Instance.OnLevelStarted();

        if ( OnLevelStarted != null)
        {
            OnLevelStarted();
        }
    }

    public static void TriggerLevelFinished(bool forced)
    {
        // Subscribers run before PlayerProgressionKeeper.OnLevelFinished and before anything is
        // saved.
        if (OnLevelFinished != null)
        {
            OnLevelFinished(forced);
        }

        // The forced flag is passed through unchanged; both SaveAll calls follow, so whatever the
        // handlers and progression changed is written in the same call.
        PlayerProgressionKeeper.Instance.OnLevelFinished(forced);
        PlayerProgressionKeeper.Instance.SaveAll();
        PlayerPreferences.Instance.SaveAll();
        // force garbage collection
        System.GC.Collect();
    }

    /// <summary>
    /// tutorial defaults to false, so ordinary pauses need pass only the paused flag.
    /// </summary>
    public static void TriggerLevelPaused(bool paused, bool tutorial = false)
    {
        if (OnLevelPaused != null)
        {
            OnLevelPaused(paused, tutorial);
        }

        // force garbage collection
        System.GC.Collect();
    }

    public static void TriggerPlayerRevived(bool revived)
    {
        if (OnPlayerRevived != null)
        {
            OnPlayerRevived(revived);
        }
    }

    public static void TriggerReturnToMainMenu()
    {
        if (OnReturnToMainMenu != null)
        {
            OnReturnToMainMenu();
        }
    }

    public static void TriggerNewRun()
    {
        if(OnNewRun != null)
        {
            OnNewRun();
        }
    }

    public static void TriggerTutorialStarted()
    {
        // As with level start, progression is notified before subscribers; tutorial completion
        // does the same through OnTutorialEnded.
        PlayerProgressionKeeper.Instance.OnTutorialStarted();
        if (OnTutorialStarted != null)
        {
            OnTutorialStarted();
        }
    }

    public static void TriggerTutorialCompleted()
    {
        PlayerProgressionKeeper.Instance.OnTutorialEnded();
        if (OnTutorialCompleted != null)
        {
            OnTutorialCompleted();
        }
    }

    /// <summary>
    /// Triggers the refresh test data event.
    /// </summary>
    public static void TriggerRefreshTestData()
    {
        if (OnRefreshTestData != null)
        {
            OnRefreshTestData();
        }
    }

    /// <summary>
    /// Only forwards the flag; nothing is saved here, unlike at level end.
    /// </summary>
    public static void TriggerApplicationPaused(bool paused)
    {
        if (OnApplicationPaused != null)
        {
            OnApplicationPaused(paused);
        }
    }

    /// <summary>
    /// Called when something changed in the progression.
    /// </summary>
    /// <param name="success">If set to <c>true</c> success.</param>
    public static void TriggerProgressionChanged(bool success)
    {
        if(OnProgressionChanged != null)
        {
            OnProgressionChanged(success);
        }
    }
    #endregion
}
