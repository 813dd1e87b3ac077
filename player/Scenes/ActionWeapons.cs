// The ship's weapons as the editor's prefabs held them, on the parts ActionScene gives the ship: the
// gatling on "Turret" (barrel axis, the aim point GunFollow carries to the target the TargettingManager
// picks, the rotator's cone, heat and cool-down), the Pounder's mouth, shell and blast, and the layer
// names the weapons' masks leave out so that pickups do not stop a shot. EnemyHUD's bars get a percent
// label each (NGUI's progress-bar label), and CombatLog prints the fight, as ActionLog prints the road.
using UnityEngine;

namespace Player
{
    public static partial class ActionScene
    {
        static partial void BuildWeapons(GameObject ship, GameObject uiRoot)
        {
            // GatlingGun leaves out layers 8, 10, 15 and 16; PounderBullet leaves out these names.
            LayerMask.SetLayerName(10, "ResourceCollector");
            LayerMask.SetLayerName(15, "Collect");
            LayerMask.SetLayerName(16, "Resource");
            LayerMask.SetLayerName(20, "PlayerMesh");
            LayerMask.SetLayerName(21, "PlayerShield");
            foreach (GameObject pickup in new[] { TreasureMaster.r1Prefab, TreasureMaster.r3Prefab, TreasureMaster.magnetPrefab,
                TreasureMaster.doublerPrefab, TreasureMaster.hullRepairPrefab, TreasureMaster.weaponPotencyPrefab })
                pickup.layer = 15;
            ship.transform.Find("Collector").gameObject.layer = 10;

            // The gatling casts from its mouth away from its base, towards the aim point it looks at.
            Transform turret = ship.transform.Find("Turret");
            GatlingGun gatling = turret.GetComponent<GatlingGun>();
            gatling.barrelMouth.transform.localPosition = new Vector3(0f, 0f, 3f);
            gatling.gatlingDamage = 5f;
            gatling.overHeatTimeIncreasePerUpgrade = 0.5f;
            GunFollow aim = Go("GunFollow", ship.transform).AddComponent<GunFollow>();
            aim.naturalPosition = Go("GunRest", ship.transform).transform;
            aim.minZProximity = 60f;
            aim.lockingSmoothnessStartsFrom = new Vector3(0.2f, 0.2f, 0.2f);
            aim.lockingSmo0thnessSpeedMultiplierPerSec = 0.5f;
            aim.returnToNaturalPositionSmoothness = new Vector3(0.3f, 0.3f, 0.3f);
            GatlingRotator rotator = turret.GetComponent<GatlingRotator>();
            rotator.target = aim;
            rotator.randomSpreadUpdateRate = 0.1f;
            // No damping: the rotator looks straight at the aim point. The reach angles (sdlr's, whose own
            // target stays empty so that it turns nothing) set the cone a new target is picked in.
            rotator.maxVerticalUpwardsReachAngle = 40f;
            rotator.sdlr = turret.gameObject.AddComponent<SmoothDampLookRotation>();
            rotator.sdlr.maxHorizontalSpreadAngle = 40f;

            Pounder pounder = ship.GetComponent<Pounder>();
            pounder.pounderBarrelMouth.localPosition = new Vector3(0f, 0f, 8f);
            PounderBullet shell = AddFx<PounderBullet>("PounderShell", 2f, 2, 6);
            shell.bulletSpeed = 300f;
            shell.bulletDamage = 40f;
            shell.hitDistance = 10f;
            pounder.bulletPrefab = pounder.mode2BulletPrefab = shell.gameObject;
            pounder.bulletExplosionEffect = pounder.mode2BulletExplosionEffect = AddFx<PoolableObject>("PounderBlast", 0.5f).gameObject;
            pounder.chargeDelay = 0.05f;
            pounder.mode1ChargeTime = 0.4f;
            pounder.mode2ChargeTime = 0.6f;
            pounder.firstFireDelay = 0.1f;
            pounder.mode1ReloadTime = 0.3f;
            pounder.mode2ReloadTime = 0.5f;
            pounder.mode2TimeBetweenBullets = 0.2f;
            pounder.mode2SalvoCount = 3;
            pounder.reloadAVDelay = 0.5f;
            pounder.weaponResetTime = 1.5f;

            EnemyHUD enemyHud = uiRoot.GetComponentInChildren<EnemyHUD>();
            Percent(enemyHud.hitpointProgress, enemyHud.enemyHUD, "EnemyHull");
            Percent(enemyHud.shieldProgress, enemyHud.enemyHUD, "EnemyShield");
            Percent(enemyHud.bossHitpointProgress, enemyHud.bossHUD, "BossHull");
            Percent(enemyHud.bossShieldProgress, enemyHud.bossHUD, "BossShield");
            Root.AddComponent<CombatLog>();
        }

        /// <summary>The bar in the panel EnemyHUD shows and hides, with a label showing its value in percent, as NGUI's bar label does.</summary>
        static void Percent(UISlider bar, GameObject panel, string name)
        {
            bar.transform.parent = panel.transform;
            UILabel label = Go(name, bar.transform).AddComponent<UILabel>();
            bar.onChange.Add(new EventDelegate(() => label.text = name + " " + Mathf.RoundToInt(bar.value * 100f) + "%"));
        }
    }

