using UnityEngine;

/*  Vitals
 *  
 *  Determines what the base vitals for an enemy system.
 *  The final vitals of an enemy will vary depending on the vitals of this container.
 *  NOTE THERE IS STILL A DIFFERENCE IN HOW TIER 1/TIER 2 AND TIER 3 CONFIGURES ENEMY VITALS.
 */
[System.Serializable]
public class Vitals 
{
    public float hitpointRegenerationRateBase;
    /// <summary>
    /// Defaults apply when a tier's set is left unedited; scaling is applied to hitpoint only, with
    /// shield used as is.
    /// </summary>
    public float maxHitpointBase = 50.0f;
    public float hitpointRegenerationDelayBase = 2.0f;
    
    /// <summary>
    /// Rates default to 0, so regeneration is off unless set.
    /// </summary>
    public float shieldRegenerationRateBase;
    public float maxShieldBase = 50.0f;
    public float shieldRegenerationDelayBase;
}
