/*
 * Tracks continuous damage on a boss whose hittable parts carry BossDamageHolder components.
 * OnEnable points every non-null holder back to this receiver, and CheckDamageReceiver maps a hit
 * GameObject to its holder's multiplier. BossDamageStart raises the start-of-continuous-damage
 * event, shows the activateOnDamage objects and caches its arguments. BossDamageEnd raises the
 * matching end event and hides them. While immortal, Update ends an active run with the cached
 * arguments, so each start event gets its end event.
 */
using UnityEngine;

public class BossDamageReceiver : MonoBehaviour
{
    public bool immortal;
    
    /// <summary>
    /// True between a BossDamageStart and the next BossDamageEnd, so the end event fires once per
    /// start.
    /// </summary>
    public bool beignDamaged;

    public BossDamageHolder[] damageReceivers;

    public WarfareEntity thisWarfareEntity;

    public GameObject[] activateOnDamage;

    /// <summary>
    /// Arguments of the last BossDamageStart, replayed by Update when immortality ends a run.
    /// </summary>
    private WarfareEntity lastParent;
    private WarfareEntity lastTarget;
    private Warfare.WeaponType lastWeapon;
    private float lastDamage;
    private float lastDamageRate;

    public bool dead = false;

    void OnEnable()
    {
        dead = false;
        foreach (BossDamageHolder dr in damageReceivers)
        {
            if (dr != null)
            {
                dr.fatherDamageReceiver = this;
            }
        }
    }

    void Update()
    {
        if (immortal && beignDamaged && !dead)
        {
            BossDamageEnd(lastTarget, lastParent, lastWeapon, lastDamage, lastDamageRate);
        }
    }

    void BossDamageUpdateVisuals(bool isBeingDamaged)
    {
        if (activateOnDamage != null)
        {
            for (int i = 0; i < activateOnDamage.Length; i++)
            {
                if (activateOnDamage[i] != null)
                {
                    // Only objects whose state differs are toggled, so repeated calls leave the
                    // rest untouched.
                    if (activateOnDamage[i].activeSelf != isBeingDamaged)
                    {
                        activateOnDamage[i].SetActive(isBeingDamaged);
                    }
                }
            }
        }
    }

    public void BossDamageStart(WarfareEntity targetWarfareEntity, WarfareEntity parentWarfareEntity, Warfare.WeaponType weaponType, float damage, float damageRate)
    {
        // An immortal receiver ignores the start entirely: no event, no visuals, no cached
        // arguments.
        if (!immortal)
        {
            BossDamageUpdateVisuals(true);
            WarfareEventManager.TriggerGameEntityStartContinuousDamage(targetWarfareEntity, parentWarfareEntity, weaponType, damage, damageRate);
            lastTarget = targetWarfareEntity;
            lastParent = parentWarfareEntity;
            lastWeapon = weaponType;
            lastDamage = damage;
            lastDamageRate = damageRate;
            beignDamaged = true;
        }
    }

    public void BossDamageEnd(WarfareEntity targetWarfareEntity, WarfareEntity parentWarfareEntity, Warfare.WeaponType weaponType, float damage, float damageRate)
    {
        if (beignDamaged)
        {
            BossDamageUpdateVisuals(false);
            WarfareEventManager.TriggerGameEntityEndContinuousDamage(targetWarfareEntity, parentWarfareEntity, weaponType, damage, damageRate);
            beignDamaged = false;
        }
    }

    public bool CheckDamageReceiver(GameObject receiver, out float damageMultiplier)
    {
        damageMultiplier = 0f;
        // Holders are matched by GameObject identity, and the first match wins; no match returns
        // false with a multiplier of 0.
        foreach (BossDamageHolder dh in damageReceivers)
        {
            if (receiver == dh.gameObject)
            {
                damageMultiplier = dh.damageMultiplier;
                return true;
            }
        }
        return false;
    }
}
