// The weapons' inspector data in its plainest working form: the tier tables of enemy and boss weapon
// stats (EnemyWeaponController and BossWeaponController copy them onto their guns, damage times
// WeaponFormulas' level multiplier), and the effect prefabs the enemies' and bosses' guns share through
// the FX pooler. Nothing shows the game's own numbers; these let a tier-1 enemy wear the ship's shield down
// in a minute and a tier 3 one in half that.
using UnityEngine;

namespace Player
{
    public static class WeaponData
    {
        /// <summary>Tiers 1 to 3; the gatling and laser deal their damage per 0.1 s tick while they hit.</summary>
        public static readonly WeaponStats[] Tiers = { Tier(1f), Tier(1.5f), Tier(2f) };

        public static GameObject Tracer, Spark, Shell, ShellBlast, Charge, Flash, LaserSpark, LaserRay;

        static WeaponStats Tier(float k)
        {
            return new WeaponStats(
                new GatlingStats(0.1f, 400f, 15, 45, 3f * k, 3f, 1.5f, 4f, 4f, 0.5f, 60f, 60f, 0.1f),
                new LaserStats(400f, 0.1f, 2f * k, 2f, 3f, 60f, 60f, 0.2f),
                new PounderStats(400f, 40f * k, (int)(2 * k), 0.8f, 0.3f, 3f, 60f, 60f, 0.1f));
        }

        /// <summary>The pooled effects of the enemies' guns, added once to the FX pooler prefab.</summary>
        public static void MakeEffects()
        {
            Tracer = ActionScene.AddFx<PoolableObject>("EnemyTracer", 0.1f, 4, 16).gameObject;
            Spark = ActionScene.AddFx<PoolableObject>("EnemySpark", 0.3f, 2, 8).gameObject;
            EnemyBullet bullet = ActionScene.AddFx<EnemyBullet>("EnemyShell", 4f, 2, 8);
            bullet.bulletSpeed = 150f;
            Shell = bullet.gameObject;
            ShellBlast = ActionScene.AddFx<PoolableObject>("EnemyShellBlast", 0.5f).gameObject;
            Charge = ActionScene.AddFx<PoolableObject>("EnemyCharge", 0.8f).gameObject;
            Flash = ActionScene.AddFx<PoolableObject>("EnemyFlash", 0.2f).gameObject;
            LaserSpark = ActionScene.AddFx<PoolableObject>("LaserSpark", 0.2f, 2, 8).gameObject;
            LaserRay = Engine.CreatePrefab("LaserRay");
            LaserRay.AddComponent<Renderer>();
        }

        /// <summary>
        /// A turret under parent: the weapon object (turned by yaw), its pivot (yaw), barrel (pitch) and
        /// mouth, and the sensor beside the pivot. The gatling and laser cast along the mouth's back, so
        /// their mouths are turned round (mouthYaw 180); the pounder's shells fly along its front.
        /// </summary>
        public static T Turret<T>(Transform parent, string name, Vector3 at, float yaw, float mouthYaw, WarfareEntity owner) where T : EnemyWeaponBase
        {
            Transform weapon = Part(parent, name, at, yaw);
            T gun = weapon.gameObject.AddComponent<T>();
            gun.turretPivot = Part(weapon, name + "Pivot", Vector3.zero, 0f).gameObject;
            gun.turretBarrel = Part(gun.turretPivot.transform, name + "Barrel", Vector3.zero, 0f).gameObject;
            gun.barrelMouth = Part(gun.turretBarrel.transform, name + "Mouth", new Vector3(0f, 0f, 2f), mouthYaw);
            gun.sensor = Part(weapon, name + "Sensor", Vector3.zero, 0f);
            gun.parentWarfareEntity = owner;
            gun.isFireAtWill = true;
            EnemyGatling gatling = gun as EnemyGatling;
            if (gatling != null)
            {
                gatling.gatlingTracer = Tracer;
                gatling.gatlingSpark1 = gatling.gatlingSpark2 = Spark;
                gatling.gatlingFiringAnimation = Part(gun.barrelMouth, name + "Muzzle", Vector3.zero, 0f).gameObject;
                gatling.gatlingFiringAnimation.SetActive(false);
            }
            EnemyPounder pounder = gun as EnemyPounder;
            if (pounder != null)
            {
                pounder.bulletPrefab = Shell;
                pounder.bulletBlast = ShellBlast;
                pounder.buildUpEffect = Charge;
                pounder.fireEffect = Flash;
                pounder.warningDuration = 0.3f;
                pounder.bulletLaunchDelayAfterFire = 0.1f;
                pounder.weaponResetTimeAfterReload = 0.5f;
            }
            EnemyLaser laser = gun as EnemyLaser;
            if (laser != null)
            {
                laser.laserRayMesh = LaserRay;
                laser.laserSpark = LaserSpark;
            }
            return gun;
        }

        public static Transform Part(Transform parent, string name, Vector3 at, float yaw)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = at;
            go.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
            return go.transform;
        }
    }
}
