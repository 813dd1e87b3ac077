/*
 * Shows a loading panel while the action scene loads, filling a progress bar and switching on
 * children of launchSequenceParent one by one as the percentage grows. UIManager events drive it:
 * the start event opens the panel, the percentage event updates bar and children, and the
 * deactivate event plays the panel tween in reverse. When that reverse tween ends,
 * OnTweenEndProgressionBar tells UIManager the launch can proceed.
 */
using UnityEngine;

public class LaunchProgression : MonoBehaviour {
    // Public variables

    public GameObject progressionPanel;
    public Transform launchSequenceParent;
    public UIProgressBar progression;

    // Private variables

    private UITweener progressionPanelTween;
    /// <summary>
    /// True from the start event until the deactivate event; tells the closing tween's end apart
    /// from the opening one's.
    /// </summary>
    private bool progressionPanelActive;
    private int nofSequences;
    private GameObject[] sequences;

    #region Start and Update

    void Awake() {
        progressionPanelTween = progressionPanel.GetComponent<UITweener>();

        // Store launch sequences into an array
        nofSequences = launchSequenceParent.childCount;
        sequences = new GameObject[nofSequences];
        for (int i = 0; i < nofSequences; i++) {
            // Children are cached in hierarchy order, which is the order they get switched on.
            sequences[i] = launchSequenceParent.GetChild(i).gameObject;
        }
        // Resets ReviveScreen's static counters each time this component wakes.
        ReviveScreen.isgameing = 0;
        ReviveScreen.reviveOffersShown = 0;
          
    }

    void OnEnable() {
        UIManager.OnStartActionLevelAnimationStarted += OnStartActionLevelAnimationStarted;
        UIManager.OnActionSceneLoadingPercentage += OnActionSceneLoadingPercentage;
        UIManager.OnDeactivateActionProgressionPanel += OnDeactivateActionProgressionPanel;
    }

    void OnDisable() {
        UIManager.OnActionSceneLoadingPercentage -= OnActionSceneLoadingPercentage;
        UIManager.OnDeactivateActionProgressionPanel -= OnDeactivateActionProgressionPanel;
        UIManager.OnStartActionLevelAnimationStarted -= OnStartActionLevelAnimationStarted;
    }

    #endregion

    #region References actions

    public void OnTweenEndProgressionBar() {
        // Fires only after the reverse play, since the forward play leaves progressionPanelActive
        // true.
        if (!progressionPanelActive) {
            // Progression panel has been deactivated, send ready to launch event to UIManager
            UIManager.TriggerReadyToLaunch();
        }
    }

    #endregion

    #region Events subscribptions

    private void OnStartActionLevelAnimationStarted() {
        // Activate progression panel and bar
        progressionPanelActive = true;
        progressionPanel.SetActive(true);
        progressionPanelTween.PlayForward();
    }

    private void OnActionSceneLoadingPercentage(float perc) {
        // Update progression bar
        progression.value = perc;

        // Activate sequences that has to be activated accordingly to the progression
        int nSeq = Mathf.Min(Mathf.FloorToInt(perc / (1f / nofSequences)), nofSequences - 1);
        for (int i = 0; i <= nSeq; i++) {
            if (!sequences[i].activeSelf) {
                sequences[i].SetActive(true);
            }
        }
    }

    private void OnDeactivateActionProgressionPanel() {
        // Start deactivation
        progressionPanelActive = false;
        progressionPanelTween.PlayReverse();
    }

    #endregion
}
