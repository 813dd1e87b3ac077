/*
 * An entity of the weapon-system kind. Each enable resets it to 100 hitpoints with no shield and
 * no regeneration. Its dying, dying-stage and vitals-message hooks are empty, so it raises no
 * death or UI events of its own.
 */
using UnityEngine;

/*  WeaponSystem
 * 
 *  
 */
public class WeaponSystem : WarfareEntity 
{
    public WeaponSystem () {}

    protected override void Awake ()
    {
        base.Awake ();
        type = Warfare.EntityType.WeaponSystem;
    }

    protected override void OnEnable ()
    {
        base.OnEnable ();

        // Set after base.OnEnable, so these values are the ones in effect.
        maxHitpoint = 100.0f;
        maxShield = 0.0f;
        regeneratesHitpoint = false;
        regeneratesShield = false;
        hitpoint = maxHitpoint;
        shield = maxShield;
    }

    public override void NextDyingStage (int stage)
    {
    }

    protected override void Die (Warfare.CauseOfDeath cod, float damage, Warfare.WeaponType weapon, WarfareEntity attacker)
    {
    }

    protected override void SignalVitalsMessages ()
    {
        return;
    }
}
