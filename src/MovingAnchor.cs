/*
 * Moves its own transform forward along z at movementSpeedUnitsPerSecond in FixedUpdate and raises
 * the AI-frame event for every 25 units covered. When time is slowed and fixed steps arrive less
 * often than frames, the fixed-step move is skipped and Update adds smaller increments instead.
 * Field resets pull the anchor back while adding the amount to a buffer that GetDistance includes.
 * It destroys its GameObject when the player is not revived.
 */
using UnityEngine;

public class MovingAnchor : MonoBehaviour
{
    public delegate void SyncFixedUpdateSignature();

    public SyncFixedUpdateSignature syncFixedUpdate;
    [HideInInspector]
    public float movementSpeedUnitsPerSecond;
    float virtualSpeed;
    float oldFramez;
    float movementPerFrame;
    float cumulativeMovement; 

    public bool willMove;
    bool willFollow;
    Transform fTransform;
    float followDistance;

    /// <summary>
    /// Adds the total retracted so far to the current z, so the reported distance is unaffected by
    /// field resets; for example z 30 after retractions totalling 1000 reports 1030.
    /// </summary>
    public float GetDistance {
        get 
        {
            float framePosition = bufferedMeters + fTransform.position.z;
            return framePosition;
        }
    }

    void Awake()
    {
        fTransform = transform;
    }

    /// <summary>
    /// Subscriptions made here are paired with removals in OnDisable.
    /// </summary>
    void OnEnable()
    {
        GameManager.OnPlayerRevived += OnPlayerRevived;
        GameManager.OnLevelFinished += OnLevelFinished;

        willFollow = false;
    }

    void OnLevelFinished(bool b)
    {
    }

    void OnPlayerRevived(bool revived)
    {
        if (!revived)
            DestroyEverything();
    }

    void DestroyEverything()
    {
        // The flag keeps Destroy from being requested more than once.
        if (!isBeingDestroyed)
        {
            isBeingDestroyed = true;
            Destroy(gameObject);
        }
    }

    void OnDisable()
    {
        GameManager.OnPlayerRevived -= OnPlayerRevived;
        GameManager.OnLevelFinished -= OnLevelFinished;
    }

    float delta1;
    float delta2;
    float previousUpdateFrameTime = 0f;
    float previousFixedUpdateFrameTime = 0f;
    bool isBeingDestroyed = false;
    float bufferedMeters = 0f;
    int frameCount = 0;

    void FixedUpdate()
    {
        delta1 = Time.realtimeSinceStartup - previousFixedUpdateFrameTime;

        // willFollow forces movement off; in the shown code it is only ever set false, in
        // OnEnable.
        if (willFollow)
        {
            willMove = false;
        }

        if (willMove)
        {
            // The move is skipped when time is slowed and the real gap since the last fixed step
            // exceeds the gap between frames; Update supplies the movement in that case.
            if (!(Time.timeScale < 1f && delta1 > delta2))
            {
                if (syncFixedUpdate != null)
                {
                    syncFixedUpdate();
                }

                // speed times Time.deltaTime gives the distance for one physics step, and Update
                // reuses it for its corrections.
                virtualSpeed = movementSpeedUnitsPerSecond * Time.deltaTime;
                fTransform.position += new Vector3(0, 0, virtualSpeed);
            }

            // oldFramez is taken at the end of the previous fixed step, so this difference also
            // counts any corrections Update made in between.
            movementPerFrame = fTransform.position.z - oldFramez;
            cumulativeMovement += movementPerFrame;
            // The excess is carried over, so 26.5 accumulated raises one event and leaves 1.5. At
            // most one event is raised per step even if more than 50 accumulated.
            if (cumulativeMovement > 25f)
            {
                LevelCreationEventManager.TriggerAIFrame();
                cumulativeMovement -= 25f;
            }

            oldFramez = fTransform.position.z;
        }

        previousFixedUpdateFrameTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        delta2 = Time.realtimeSinceStartup - previousUpdateFrameTime;
        // Spreads one fixed step's distance over the frames between steps: with delta1 0.1 s and
        // delta2 0.02 s the ratio is 5, so each frame adds a fifth of virtualSpeed.
        if (willMove && delta1 > delta2 && Time.timeScale < 1f)
        {
            float ratio = delta1 / delta2;
            float deltaSpeedCorrection = virtualSpeed / ratio;
            fTransform.position = fTransform.position + new Vector3(0, 0, deltaSpeedCorrection);
        }

        previousUpdateFrameTime = Time.realtimeSinceStartup;

        // frameCount runs from 0 to 60 and then wraps to 0, a cycle of 61 frames.
        if (frameCount < 60)
        {
            frameCount++;
        }
        else
        {
            frameCount = 0;
        }
    }

    /// <summary>
    /// Pulls the anchor back by retractionAmount and adds the same amount to bufferedMeters, so
    /// GetDistance reports the same value before and after.
    /// </summary>
    public void OnFieldReset(float retractionAmount)
    {
        fTransform.position = new Vector3(fTransform.position.x, fTransform.position.y, fTransform.position.z - retractionAmount);
        oldFramez = -movementPerFrame;
        bufferedMeters += retractionAmount;
    }
}
