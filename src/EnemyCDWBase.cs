/*
 * Abstract base for enemy continuous-damage weapons, holding a three-state firing state and empty
 * virtual hooks for subclasses to override.
 */
using UnityEngine;

public abstract class EnemyCDWBase : EnemyWeaponBase
{
    public enum ContinousDamageWeaponStates
    {
        INACTIVE,
        FIRING,
        RELOADING
    }

    public float raycastUpdateRate;
    protected ContinousDamageWeaponStates cDWState;

    protected virtual void FireCoroutine(string k)
    {

    }

    protected virtual void ResetWeapon(string r)
    {

    }

    protected virtual void Fire(bool start)
    {

    }

    protected virtual void RaycastCycle()
    {

    }
}
