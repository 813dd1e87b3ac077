/*
 * Pooled projectile fired by the Pounder. Each fixed step it raycasts hitDistance ahead and
 * damages what it hits by layer, through obstacle, boss or warfare-entity paths, dying on its
 * first hit unless potent. LateUpdate moves it along world z while the level is not paused.
 * Initialize refreshes damage, the hit mask and the resource collection limit; Die unsubscribes
 * from pause events, shows an explosion and deactivates it.
 */
using UnityEngine;

public class PounderBullet : PoolableObject {

	public float bulletSpeed;
	public float bulletDamage;
	public float hitDistance = 10f;
	/// <summary>
	/// Level 2 with the default 3 allows 6 collections per flight; level 0 allows none.
	/// </summary>
	public int resourceCollectionPerLevel = 3;
	public float shieldBypassRatio;

	public WarfareEntity parentWarfareEntity;

	public GameObject bulletExplosionEffect;

	private float timerStart;
	private int layerMask;
	private int collectedResourceCount;
	private int resourceCollectionLimit;
	private bool potent;
	private bool isPaused;
	private Vector3 hitPosition;
	private GameObject hitGObject;
	private bool hitOnObject;
	private float baseBulletDamage;

	public bool Potent {
		get {
			return potent;
		}
		set {
			potent = value;
		}	
	}

	/// <summary>
	/// Without this copy, reusing the bullet from the pool would add the enhancement again on every
	/// flight.
	/// </summary>
	void Awake(){
		baseBulletDamage = bulletDamage;
	}

	public override void Initialize(){
		// Paired with the unsubscribe in Die.
		GameManager.OnLevelPaused += OnLevelPaused;
		InitializeBullet();
	}

	public override void OnLevelPaused (bool isPaused, bool tutorial)
	{
		this.isPaused = isPaused;
	}

	private void InitializeBullet(){
		gameObject.transform.rotation = Quaternion.identity;
		var mask = UIUtility.ComputeLayerMask ("Collect",
		                                       "Resource",
		                                       "ResourceCollector",
		                                       "PlayerShield",
		                                       "PlayerMesh");
		var raw = mask.value;
		collectedResourceCount = 0;
		// Inverted, so the raycast hits every layer except the five named ones.
		layerMask = ~raw;
		// Damage is the base damage kept on Awake plus the current enhancement, as GatlingGun does.
		bulletDamage = baseBulletDamage + PlayerProgressionKeeper.Instance.Progression.PounderDamage.Enhancement;
		resourceCollectionLimit = PlayerProgressionKeeper.Instance.Progression.PounderDamage.Level * resourceCollectionPerLevel;
		InitializeSuicideTimer ();
	}
	
	void FixedUpdate () {
		var ray = new Ray (transform.position, transform.forward);
		RaycastHit hitInfo;
		// Potent bullets survive hits, so an object staying inside the ray is hit again on each
		// fixed step it is in range.
		if (Physics.Raycast (ray, out hitInfo, hitDistance, layerMask)) {
			var colliderGO = hitInfo.collider.gameObject;
			hitOnObject = true;
			hitGObject = colliderGO;
			hitPosition = hitInfo.point;
			// Layer 11 damages a DestroyableObstacle found on the collider's parent, if there is
			// one.
			if (colliderGO.layer == 11) {
				var parent = hitGObject.transform.parent;
				if(parent != null)
				{
					var parentGO = parent.gameObject;
					if(parentGO != null)
					{
						var destroyableObstacle = parentGO.GetComponent<DestroyableObstacle>();
						if(destroyableObstacle != null)
						{
							destroyableObstacle.GetHit(ComputeDamage());
						}
					}
				}
			}
			if (colliderGO.layer == 22) {
				var bossDamageHolder = colliderGO.GetComponent<BossDamageHolder>();
				var multiplier = 1.0f;
				// The boss receiver decides whether this collider takes damage and supplies a
				// multiplier; 40 damage with multiplier 1.5 sends 60.
				if(bossDamageHolder.fatherDamageReceiver.CheckDamageReceiver(colliderGO, out multiplier)){
					var bossEntity = bossDamageHolder.fatherDamageReceiver.thisWarfareEntity;
					WarfareEventManager.TriggerGameEntityShot(bossEntity,
					                                          parentWarfareEntity,
					                                          Warfare.WeaponType.Pounder_Standard,
					                                          ComputeDamage() * multiplier,
					                                          shieldBypassRatio);
				}
			} else if (colliderGO.layer == 17) { 
				var warfareEntity = colliderGO.GetComponent<WarfareEntity>();
				WarfareEventManager.TriggerGameEntityShot(warfareEntity,
				                                          parentWarfareEntity,
				                                          Warfare.WeaponType.Pounder_Standard,
				                                          ComputeDamage(),
				                                          shieldBypassRatio);
			}
			// A non-potent bullet stops at its first hit on any layer not masked out, even one
			// that takes no damage.
			if(!potent)
			{
				Die();
			}
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		// Each trigger entry spends one allowed collection until resourceCollectionLimit is
		// reached.
		if(collectedResourceCount < resourceCollectionLimit)
		{
			var collect = collider.gameObject.GetComponent<Collect>();
			collect.GetCollected();
			collectedResourceCount++;
		}
	}

	void LateUpdate () {
		if (!isPaused)
		{
			Advance();
		}
	}

	void Advance() {
		var pos = gameObject.transform.position;
		// Moves along world z only, regardless of rotation; it stands still while paused because
		// LateUpdate skips this call.
		pos.z += bulletSpeed * Time.deltaTime;
		gameObject.transform.position = pos;
	}

	protected override void Die() {
		if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
		{
			SoundSystem.Instance.SoundManager.PlayPositionalSound ("Explosion_Small", gameObject.transform.position);
		}
		GameManager.OnLevelPaused -= OnLevelPaused;
		PlayDeathAnimation ();
		destroyed = true;
		Deactivate();
	}

	void PlayDeathAnimation(){
		// A recorded hit places the explosion at the hit point and clears the hit state for the
		// next flight; otherwise the effect is detached and placed at the bullet.
		if (hitOnObject && hitGObject != null) {
			var explosionEffect = WeaponFxManager.Instance.GetNextFreeOf(bulletExplosionEffect);
			if(explosionEffect != null) {
				explosionEffect.transform.position = hitPosition;
				explosionEffect.SetActive(true);
			}
			hitOnObject = false;
			hitGObject = null;
		} else {
			var explosionEffect = WeaponFxManager.Instance.GetNextFreeOf(bulletExplosionEffect);	
			if(explosionEffect != null) {
				explosionEffect.transform.parent = null;
				explosionEffect.transform.position = gameObject.transform.position;
				explosionEffect.SetActive(true);
			}
		}
	}

	float ComputeDamage() {
		// Potent bullets deal a flat 500, ignoring the enhanced bulletDamage; boss hits still
		// apply their multiplier, so 500 × 1.5 = 750.
		if(potent)
		{
			return 500;
		}
		return bulletDamage;
	}
}
