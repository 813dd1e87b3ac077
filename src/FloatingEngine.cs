/*
 * Holds a Rigidbody up with two ray detectors, a forward one and a downward one, on each physics
 * step. FixedUpdate resets the detector ranges and computes an upward push from the forward hit
 * distance in CheckEngineForce. It then copies values to the debug fields, and ApplyForces adds
 * the push and an accumulating gravity force along the body's local y.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FloatingEngine : MonoBehaviour
{
    public DrawRayCastSegment frontDetector;
    public DrawRayCastSegment downDetector;
    public float criticalSpeed = 10.0f;
    public float extremeForceMultiplier = 50.0f;
    public float baseVerticalFloatingForce;
    public float lowerLimitRatio = 3.0f;
    public float upperLimitRatio = 2.0f;
    public float frontDownRatio;
    public float highForceMultiplier = 4.0f;
    public float midForceMultiplier = 2.0f;
    public float lowForceMultiplier = 1.1f;
    public float gravityStart;
    public float gravityBuildUpOvertime;

    public float debugDisplayFrontRayHitDistance;
    public float debugDisplayDownRayHitDistance;
    public float debugDisplayFloatingForce;
    public float debugDisplayGravityForce;
    public float debugVerticalVelocity;

    private float frontMaxRange;
    private float downMaxRange;
    private float frontalVerticalPush;
    private float gravityForce;

    void Start()
    {
        CalculateDetectorRanges();
    }

    void FixedUpdate()
    {
        // Repeated each step so that changes to frontDownRatio take effect while running; the down
        // range is fixed and the front range scales from it.
        CalculateDetectorRanges();

        debugVerticalVelocity = GetComponent<Rigidbody>().velocity.y;

        CheckEngineForce();
        ReturnDebugDisplayValues();
        ApplyForces();
    }

    private void CalculateDetectorRanges()
    {
        downMaxRange = 13.5f;

        frontMaxRange = downMaxRange * frontDownRatio;

        frontDetector.range = frontMaxRange;
        downDetector.range = downMaxRange;
    }

    private void ReturnDebugDisplayValues()
    {
        debugDisplayFrontRayHitDistance = frontDetector.rayHitDistance;
        debugDisplayDownRayHitDistance = downDetector.rayHitDistance;

        debugDisplayGravityForce = gravityForce;
        debugDisplayFloatingForce = frontalVerticalPush;
    }

    void CheckEngineForce()
    {        
        if (frontDetector.detected)
        {
            float distanceToDetector = frontDetector.rayHitDistance;

            // The push falls linearly with distance, base * (1 - d / frontMaxRange), times a
            // multiplier chosen by band. With frontDownRatio 2 (range 27), upperLimitRatio 2 and
            // lowerLimitRatio 3, the bands start at 13.5 and 9. A hit at 18 gives base * 0.33 *
            // 1.1, and one at 6 gives base * 0.78 * 4.
            if (distanceToDetector >= frontMaxRange / upperLimitRatio)
            {
                frontalVerticalPush = (baseVerticalFloatingForce - baseVerticalFloatingForce * (distanceToDetector/ frontMaxRange)) * lowForceMultiplier;
            }

            if (distanceToDetector < frontMaxRange / upperLimitRatio && distanceToDetector >= frontMaxRange / lowerLimitRatio)
            {
                frontalVerticalPush = (baseVerticalFloatingForce - baseVerticalFloatingForce * (distanceToDetector / frontMaxRange)) * midForceMultiplier;
            }

            if (distanceToDetector < frontMaxRange / lowerLimitRatio)
            {
                frontalVerticalPush = (baseVerticalFloatingForce - baseVerticalFloatingForce * (distanceToDetector / frontMaxRange)) * highForceMultiplier;
            }

            if (GetComponent<Rigidbody>().velocity.y < -criticalSpeed && downDetector.detected)
            {
                frontalVerticalPush *= extremeForceMultiplier;
            }
        }

        // A down hit within 1 unit of the full down range sets the push to minus the previous
        // step's gravity value; ApplyForces then resets gravity to gravityStart before applying
        // it. When nothing here assigns the push, it keeps its last value.
        if (downDetector.detected && Mathf.Abs(downDetector.rayHitDistance - downMaxRange) < 1)
        {
            frontalVerticalPush = -gravityForce;
        }
    }

    private void ApplyForces()
    {
        if (frontDetector.detected || downDetector.detected)
        {
            // Any detector hit resets gravity; with no hit, it keeps changing by
            // gravityBuildUpOvertime every step.
            gravityForce = gravityStart;

            GetComponent<Rigidbody>().AddRelativeForce(0, frontalVerticalPush, 0);
        }

        GetComponent<Rigidbody>().AddRelativeForce(0, gravityForce, 0);
        gravityForce -= gravityBuildUpOvertime;
    }
}
