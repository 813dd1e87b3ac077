/*
 * Moves the game between the initial, menu and action scenes on GameManager and UIManager events,
 * and saves player data on quit or on a pause in the menu. Each move starts an asynchronous load
 * with activation held back. A later signal, either a minimum-duration timer or the UI's ready
 * event, then sets allowSceneActivation to finish it. Going from the menu into the action scene
 * hides the progress panel once both the load and the start animation have ended.
 */
using UnityEngine;
using System;
using System.Collections;

public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// The *Scene fields are scene names passed to LoadLevelAsync or compared with the loaded
    /// level. menuUI and actionUI are object names that are found and destroyed before activation.
    /// </summary>
    public string initialScene;
    public string menuScene;
    public string menuUI;
    public string actionScene;
    public string actionUI;
    public string actionLoader;

    public float minInitialTransitionDuration = 2.0f;
    public float minBackToMainMenuTransitionDuration = 3.0f;

    private PlayerProgressionKeeper progressionKeeper;
    /// <summary>
    /// Set when a load begins rather than when it ends, and read only by OnApplicationPause.
    /// </summary>
    private GameStage stage;
    /// <summary>
    /// Shared by the coroutine that starts a load and the handler that releases it, so only the
    /// latest load is tracked.
    /// </summary>
    private AsyncOperation loadingResult;
    /// <summary>
    /// Join flags: whichever of the start animation and the progression load ends second sees the
    /// other flag set, clears its own and hides the progress panel.
    /// </summary>
    private bool actionStartAnimationEnded;
    private bool actionSceneLoadEnded;

    private void OnEnable()
    {
        progressionKeeper = PlayerProgressionKeeper.Instance;

        GameManager.OnGameInitialized += OnGameInitialized;
        GameManager.OnReturnToMainMenu += OnReturnToMainMenu;
        GameManager.OnNewRun += OnNewRun;

        UIManager.OnStartActionLevelAnimationStarted += OnStartActionLevelAnimationStarted;
        UIManager.OnStartActionLevelAnimationEnded += OnStartActionLevelAnimationEnded;
        UIManager.OnReadyToLaunch += OnReadyToLaunch;
    }

    private void OnDisable()
    {
        GameManager.OnGameInitialized -= OnGameInitialized;
        GameManager.OnReturnToMainMenu -= OnReturnToMainMenu;
        GameManager.OnNewRun -= OnNewRun;

        UIManager.OnStartActionLevelAnimationStarted -= OnStartActionLevelAnimationStarted;
        UIManager.OnStartActionLevelAnimationEnded -= OnStartActionLevelAnimationEnded;
        UIManager.OnReadyToLaunch -= OnReadyToLaunch;
    }

    private void OnApplicationQuit()
    {
        PlayerPreferences.Instance.SaveAll();

        progressionKeeper.SaveAll();
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
            if (stage == GameStage.Menu)
            {
                PlayerPreferences.Instance.SaveAll();
                progressionKeeper.SaveAll();
            }
    }

    private void OnGameInitialized()
    {
        if (Application.loadedLevelName.Equals(initialScene))
        {
            // StartCoroutine runs the coroutine up to its first yield, so loadingResult is
            // assigned before the timer below can use it.
            StartCoroutine(LoadLevelAndWait(menuScene));

            // The menu activates no earlier than minInitialTransitionDuration seconds, and no
            // earlier than the load allows.
            TimerUtility.Instance.RegisterTimer(minInitialTransitionDuration, CountdownScope.Game, 
                (s) => { OnMenuDelayEnded(s); });

            stage = GameStage.Menu;
        }
    }

    private void OnReturnToMainMenu()
    {
        StartCoroutine(LoadLevelAndWait(menuScene));
        // Leaving for the menu destroys the actionUI object before the new scene activates.
        TimerUtility.Instance.RegisterTimer(minBackToMainMenuTransitionDuration, CountdownScope.Game, 
            (string s) => { OnActionSceneUnloading(s); });

        stage = GameStage.Menu;
    }

    private void OnNewRun()
    {
        PlayerProgressionKeeper.Instance.NewRun = true;
        StartCoroutine(LoadLevelAndWait(actionScene));
        TimerUtility.Instance.RegisterTimer(minBackToMainMenuTransitionDuration, CountdownScope.Game, 
            (string s) => { OnActionSceneUnloading(s); });

        stage = GameStage.Action;
    }

    private void OnStartActionLevelAnimationStarted()
    {
        PlayerProgressionKeeper.Instance.NewRun = false;

        // Both flags are reset before the load starts, so values left from an earlier entry cannot
        // complete the join early.
        actionStartAnimationEnded = false;
        actionSceneLoadEnded = false;

        // Activation stays held until OnReadyToLaunch destroys the menu UI and releases it.
        StartCoroutine(LoadLevelAndWaitWithProgression(actionScene));

        stage = GameStage.Action;
    }

    private void OnStartActionLevelAnimationEnded()
    {
        actionStartAnimationEnded = true;
        if (actionSceneLoadEnded)
        {
            actionStartAnimationEnded = false;
            UIManager.TriggerDeactivateActionProgressionPanel();
        }
    }

    private void OnReadyToLaunch()
    {
        Destroy(GameObject.Find(menuUI));
        loadingResult.allowSceneActivation = true;
    }

    private void OnMenuDelayEnded(string timer)
    {
        loadingResult.allowSceneActivation = true;
    }

    private void OnActionSceneUnloading(string timer)
    {
        Destroy(GameObject.Find(actionUI));
        loadingResult.allowSceneActivation = true;
    }

    private IEnumerator LoadLevel(string level)
    {
        AsyncOperation result = Application.LoadLevelAsync(level);
        while (result.isDone == false)
        {
            yield return null;
        }
    }

    private IEnumerator LoadLevelAndWait(string level)
    {
        loadingResult = Application.LoadLevelAsync(level);
        loadingResult.allowSceneActivation = false;

        // With activation held, Unity stops progress at 0.9, so the loop ends once only activation
        // remains.
        while (loadingResult.progress < 0.9f)
        {
            yield return null;
        }
    }

    // reached only by load level, UIManager should also be applied as
    // additional dependency for unloading the load action
    private IEnumerator LoadLevelAndWaitWithProgression(string level)
    {
        loadingResult = Application.LoadLevelAsync(level);
        loadingResult.allowSceneActivation = false;

        while (loadingResult.progress < 0.9f)
        {
            UIManager.TriggerActionSceneLoadingPercentage(loadingResult.progress);
            yield return null;
        }

        actionSceneLoadEnded = true;
        if (actionStartAnimationEnded)
        {
            actionSceneLoadEnded = false;
            UIManager.TriggerDeactivateActionProgressionPanel();
        }
    }

    public enum GameStage
    {
        Menu,
        Action
    }
}
