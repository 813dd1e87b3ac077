/*
 * Pins three transforms and the main camera's local position and field of view to values captured
 * when the component is enabled. Because it also runs in edit mode, each Update writes those
 * values back, undoing moves made elsewhere. A null reference is skipped in both steps.
 */
using UnityEngine;

/// <summary>
/// Camera position controller.
/// Handles the the stateof cinematic camera states.
/// </summary>
[ExecuteInEditMode]
public class CameraPositionController : MonoBehaviour
{

    public Transform cameraInPlayerLookTarget;
    public Transform cameraFollowPointA;
    public Transform cameraGatlingSnapPoint;
    public GameObject cameraMain;

    /// <summary>
    /// Update enforces these stored values, not the transforms, so edit these fields to move a
    /// point; moving the transform directly is undone next frame.
    /// </summary>
    public Vector3 cameraInPlayerLookTargetPos;
    public Vector3 cameraFollowPointAPos;
    public Vector3 cameraGatlingSnapPointPos;
    public Vector3 cameraMainPos;

    public float cameraMainFov;

    // Use this for initialization
    void OnEnable()
    {

        // A null reference keeps whatever its stored field already held.
        if (cameraInPlayerLookTarget != null)
        {
            cameraInPlayerLookTargetPos = cameraInPlayerLookTarget.localPosition;
        }
        if (cameraFollowPointA != null)
        {
            cameraFollowPointAPos = cameraFollowPointA.localPosition;
        }
        if (cameraGatlingSnapPoint != null)
        {
            cameraGatlingSnapPointPos = cameraGatlingSnapPoint.localPosition;
        }
        if (cameraMain != null)
        {

            cameraMainPos = cameraMain.transform.localPosition;
            cameraMainFov = cameraMain.camera.fieldOfView;
        }

    }
    /// <summary>
    /// Runs in the editor too, rewriting every pose each frame.
    /// </summary>
    void Update()
    {
        // correct the editor deffects
        if (cameraInPlayerLookTarget != null)
        {
            cameraInPlayerLookTarget.localPosition = cameraInPlayerLookTargetPos;
        }
        if (cameraFollowPointA != null)
        {
            cameraFollowPointA.localPosition = cameraFollowPointAPos;
        }
        if (cameraGatlingSnapPoint != null)
        {
            cameraGatlingSnapPoint.localPosition = cameraGatlingSnapPointPos;
        }
        if (cameraMain != null)
        {
            cameraMain.transform.localPosition = cameraMainPos;
            cameraMain.camera.fieldOfView = cameraMainFov;
        }
    }

}
