/*
 * Re-shows the resource bar and forces a garbage collection when enabled, exits through
 * PluginManager on Escape, and on Start hides the UI and resource bar, tells UIManager the launch
 * animation began and sets the gunner Animator's ActionStarting flag.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    // References
    public GameObject resources;
    public GameObject gunnerAnimator;

    private Animator animator;

    #region Start and Update

    void OnEnable() {
        if (resources != null)
            if (!resources.activeSelf)
                resources.SetActive(true);

        System.GC.Collect();
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            PluginManager.Exit();
        }
    }

    #endregion

    #region References actions

    public void OnStartButtonClicked() {
        // Disable UI middle menu
        UIManager.TriggerActivateUI(false);

        // Deactivate resource bar
        if (resources != null)
            if (resources.activeSelf)
                resources.SetActive(false);

        // Send start level event
        UIManager.TriggerStartActionLevelAnimationStarted();

        // Launch START animation
        animator = gunnerAnimator.GetComponent<Animator>();
        animator.SetBool("ActionStarting", true);
    }

    /// <summary>
    /// Relays the end of the start animation to UIManager.
    /// </summary>
    public void StartActionLevelAnimationEnded() {
        UIManager.TriggerStartActionLevelAnimationEnded();
    }

    #endregion
}
