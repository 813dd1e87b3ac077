using UnityEngine;

/// <summary>
/// This class will hold the functionality behind the "shatter" effect.
/// It remembers the default placement of every shard so that a pooled
/// instance can be reset when it is reused.
/// </summary>
public class EnemyShatter : PoolableObject
{
    public Rigidbody[] ChildRigidbodies {
    	get { return childrenRigidbodies; }
    }

    // Init fields with the proper capacity
    Transform[] children;
    Vector3[] childrenPositions;
    Quaternion[] childrenRotations;
    public Rigidbody[] childrenRigidbodies;
    int childCount;

    void Awake()
    {
        childCount = transform.childCount;
        children = new Transform[childCount];
        childrenPositions = new Vector3[childCount];
        childrenRotations = new Quaternion[childCount];
        childrenRigidbodies = new Rigidbody[childCount];

        int index = 0;
        // Transform enumeration visits direct children only, matching childCount, so index stays
        // inside the arrays.
        foreach (Transform child in transform)
        {
            children[index] = child;
            childrenPositions[index] = child.localPosition;
            childrenRotations[index] = child.localRotation;
            // A child without a Rigidbody stores null, which Initialize skips.
            childrenRigidbodies[index] = child.rigidbody;
            index++;
        }
    }

    /// <summary>
    /// Resets all shards to their default position. This callback
    /// is executed after the PoolableObject has been activated
    /// in its pool.
    /// </summary>
    public override void Initialize()
    {
        // Restores each shard's local pose and clears its velocities so a pooled instance does not
        // carry motion from its last use.
        for(int i=0;i<childCount;i++)
        {
            children[i].localPosition = childrenPositions[i];
            children[i].localRotation = childrenRotations[i];

            Rigidbody rigidbody = childrenRigidbodies[i];
            if(rigidbody!=null)
            {
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
            }
        }

        // The suicide timer is restarted on every reuse, not only the first.
        InitializeSuicideTimer();
    }

    public void Kill()
    {
        Die();
    }

    /// <summary>
    /// Moves the EnemyShatter instance back to the pool
    /// </summary>
    protected override void Die()
    {
        Deactivate();
    }
    public override void OnLevelPaused(bool b, bool t)
    {
    }
}
