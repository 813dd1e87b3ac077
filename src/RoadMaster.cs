/*
 * Lazily created shared holder for the level's MovingAnchor. Assigning the MovingAnchor property
 * stores the anchor and its transform and marks it as set, while Initialize stores only the
 * transform. Release clears the instance, so the next Instance access creates a fresh one with
 * nothing set.
 */
using UnityEngine;

public class RoadMaster
{
    private bool isMovingAnchorSet = false;
    private MovingAnchor movingAnchor;
    private Transform movingAnchorTransform;

    #region Singleton

    // volatile means that this member can be accessed by multiple threads at the same time
    private static volatile RoadMaster instance;
    private static object syncLock = new object();

    /// <summary>
    /// The first access after construction or after Release creates the instance.
    /// </summary>
    public static RoadMaster Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncLock)
                {
                    instance = new RoadMaster();
                }
            }
            return instance;
        }
    }

    public static void Release()
    {
        lock (syncLock)
        {
            instance = null;
        }
    }
    #endregion

    /// <summary>
    /// This only becomes true through the MovingAnchor setter; Initialize leaves it false.
    /// </summary>
    public bool GetMovingAnchorState()
    {
        return isMovingAnchorSet;
    }

    /// <summary>
    /// Stores the transform only; the anchor reference and the set flag are untouched, so
    /// CurrentSpeed still needs the setter.
    /// </summary>
    public void Initialize(MovingAnchor movingAnchor)
    {
        this.movingAnchorTransform = movingAnchor.transform;
    }

    /// <summary>
    /// Reads the speed from the stored anchor, so the MovingAnchor setter must have been called
    /// first.
    /// </summary>
    public float CurrentSpeed
    {
        get
        {
            return movingAnchor.movementSpeedUnitsPerSecond;
        }
    }

    public MovingAnchor MovingAnchor
    {
        set
        {
            this.movingAnchor = value;
            this.movingAnchorTransform = value.transform;
            this.isMovingAnchorSet = true;
        }
    }

    public Transform MovingAnchorTransform
    {
        get
        {
            return this.movingAnchorTransform;
        }
    }
}
