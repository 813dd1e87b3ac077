/*
 * Moves a pooled enemy projectile forward each physics step and sweeps a capsule ahead of it to
 * find hits on hull and shield layers. A player shield hit raises a shield event and plays its
 * sound once per bullet, but leaves the bullet flying. A player hull hit reports damage with
 * shieldBypassRatio, plays a hull sound and destroys the bullet. Any other hit just destroys it.
 * Die spawns a pooled blast, parented to the hit transform at the hit point, before deactivating.
 */
using System;
using UnityEngine;

public class EnemyBullet : PoolableObject
{
    [HideInInspector]
    public GameObject blast;
    public float bulletSpeed;
    public float bulletDamage;

    public WarfareEntity parentWarfareEntity;

    /// <summary>
    /// Sent unchanged with each hull hit's damage event.
    /// </summary>
    public float shieldBypassRatio = 0.5f;


    private LayerMaskUtils.LayerMaskPack maskPack;
    private bool isPaused;

    [HideInInspector]
    public int turretId;

    private string soundId = String.Empty;

    /// <summary>
    /// Set once a killing hit is recorded; it blocks further hit handling and tells the destruction
    /// step to spawn a blast.
    /// </summary>
    private bool deathOnImpact;

    private Vector3 deathPoint;

    public float hitDistance = 10.0f;
    private Transform hitParent;

    /// <summary>
    /// Keeps the shield sound to one play while the bullet passes through a shield over several
    /// steps.
    /// </summary>
    private bool shieldHitSound = false;

    public override void Initialize()
    {
        InitializeBullet();
        InitializeSuicideTimer();
    }

    public override void OnLevelPaused(bool b, bool t)
    {
        isPaused = b;
    }

    private void InitializeBullet()
    {
        // With identity rotation, forward is world +Z until something else rotates the bullet.
        gameObject.transform.rotation = Quaternion.identity;
        maskPack = new LayerMaskUtils.LayerMaskPack();
        // Every layer flag is cleared first, so only the four hull and shield layers below are
        // tested.
        for (int i = 0; i < maskPack.layerInteraction.Length; i++)
        {
            maskPack.layerInteraction[i] = false;
        }

        maskPack.layerInteraction[(int)Reef.UnityLayer.PlayerHull] = true;
        maskPack.layerInteraction[(int)Reef.UnityLayer.EnemyHull] = true;
        maskPack.layerInteraction[(int)Reef.UnityLayer.PlayerShields] = true;
        maskPack.layerInteraction[(int)Reef.UnityLayer.EnemyShields] = true;
    }

    private void FixedUpdate()
    {
        Ray r = new Ray(transform.position, transform.forward);
        RaycastHit hit; 
    
        // The capsule runs from the bullet to hitDistance ahead with radius 5 and is swept another
        // hitDistance. With the default of 10, hits up to about 20 units ahead, plus the radius,
        // are caught.
        if(Physics.CapsuleCast(r.origin, r.GetPoint(hitDistance), 5.0f, r.direction, out hit,hitDistance, maskPack.Value()) && !deathOnImpact)
        { 
            if (hit.collider.gameObject.layer == (int)Reef.UnityLayer.PlayerShields)
            {
                // Shield hits don't stop the bullet, so this event fires on every step while the
                // capsule overlaps the shield.
                WarfareEventManager.TriggerPlayerShieldHit(hit.point, Warfare.WeaponType.Pounder_Standard);
                if (!shieldHitSound)
                {
                    if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                    {
                        SoundSystem.Instance.SoundManager.PlayPositionalSound("PounderShieldHit", hit.point);
                    }
                    shieldHitSound = true;
                }
            }
            else if (hit.collider.gameObject.layer == (int)Reef.UnityLayer.PlayerHull)
            {
                // The hull collider is taken to sit on a child of the object that holds the
                // WarfareEntity.
                WarfareEntity hitEntity = hit.collider.gameObject.transform.parent.gameObject.GetComponent<WarfareEntity>();
                WarfareEventManager.TriggerGameEntityShot(hitEntity, parentWarfareEntity, Warfare.WeaponType.Pounder_Standard, bulletDamage, shieldBypassRatio);
                if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
                {
                    SoundSystem.Instance.SoundManager.PlayPositionalSound("PounderHullHit", hit.point);
                }
                // This event gets the bullet's own position, while the blast uses hit.point.
                WarfareEventManager.TriggerPlayerHullHit(transform.position, Warfare.WeaponType.Pounder_Standard);
                deathPoint = hit.point;
                hitParent = hit.collider.gameObject.transform;
                deathOnImpact = true;
                Die();
            }
            else
            {
                deathPoint = hit.point;
                hitParent = hit.collider.gameObject.transform;
                deathOnImpact = true;
                Die();
            }
        }

        // Advance still runs after Die in the same step. While paused the bullet holds still, but
        // hit checks continue.
        if (!isPaused)
        {
            Advance();
        }
    }

    private void Advance()
    {
        Vector3 p = transform.position;
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep. For example, a speed of
        // 100 and a 0.02 s step move the bullet 2 units per step.
        p += transform.forward * bulletSpeed * Time.deltaTime;
        transform.position = p;
    }

    /// <summary>
    /// Returns the bullet to the pool without spawning a blast.
    /// </summary>
    public void ForceDeactivate()
    {
        Deactivate();
    }
    protected override void Die()
    {
        PlayBulletDestructionAnimation();
        Deactivate();
    }

    private void PlayBulletDestructionAnimation()
    {
        // A blast appears only for an impact with a live hit transform. A null from the pool means
        // no blast is shown.
        if(deathOnImpact && hitParent != null)
        {
            GameObject blastGO = WeaponFxManager.Instance.GetNextFreeOf(blast, null);
            if(blastGO != null)
            {
                blastGO.transform.parent = hitParent;
                Vector3 destructionPos = deathPoint;
                blastGO.transform.position = destructionPos;
                deathOnImpact = false;
                blastGO.SetActive(true);
            }
        }
        // Impact state is cleared in every case, so a reused bullet starts without a pending
        // impact.
        deathPoint = Vector3.zero;
        hitParent = null;
        deathOnImpact = false;
    }


}
