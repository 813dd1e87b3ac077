using UnityEngine;

/// <summary>
/// the ship guns turn towards the cross hair in a smooth behaviour using this script
/// </summary>
public class ConstraintAndSmoothedLookRotation : MonoBehaviour
{

    /// <summary>
    /// For a single joint, ChildElement is never read; otherwise it must be assigned before
    /// enabling.
    /// </summary>
    public Transform targetTransform;
    public GameObject ChildElement;
    public GameObject BaseElement;
    public bool singleJoint;
    public float targettingDelay;
    private Transform bTransform;
    private Transform cTransform;
    private Transform tTransform;
    public float verticalSpreadAngle;
    public float horizontalSpreadAngle;

    private GameObject targetRotationObject;
    private Vector3 targettingAngularVelocity;


    /// <summary>
    /// The proxy shares this object's parent, so its local rotation is in the same space as the
    /// joints it drives.
    /// </summary>
    void OnEnable()
    {
        // create a game object just to simulate rotation towards target 
        targetRotationObject = new GameObject();
        targetRotationObject.name = "Rotation object";
        targetRotationObject.transform.position = transform.position;
        targetRotationObject.transform.rotation = transform.rotation;
        targetRotationObject.transform.parent = transform.parent;

        bTransform = BaseElement.transform;

        if (!singleJoint)
        {
            cTransform = ChildElement.transform;
        }
        tTransform = targetRotationObject.transform;

    }

    void OnDisable()
    {
        // The proxy is created on every enable, so it has to be destroyed on every disable to
        // avoid leaking objects.
        Destroy(targetRotationObject);

    }

    void Update()
    {
        // calculate the orientation of the simulation object (gets rotated instantly towards the target)
        RotateRotationObject();

        if (singleJoint)
        {
            // if the gun has a single joint, the base element takes both the x and y angles
            AlignTargetSingle(tTransform.localRotation);
        }
        else
        {
            // follow the rotation object with a delay using smooth damping
            AlignTarget(tTransform.localRotation);
        }
    }

    /// <summary>
    /// A single base joint damps both pitch and yaw toward the proxy rotation.
    /// </summary>
    private void AlignTargetSingle(Quaternion targetAlignment)
    {
        Quaternion bQuaternion;

        Vector3 totDestination = QuaternionTransformations.ToEuler(targetAlignment);
        bQuaternion = bTransform.localRotation;
        Vector3 bEuler = QuaternionTransformations.ToEuler(bQuaternion);
        bEuler.x = Mathf.SmoothDampAngle(bEuler.x, totDestination.x, ref targettingAngularVelocity.x, targettingDelay);
        bEuler.y = Mathf.SmoothDampAngle(bEuler.y, totDestination.y, ref targettingAngularVelocity.y, targettingDelay);
        // Angles within 0.01 degrees of zero snap to zero, so the turret settles exactly.
        if (bEuler.x > -0.01f && bEuler.x < 0.01f)
        {
            bEuler.x = 0;
        }
        if (bEuler.y > -0.01f && bEuler.y < 0.01f)
        {
            bEuler.y = 0;
        }

        bQuaternion = QuaternionTransformations.ToQuaternion(bEuler);
        bTransform.localRotation = bQuaternion;
    }

    /// <summary>
    /// gets the gun turret and guns to fllow the simulated orientation angle
    /// </summary>
    /// <param name="targetAlignment"></param>
    private void AlignTarget(Quaternion targetAlignment)
    {
        // A two-joint gun splits the rotation: the child takes pitch (x) and the base takes yaw
        // (y). Both share one angular velocity vector.
        Quaternion bQuaternion, cQuaternion;

        // praraparation to calculate smooth rotation
        Vector3 totDestination = QuaternionTransformations.ToEuler(targetAlignment);
        bQuaternion = bTransform.localRotation;
        cQuaternion = cTransform.localRotation;
        Vector3 bEuler = QuaternionTransformations.ToEuler(bQuaternion);
        Vector3 cEuler = QuaternionTransformations.ToEuler(cQuaternion);

        // instead of linear slerp, using smooth damp quad stepped rotation
        cEuler.x = Mathf.SmoothDampAngle(cEuler.x, totDestination.x, ref targettingAngularVelocity.x, targettingDelay);
        bEuler.y = Mathf.SmoothDampAngle(bEuler.y, totDestination.y, ref targettingAngularVelocity.y, targettingDelay);

        if (cEuler.x > -0.01f && cEuler.x < 0.01f)
        {
            cEuler.x = 0;
        }
        if (bEuler.y > -0.01f && bEuler.y < 0.01f)
        {
            bEuler.y = 0;
        }

        // set both cardanic joints
        bQuaternion = QuaternionTransformations.ToQuaternion(bEuler);
        bTransform.localRotation = bQuaternion;
        cQuaternion = QuaternionTransformations.ToQuaternion(cEuler);
        cTransform.localRotation = cQuaternion;
    }

    protected void RotateRotationObject()
    {
        if (targetTransform != null)
        {
            tTransform.LookAt(targetTransform);
            Vector3 current = QuaternionTransformations.ToEuler(tTransform.localRotation);

            // during the tilting, the rotation angles cannot exceed the defined max values
            float currentX = current.x;
            float currentY = current.y;

            float comparisonX = 0;
            float comparisonY = 0;
            bool x = false;
            bool y = false;



            // Angles are in 0–360. With a spread of 60, anything from 30 to 330 degrees is clamped
            // to 30 if it is below 180, or to 330 otherwise.
            if (currentX > verticalSpreadAngle / 2 && currentX < 360 - verticalSpreadAngle / 2)
            {
                if (currentX < 180)
                {
                    comparisonX = verticalSpreadAngle / 2;
                }
                else if (currentX >= 180)
                {
                    comparisonX = 360 - verticalSpreadAngle / 2;
                }

                x = true;
            }


            if (currentY > horizontalSpreadAngle / 2 && currentY < 360 - horizontalSpreadAngle / 2)
            {
                if (currentY < 180)
                {
                    comparisonY = horizontalSpreadAngle / 2;
                }
                else if (currentY >= 180)
                {
                    comparisonY = 360 - horizontalSpreadAngle / 2;
                }
                y = true;
            }

            // Each axis is clamped by rebuilding the Euler angles, so a y clamp keeps the x value
            // already clamped above.
            if (x)
            {
                Quaternion tempQuat = tTransform.localRotation;
                Vector3 tempEuler = QuaternionTransformations.ToEuler(tempQuat);
                tempEuler.x = comparisonX;
                tempQuat = QuaternionTransformations.ToQuaternion(tempEuler);
                tTransform.localRotation = tempQuat;
            }

            if (y)
            {
                Quaternion tempQuat = tTransform.localRotation;
                Vector3 tempEuler = QuaternionTransformations.ToEuler(tempQuat);
                tempEuler.y = comparisonY;
                tempQuat = QuaternionTransformations.ToQuaternion(tempEuler);
                tTransform.localRotation = tempQuat;
            }
        }

    }
}