    /// <summary>
    /// Player-side stand-in for seeing the fight: logs the target's hull and shield in tenths as they
    /// fall, the ship's, kills with what they paid, and the bosses' warning, name and reward.
    /// </summary>
    public class CombatLog : MonoBehaviour
    {
        WarfareEntity target;
        int targetHull, targetShield, shipHull = 10, shipShield = 10;

        void OnEnable()
        {
            UIManager.OnEnemyTargeted += OnTargeted;
            UIManager.OnEnemyHitpointPartial += OnTargetHull;
            UIManager.OnEnemyShieldPartial += OnTargetShield;
            UIManager.OnEnemyShieldDepleted += OnTargetShieldDepleted;
            UIManager.OnHitpointPartial += OnShipHull;
            UIManager.OnShieldPartial += OnShipShield;
            UIManager.OnShieldDepleted += OnShipShieldDepleted;
            WarfareEventManager.OnEnemyKilled += OnKilled;
            WarfareEventManager.OnBossEntering += OnBossEntering;
            WarfareEventManager.OnBossKilled += OnKilled;
            PlayerProgressionKeeper.Instance.OnEnemyRewards += OnRewards;
        }

        void OnDisable()
        {
            UIManager.OnEnemyTargeted -= OnTargeted;
            UIManager.OnEnemyHitpointPartial -= OnTargetHull;
            UIManager.OnEnemyShieldPartial -= OnTargetShield;
            UIManager.OnEnemyShieldDepleted -= OnTargetShieldDepleted;
            UIManager.OnHitpointPartial -= OnShipHull;
            UIManager.OnShieldPartial -= OnShipShield;
            UIManager.OnShieldDepleted -= OnShipShieldDepleted;
            WarfareEventManager.OnEnemyKilled -= OnKilled;
            WarfareEventManager.OnBossEntering -= OnBossEntering;
            WarfareEventManager.OnBossKilled -= OnKilled;
            PlayerProgressionKeeper.Instance.OnEnemyRewards -= OnRewards;
        }

        void OnTargeted(WarfareEntity entity, float hull, bool hasShield, float shield)
        {
            target = entity;
            targetHull = Tenths(hull);
            targetShield = Tenths(shield);
            Log("target " + Name(entity) + ": hull " + targetHull * 10 + "%" + (hasShield ? ", shield " + targetShield * 10 + "%" : ""));
        }

        void OnTargetHull(WarfareEntity entity, float hull) { Step(entity, hull, ref targetHull, "hull"); }

        void OnTargetShield(WarfareEntity entity, float shield) { Step(entity, shield, ref targetShield, "shield"); }

        void OnTargetShieldDepleted(WarfareEntity entity) { Step(entity, 0f, ref targetShield, "shield"); }

        void Step(WarfareEntity entity, float value, ref int last, string what)
        {
            if (entity != target || Tenths(value) == last) return;
            last = Tenths(value);
            Log(Name(entity) + " " + what + " " + last * 10 + "%");
        }

        void OnShipHull(float hull) { ShipStep(hull, ref shipHull, "hull"); }

        void OnShipShield(float shield) { ShipStep(shield, ref shipShield, "shield"); }

        void OnShipShieldDepleted() { ShipStep(0f, ref shipShield, "shield"); }

        void ShipStep(float value, ref int last, string what)
        {
            if (Tenths(value) == last) return;
            last = Tenths(value);
            Log("ship " + what + " " + last * 10 + "%");
        }

        void OnKilled(WarfareEntity entity, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, System.Collections.Generic.Dictionary<WarfareEntity, float> attackers)
        {
            Boss boss = entity as Boss;
            Log(Name(entity) + " killed" + (boss != null ? ": reward " + PlayerProgressionKeeper.Instance.LastBossR1Yield + " cores, "
                + PlayerProgressionKeeper.Instance.LastBossR3Yield + " shards" : ""));
        }

        void OnRewards(int r1, int r3) { Log("enemy pays " + r1 + " cores, " + r3 + " shards"); }

        void OnBossEntering(WarfareEntity entity, int stage)
        {
            if (stage == 0) Log("boss warning: " + Name(entity));
            else if (stage == 2) Log("boss " + Name(entity) + " enters: hull " + entity.Hitpoint);
        }

        static int Tenths(float value) { return (int)System.Math.Ceiling(value * 10f - 0.001f); }

        static string Name(WarfareEntity entity)
        {
            Boss boss = entity as Boss;
            Enemy enemy = entity as Enemy;
            return boss != null ? boss.BossType.ToString() : enemy != null ? enemy.EnemyType + " " + enemy.EnemyTier : entity.name;
        }

        static void Log(string what)
        {
            PlayerProgressionKeeper keeper = PlayerProgressionKeeper.Instance;
            Debug.Log("fight: " + what + " (score " + keeper.LevelScore + ", cores " + keeper.R1Collected + ")");
        }
    }
}
