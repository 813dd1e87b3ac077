/*
 * Shows damage visuals for an entity. Each LateUpdate turns its hitpoints into a share of the
 * maximum and maps it to Healthy, Wounded or NearDeath using two thresholds. Visuals are switched
 * only when that state changes. At zero hitpoints both visuals are hidden and checks stop until
 * the component is re-enabled or, for a player, a revive arrives.
 */
using UnityEngine;

/*  HealthStateController
 *  
 *  Handles what visuals should be displayed based on the current health state.
 */
public class HealthStateController : MonoBehaviour 
{
    public WarfareEntity entity;
    public GameObject woundedVisual;
    public GameObject nearDeathVisual;

    /* Set to 60% */
    public float woundedStateThreshold = 0.6f;
    /* Set to 20% */
    public float nearDeathStateThreshold = 0.2f;

    /// <summary>
    /// Starts as Healthy, the enum's first value. A full-health entity therefore triggers no change
    /// on the first frame, and OnEnable has already hidden both visuals.
    /// </summary>
    private Warfare.HealthState healthState;
    private bool alive;

    private void OnEnable ()
    {
        alive = true;
        Deactivate (woundedVisual);
        Deactivate (nearDeathVisual);
        // Only player entities listen for revives.
        if (entity.Type == Warfare.EntityType.Player)
        {
            GameManager.OnPlayerRevived += OnPlayerRevived;
        }
    }

    private void OnDisable ()
    {
        if (entity.Type == Warfare.EntityType.Player)
        {
            GameManager.OnPlayerRevived -= OnPlayerRevived;
        }
    }

    private void LateUpdate ()
    {
        if (alive)
        {
            /* Do a check if the entity still has health. */
            if (Mathf.Approximately (entity.Hitpoint, 0.0f))
            {
                alive = false;
                Deactivate (woundedVisual);
                Deactivate (nearDeathVisual);
            }
            else
            {
                float hitpoint01 = MathUtility.Percentage01 (entity.Hitpoint, entity.MaxHitpoint);
                // With thresholds of 0.6 and 0.2, a share of 0.75 is Healthy, exactly 0.6 is
                // Wounded and exactly 0.2 is NearDeath, because the upper bounds are inclusive.
                // Each branch also requires a different current state, so repeated frames in one
                // state do nothing.
                if (hitpoint01 > woundedStateThreshold && healthState != Warfare.HealthState.Healthy)
                {
                    healthState = Warfare.HealthState.Healthy;
                    Deactivate (woundedVisual);
                    Deactivate (nearDeathVisual);
                }
                else if (hitpoint01 <= woundedStateThreshold && hitpoint01 > nearDeathStateThreshold && healthState != Warfare.HealthState.Wounded)
                {
                    healthState = Warfare.HealthState.Wounded;
                    Deactivate (nearDeathVisual);
                    Activate (woundedVisual);
                }
                else if (hitpoint01 <= nearDeathStateThreshold && healthState != Warfare.HealthState.NearDeath)
                {
                    healthState = Warfare.HealthState.NearDeath;
                    Deactivate (woundedVisual);
                    Activate (nearDeathVisual);
                }
            }
        }
    }

    private void Activate (GameObject visual)
    {
        // A null visual is allowed, and an already active one is left alone.
        if (visual != null && !visual.activeInHierarchy)
        {
            visual.SetActive (true);
        }
    }

    private void Deactivate (GameObject visual)
    {
        if (visual != null && visual.activeInHierarchy)
        {
            visual.SetActive (false);
        }
    }

    /// <summary>
    /// A revive reported as false is ignored, so the controller stays stopped.
    /// </summary>
    private void OnPlayerRevived (bool revived)
    {
        if (revived)
        {
            // Health state is reset, so the next check shows the visuals that match the current
            // health.
            alive = true;
            healthState = Warfare.HealthState.Healthy;
            Deactivate (woundedVisual);
            Deactivate (nearDeathVisual);
        }
    }
}
