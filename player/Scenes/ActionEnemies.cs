// The enemies of scene "GamePlay", as the editor scene and prefabs held them: EnemyGenerator and
// EnemySpawner on an object under the GridAnchor (which rides the moving anchor at the AI grid's centre,
// so that spawned enemies and bosses live in the grid's space), the Wingbot and Fatbird prefabs, the six
// boss prefabs of bossRecord (BossData.cs), the enemies' gun effects (WeaponData.cs), and the squads put in
// the sector pooler's squad database that SectorManager hands to the generator.
//
// An enemy prefab: a root with EnemyBehaviourController; its one child, the body, flies the grid
// (EnemyMovement) and holds the Enemy, its box on layer 17 (which the ship's gatling and pounder hit),
// a kinematic Rigidbody that EnemyImpactHandler throws on death, EnemyDeathAnimations, the targetting
// system and EnemyWeaponController with five turrets shared by the seven layouts.
using UnityEngine;

namespace Player
{
    public static partial class ActionScene
    {
        public const int EnemyLayer = 17, BossLayer = 22;

        static partial void BuildEnemies(GameObject sceneRoot)
        {
            WeaponData.MakeEffects();
            GameObject grid = Go("GridAnchor", MovingAnchor.transform);
            grid.AddComponent<GridAnchor>();
            GameObject host = Go("EnemyGenerator", grid.transform);
            EnemyGenerator generator = host.AddComponent<EnemyGenerator>();
            EnemySpawner spawner = host.AddComponent<EnemySpawner>();
            generator.enemyTeleportFx = AddFx<PoolableObject>("TeleportIn", 0.5f).gameObject;
            generator.enemyEscapeFx = AddFx<PoolableObject>("TeleportOut", 0.5f).gameObject;
            generator.enemyTeleportAwayMaxTime = 1.5f;
            generator.enemyType = Warfare.EnemyType.Wingbot;

            PoolableObject blast = AddFx<PoolableObject>("EnemyExplosion", 0.5f, 2, 6);
            blast.gameObject.AddComponent<ParticleSystem>();
            EnemyShatter shatter = AddFx<EnemyShatter>("EnemyShatter", 1.5f, 2, 6);
            for (int i = 0; i < 3; i++) WeaponData.Part(shatter.transform, "Shard" + i, new Vector3(i - 1f, 0f, 0f), 0f).gameObject.AddComponent<Rigidbody>();

            spawner.wingbot = spawner.tutorialWingbot = Enemy<Wingbot>("Wingbot", 14f, EnemyData.Wingbot, blast.gameObject, shatter.gameObject);
            spawner.fatbird = spawner.tutorialFatbird = Enemy<Fatbird>("Fatbird", 20f, EnemyData.Fatbird, blast.gameObject, shatter.gameObject);
            generator.wingbotPrefab = spawner.wingbot.gameObject;
            generator.fatbirdPrefab = spawner.fatbird.gameObject;

            generator.bossRecord = BossData.Record();
            SectorPoolerPrefab.bossRecord = generator.bossRecord;
            SectorPoolerPrefab.enemySquadDatabase.squadDataList.AddRange(EnemyData.Squads());
        }

        static Transform Enemy<T>(string name, float size, Vitals[] tiers, GameObject explosion, GameObject shatter) where T : Enemy
        {
            GameObject root = Engine.CreatePrefab(name);
            GameObject body = Go(name + "Body", root.transform);
            body.layer = EnemyLayer;
            Transform visual = Go(name + "Model", body.transform).transform;
            GameObject reticle = Go(name + "Reticle", body.transform);
            reticle.SetActive(false);
            body.AddComponent<BoxCollider>().size = new Vector3(size, size * 0.6f, size);
            body.AddComponent<Rigidbody>().isKinematic = true;
            T enemy = body.AddComponent<T>();
            enemy.tierOneVitals = tiers[0];
            enemy.tierTwoVitals = tiers[1];
            enemy.tierThreeVitals = tiers[2];
            visual.gameObject.AddComponent<Renderer>();

            EnemyWeaponController weapons = body.AddComponent<EnemyWeaponController>();
            weapons.weaponBaseStatsTier1 = WeaponData.Tiers[0];
            weapons.weaponBaseStatsTier2 = WeaponData.Tiers[1];
            weapons.weaponBaseStatsTier3 = WeaponData.Tiers[2];
            // The gatling faces the enemy's way and casts back at the ship; pounder and laser face the ship.
            weapons.singleGatling = weapons.doubleGatling1 = weapons.glGatling = weapons.g2lGatling =
                WeaponData.Turret<EnemyGatling>(body.transform, name + "GatlingL", new Vector3(-size / 2f, 0f, 0f), 0f, 180f, enemy);
            weapons.doubleGatling2 = WeaponData.Turret<EnemyGatling>(body.transform, name + "GatlingR", new Vector3(size / 2f, 0f, 0f), 0f, 180f, enemy);
            weapons.singlePounder = WeaponData.Turret<EnemyPounder>(body.transform, name + "Pounder", new Vector3(0f, -size * 0.3f, 0f), 180f, 0f, enemy);
            weapons.singleLaser = weapons.doubleLaser1 = weapons.glLaser = weapons.g2lLaser1 =
                WeaponData.Turret<EnemyLaser>(body.transform, name + "LaserL", new Vector3(-size / 4f, size * 0.3f, 0f), 180f, 180f, enemy);
            weapons.doubleLaser2 = weapons.g2lLaser2 =
                WeaponData.Turret<EnemyLaser>(body.transform, name + "LaserR", new Vector3(size / 4f, size * 0.3f, 0f), 180f, 180f, enemy);

            EnemyMovement movement = body.AddComponent<EnemyMovement>();
            movement.enemyBody = enemy;
            movement.speed = 40f;
            EnemyTargettingSystem targetting = body.AddComponent<EnemyTargettingSystem>();
            targetting.targetReticle = reticle;
            body.AddComponent<EnemyImpactHandler>();
            EnemyDeathAnimations death = body.AddComponent<EnemyDeathAnimations>();
            death.explosionPrefab = explosion;
            death.shatterGroupPrefab = shatter;
            death.visualChild = visual;
            body.AddComponent<EnemySoundHandler>().enemyType = (Warfare.EnemyType)System.Enum.Parse(typeof(Warfare.EnemyType), name);

            EnemyBehaviourController controller = root.AddComponent<EnemyBehaviourController>();
            controller.enemy = enemy;
            controller.movement = movement;
            controller.weaponController = weapons;
            controller.targettingSystem = targetting;
            controller.meshTransform = body.transform;
            controller.enemyBehaviourPack = EnemyData.Packs();
            return root.transform;
        }
    }
}
