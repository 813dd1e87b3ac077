/*
 * Turns an enemy's collisions and death events into physics reactions and moves it on to its next
 * dying stage. Update stores the negated frame velocity, which OnCollisionEnter pairs with the
 * averaged contact point and a frontal test when an alive enemy hits an obstacle or road block.
 * OnEnemyDying reacts only to handledDyingStage: gatling and pounder deaths get a random impulse,
 * and crash deaths either advance at once if frontal or get the stored impulse at the contact
 * point. After an impulse a level timer requests handledDyingStage + 1. The joint is locked on
 * each enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This behaviour should be put on each enemy prefab that
/// It is responsible for handling the appropriate reaction
/// of an enemy on collision and on its death
/// </summary>
public class EnemyImpactHandler : MonoBehaviour
{
    /// <summary>
    /// Only death events with this stage are handled here, and the stage requested next is one
    /// higher, e.g. 0 leads to 1.
    /// </summary>
    public int handledDyingStage = 0;
    /// <summary>
    /// Reported with this enemy's own collision event; collisionGivenDamage is what is dealt to a
    /// destroyable obstacle.
    /// </summary>
    public float collisionDamage = 1000f;
    public float gatlingForceMagnitude = 10f;
    public float gatlingTorqueMagnitude = 50f;
    public float pounderForceMagnitude = 10f;
    public float pounderTorqueMagnitude = 50f;
    /// <summary>
    /// Fraction of the collider's half-depth along z that a contact must reach to count as frontal.
    /// </summary>
    public float frontalCollisionThreshold = 0.6f;
    public float collisionAnimationDuration = 1f;
    public float pounderImpactAnimationDuration = 1f;
    public float collisionGivenDamage = 1000f;

    ConfigurableJoint joint;
    Enemy enemyEntity;

    /// <summary>
    /// Holds the negated velocity from the last frame, not a measured force, and is reused as the
    /// crash impulse.
    /// </summary>
    Vector3 lastCollisionForceSustained;
    Vector3 lastCollisionPoint;
    bool lastCollisionIsFrontal;
    Vector3 lastFramePosition;

    GameObject uGameObject;
    Transform uTransform;
    Collider uCollider;
    Rigidbody uRigidbody;

    void Awake()
    {
        uGameObject = gameObject;
        uTransform = transform;
        uCollider = collider;
        uRigidbody = rigidbody;

        enemyEntity = uGameObject.GetComponent<Enemy>();
        joint = uGameObject.GetComponent<ConfigurableJoint>();
    }

    void OnEnable()
    {
        // Resetting the last position keeps the first Update after enabling from reading a jump
        // from an earlier placement as velocity.
        lastFramePosition = uTransform.position;

        SetJointMotion(ConfigurableJointMotion.Locked);

        WarfareEventManager.OnEnemyDying += OnEnemyDying;
    }

    void OnDisable()
    {

        WarfareEventManager.OnEnemyDying -= OnEnemyDying;
    }

    void Update()
    {
        if (uRigidbody != null)
        {
            // Example: moving 0.5 along z in a 0.02 second frame gives velocity (0,0,25), stored
            // as (0,0,-25).
            lastCollisionForceSustained =
            -((uTransform.position - lastFramePosition) / Time.deltaTime);
        }
        

        lastFramePosition = uTransform.position;
    }

    void OnCollisionEnter(Collision collision)
    {
        int objectLayer = collision.collider.gameObject.layer;

        switch (enemyEntity.State)
        {
            case Warfare.State.Alive:
                if (objectLayer == LayerMask.NameToLayer("Obstacle") ||
                objectLayer == LayerMask.NameToLayer("RoadBlock"))
                {
                    // Averages all contact points, e.g. contacts at z 1 and z 3 give z 2.
                    lastCollisionPoint = Vector3.zero;
                    for(int i=0; i<collision.contacts.Length; i++)
                        lastCollisionPoint += collision.contacts[i].point;
                    lastCollisionPoint /= collision.contacts.Length;

                    lastCollisionIsFrontal = CheckFrontalCollision(lastCollisionPoint);

                    WarfareEventManager.TriggerGameEntityCollision(enemyEntity,
                        collisionDamage, lastCollisionPoint, lastCollisionForceSustained);
                }

                break;
            case Warfare.State.Dying:

                if (objectLayer == LayerMask.NameToLayer("Obstacle") ||
                    objectLayer == LayerMask.NameToLayer("RoadBlock"))
                {
                    // Hitting an obstacle while dying skips straight to the next stage.
                    enemyEntity.NextDyingStage(handledDyingStage + 1);
                }

                break;

        }

        // apply first level of damage to obstacle 
        Transform collisionRoot = collision.gameObject.transform;
        // Runs for every collision, whatever the enemy's state or the other object's layer, and
        // looks for the obstacle only on the hit object's direct parent.
        Transform collisionParent = collisionRoot.parent;
        if (collisionParent != null)
        {
            DestroyableObstacle destroyableObstacle =
                collisionParent.GetComponent<DestroyableObstacle>();
            if (destroyableObstacle != null)
            {
                destroyableObstacle.GetHit(collisionGivenDamage);
            }
        }

    }

    void OnEnemyDying(WarfareEntity entity, Vector3 entityPosition,
                    Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod,
                    WarfareEntity attacker, Warfare.WeaponType weapon,
                    Dictionary<WarfareEntity, float> attackers)
    {
        if (entity == enemyEntity && stage == handledDyingStage)
        {
            switch (cod)
            {
                case Warfare.CauseOfDeath.Continuous_Damage:

                    if (weapon == Warfare.WeaponType.Gatling_Normal)
                    {
                        // Force is along z only and torque only about x and y, each scaled by its
                        // magnitude field.
                        ApplyImpact(new Vector3(
                            0,
                            0,
                            MathUtility.NextRandomZeroOne(100)) * gatlingForceMagnitude,
                            new Vector3(
                            MathUtility.NextRandomZeroOne(100),
                            MathUtility.NextRandomMinusPlusOne(100),
                            0) * gatlingTorqueMagnitude
                            );
                    }
                    break;

                case Warfare.CauseOfDeath.Impact_Damage:

                    if (weapon == Warfare.WeaponType.Pounder_Standard)
                    {
                        ApplyImpact(new Vector3(
                            0,
                            0,
                            MathUtility.NextRandomZeroOne(100)) * pounderForceMagnitude,
                            new Vector3(
                            MathUtility.NextRandomZeroOne(100),
                            MathUtility.NextRandomMinusPlusOne(100),
                            0) * pounderTorqueMagnitude
                            );
                    }
                    break;
                case Warfare.CauseOfDeath.Crash:
                    // Uses the frontal flag from the most recent OnCollisionEnter, so a crash with
                    // no recorded obstacle contact keeps the previous value.
                    if (lastCollisionIsFrontal)
                    {
                        enemyEntity.NextDyingStage(handledDyingStage + 1);
                    }
                    else
                    {
                        ApplyCollisionForce(lastCollisionForceSustained, lastCollisionPoint);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Unlocks the rigidbody into a free, gravity-driven body before the impulses; the delay uses
    /// pounderImpactAnimationDuration for gatling deaths too.
    /// </summary>
    void ApplyImpact(Vector3 force, Vector3 torque)
    {
        if (uRigidbody != null)
        {
            uRigidbody.constraints = RigidbodyConstraints.None;
            uRigidbody.isKinematic = false;
            uRigidbody.useGravity = true;
        }

        uRigidbody.AddForce(force, ForceMode.Impulse);
        uRigidbody.AddTorque(torque, ForceMode.Impulse);
        TimerUtility.Instance.RegisterTimer(pounderImpactAnimationDuration, CountdownScope.Level, SignalNextDyingStage);
    }

    /// <summary>
    /// The impulse is applied at the averaged contact point, so an off-center hit also makes the
    /// body spin.
    /// </summary>
    void ApplyCollisionForce(Vector3 force, Vector3 position)
    {
        if (uRigidbody != null)
        {
            uRigidbody.constraints = RigidbodyConstraints.None;
            uRigidbody.isKinematic = false;
            uRigidbody.useGravity = true;
        }

        uRigidbody.AddForceAtPosition(force, position, ForceMode.Impulse);
        TimerUtility.Instance.RegisterTimer(collisionAnimationDuration, CountdownScope.Level, SignalNextDyingStage);
    }

    void SignalNextDyingStage(string timer)
    {
        // The next stage is handledDyingStage + 1, as in the collision paths.
        enemyEntity.NextDyingStage(handledDyingStage + 1);
    }

    /// <summary>
    /// Frees every joint axis, then after a one-frame yield unlocks the rigidbody the same way
    /// ApplyImpact does.
    /// </summary>
    IEnumerator ReleaseJoint()
    {
        if (joint != null)
        {
            SetJointMotion(ConfigurableJointMotion.Free);
        }

        yield return null;

        if (uRigidbody != null)
        {
            uRigidbody.constraints = RigidbodyConstraints.None;
            uRigidbody.isKinematic = false;
            uRigidbody.useGravity = true;
        }

    }

    /// <summary>
    /// Sets all three linear and all three angular axes alike; without a joint it does nothing.
    /// </summary>
    void SetJointMotion(ConfigurableJointMotion motion)
    {
        if (joint != null)
        {
            joint.xMotion = motion;
            joint.yMotion = motion;
            joint.zMotion = motion;
            joint.angularXMotion = motion;
            joint.angularYMotion = motion;
            joint.angularZMotion = motion;
        }
    }

    bool CheckFrontalCollision(Vector3 impactPosition)
    {
        // Frontal when the contact lies at least threshold times the half-depth ahead of the
        // bounds center along world z; with extents z 2 and threshold 0.6, an offset of 1.2 counts
        // and 1.0 does not.
        return (impactPosition-uCollider.bounds.center).z>=uCollider.bounds.extents.z*frontalCollisionThreshold;
    }

}
