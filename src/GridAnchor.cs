/*
 * Moves this object's local position to the grid anchor each time the grid is initialized while
 * the component is enabled: a five-second quad ease on reinitialization, a 0.1-second move
 * otherwise.
 */
using UnityEngine;

public class GridAnchor : MonoBehaviour {

    void OnEnable() {
        GridAIMovement.OnGridInitialized += OnGridInitialized;
    }

    void OnDisable() {
        GridAIMovement.OnGridInitialized -= OnGridInitialized;
    }

    void OnGridInitialized(bool reinitialized) {
        // The event fires only after Initialize has created the instance, so this read does not
        // trigger the default fallback.
        Vector3 anchorPosition = GridAIMovement.Instance.GridAnchorPosition;
        if (reinitialized) {
            GoTweenConfig goTweenConfig = new GoTweenConfig();
            goTweenConfig.localPosition(anchorPosition, false);
            goTweenConfig.setEaseType(GoEaseType.QuadInOut);
            Go.to(transform, 5, goTweenConfig);
        } else {
            transform.localPositionTo(0.1f, anchorPosition, false);
        }
    }
}
