// The six boss prefabs of EnemyGenerator.bossRecord, as the editor's prefabs held them: they share the
// boss components and differ in their vitals (and in how their own Initialize scales them). A boss
// prefab: a root with BossBehaviourController and the Animator whose states run its behaviours in turn
// (stateMotionList: each attack state moves it and picks a weapon set), its one child the body, which
// EnemyGenerator places on the grid, with the Boss, BossDamageReceiver, BossTargettingSystem,
// BossMovement and BossWeaponController, the hull box on layer 22 (a BossDamageHolder) and the turrets of
// the weapon sets "Guns", "Cannon" and "Beam".
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the six boss prefabs in code. Record pairs each name with a prefab from Make, which
    /// links the body's components to the boss, to each other and to the root's Animator and
    /// BossBehaviourController; Set and State fill that controller's weapon sets and state motions.
    /// </summary>
    public static class BossData
    {
        /// <summary>
        /// The same string goes to the Animator's SetLayers and to controller.chosenLayerName, so
        /// changing it here keeps the two matched.
        /// </summary>
        const string Layer = "Base Layer";

        /// <summary>Code name (the SPAWN_BOSS parameter), hitpoint base, shield base, shield regeneration per 0.1 s tick.</summary>
        public static BossPair[] Record()
        {
            // Each call builds new prefabs, since every entry calls Make. Bulwark's 2 per tick is
            // 20 shield per second at 0.1 s ticks.
            return new[]
            {
                Pair<BlackSpear>("BlackSpear", 500f, 0f, 0f),
                Pair<Punchbag>("Punchbag", 700f, 0f, 0f),
                Pair<Bulwark>("Bulwark", 400f, 300f, 2f),
                Pair<WorldOfPain>("WorldOfPain", 450f, 200f, 0f),
                Pair<GiantHornet>("GiantHornet", 350f, 0f, 0f),
                Pair<Corruptor>("Corruptor", 400f, 250f, 5f),
            };
        }

        static BossPair Pair<T>(string name, float hitpoint, float shield, float regeneration) where T : Boss
        {
            BossPair pair = new BossPair();
            pair.name = name;
            // All six bosses share a regeneration delay of 2. T picks which Boss subclass Make
            // adds to the body.
            pair.boss = Make<T>(name, EnemyData.V(hitpoint, shield, regeneration, 2f));
            pair.insertionPosition = new Vector3(0f, 0f, 3f);
            return pair;
        }

        public static GameObject Make<T>(string name, Vitals vitals) where T : Boss
        {
            // The root keeps the Animator and controller, and the body is its one child. Hull,
            // reticle, ground detector, model and turrets all hang under the body.
            GameObject root = Engine.CreatePrefab(name);
            Transform body = WeaponData.Part(root.transform, name + "Body", Vector3.zero, 0f);
            GameObject hull = WeaponData.Part(body, name + "Hull", Vector3.zero, 0f).gameObject;
            hull.layer = ActionScene.BossLayer;
            GameObject reticle = WeaponData.Part(body, name + "Reticle", Vector3.zero, 0f).gameObject;
            // The reticle starts hidden and is handed to the targetting system as its
            // targetReticle.
            reticle.SetActive(false);
            // This sits 12 units below the body and becomes the controller's groundDetectorRoot.
            Transform ground = WeaponData.Part(body, name + "GroundDetector", new Vector3(0f, -12f, 0f), 0f);
            WeaponData.Part(body, name + "Model", Vector3.zero, 0f).gameObject.AddComponent<Renderer>();
            hull.AddComponent<BoxCollider>().size = new Vector3(40f, 24f, 30f);
            BossDamageHolder holder = hull.AddComponent<BossDamageHolder>();

            // The boss is added first so that the receiver, targetting, movement and weapon
            // turrets can all be pointed at it.
            T boss = body.gameObject.AddComponent<T>();
            boss.vitals = vitals;
            BossDamageReceiver receiver = body.gameObject.AddComponent<BossDamageReceiver>();
            // The hull box is the only collider routed to this boss through its BossDamageHolder.
            receiver.damageReceivers = new[] { holder };
            receiver.thisWarfareEntity = boss;
            BossTargettingSystem targetting = body.gameObject.AddComponent<BossTargettingSystem>();
            targetting.hasReticle = true;
            targetting.targetReticle = reticle;
            targetting.thisWarfareEntity = boss;
            // The body itself is what other ships aim at.
            targetting.bullsEye = body;
            BossMovement movement = body.gameObject.AddComponent<BossMovement>();
            movement.bossBody = boss;
            movement.speed = 30f;
            BossWeaponController weapons = body.gameObject.AddComponent<BossWeaponController>();
            weapons.weaponBaseStatsTier1 = WeaponData.Tiers[0];
            weapons.weaponBaseStatsTier2 = WeaponData.Tiers[1];
            weapons.weaponBaseStatsTier3 = WeaponData.Tiers[2];
            // The set names are the same strings the attack states below carry as their message.
            // Guns holds two gatlings mirrored at x -15 and 15. Cannon and Beam each hold one
            // turret at the back (z -16).
            weapons.weaponSets = new[]
            {
                Set("Guns", Warfare.Tier.Tier1, WeaponData.Turret<EnemyGatling>(body, name + "GatlingL", new Vector3(-15f, 5f, 0f), 0f, 180f, boss),
                    WeaponData.Turret<EnemyGatling>(body, name + "GatlingR", new Vector3(15f, 5f, 0f), 0f, 180f, boss)),
                Set("Cannon", Warfare.Tier.Tier2, WeaponData.Turret<EnemyPounder>(body, name + "Cannon", new Vector3(0f, -5f, -16f), 180f, 0f, boss)),
                Set("Beam", Warfare.Tier.Tier1, WeaponData.Turret<EnemyLaser>(body, name + "Beam", new Vector3(0f, 8f, -16f), 180f, 180f, boss)),
            };

            // The behaviours: fly in, then the attack states in turn until HealthState 3 (dying) starts the death.
            Animator animator = root.AddComponent<Animator>();
            // Timeline: FlyIn 2 s, Ready 0.5 s, then Guns, Cannon and Beam 6 s each, looping back
            // to Guns. The first Guns starts 2.5 s in, and the attack loop repeats every 18 s.
            animator.SetLayers(Layer);
            animator.SetDefaultState(0, "FlyIn");
            animator.AddStateTransition(0, "FlyIn", 2f, "Ready");
            animator.AddStateTransition(0, "Ready", 0.5f, "Guns");
            animator.AddStateTransition(0, "Guns", 6f, "Cannon");
            animator.AddStateTransition(0, "Cannon", 6f, "Beam");
            animator.AddStateTransition(0, "Beam", 6f, "Guns");
            // HealthState reaching 3 moves layer 0 to Death after 0.5 s.
            animator.AddParameterTransition("HealthState", 3, 0.5f, 0, "Death");
            BossAnimationEventHandler events = root.AddComponent<BossAnimationEventHandler>();
            events.animator = animator;

            BossBehaviourController controller = root.AddComponent<BossBehaviourController>();
            controller.boss = boss;
            controller.movement = movement;
            controller.weaponController = weapons;
            controller.targettingSystem = targetting;
            controller.bossAnimationEventHandler = events;
            controller.bossDamageReceiver = receiver;
            controller.groundDetectorRoot = ground;
            controller.chosenLayerName = Layer;
            // The hashes come from the same names the Animator states were given. Death serves as
            // both the start and the last state of the death.
            controller.flyInHash = Animator.StringToHash("FlyIn");
            controller.bossDeathStartHash = controller.lastBossDeathStateHash = Animator.StringToHash("Death");
            // Only these four states have motions; FlyIn and Death have none. Ready stays put
            // without attacking. Guns and Cannon go to grid cells (-1,0,4) and (1,0,3). Beam
            // follows the player while facing it.
            controller.stateMotionList = new[]
            {
                State("Ready", true, BossBehaviourController.BossMovementIntents.STAY, Vector3.zero, null),
                State("Guns", false, BossBehaviourController.BossMovementIntents.GOTO, new Vector3(-1f, 0f, 4f), "Guns"),
                State("Cannon", false, BossBehaviourController.BossMovementIntents.GOTO, new Vector3(1f, 0f, 3f), "Cannon"),
                State("Beam", false, BossBehaviourController.BossMovementIntents.FACE_THE_PLAYER_AND_FOLLOW, Vector3.zero, "Beam"),
            };
            controller.bossEngineSound = "Boss_Engine";
            controller.bossIncomingSound = "Boss_Incoming";
            controller.bossStateChange1Sound = "Boss_StateChange1";
            controller.bossStateChange2Sound = "Boss_StateChange2";
            controller.bossDeathSound = "Boss_Death";
            // The corpse stays where it fell (drift clamps at 0) until the road has passed it.
            controller.deathSpeedOfset = -1000f;
            return root;
        }

        /// <summary>
        /// Each turret becomes one BossWeapon, and all of them get the set's tier. An empty guns
        /// array gives a set with no weapons.
        /// </summary>
        static BossWeaponSet Set(string name, Warfare.Tier tier, params EnemyWeaponBase[] guns)
        {
            BossWeaponSet set = new BossWeaponSet();
            set.name = name;
            set.weapons = new BossWeapon[guns.Length];
            for (int i = 0; i < guns.Length; i++)
            {
                set.weapons[i] = new BossWeapon();
                set.weapons[i].enemyWeapon = guns[i];
                set.weapons[i].difficultyTier = tier;
            }
            return set;
        }

        /// <summary>
        /// A null weaponSet gives CONTINUE with a null message. Otherwise the state uses the named
        /// weapon set. For example, State("Cannon", …, "Cannon") yields the hash of "Cannon",
        /// USE_WEAPON_SET and the message "Cannon".
        /// </summary>
        static BossBehaviourController.StateMotionWrapper State(string state, bool transition, BossBehaviourController.BossMovementIntents move, Vector3 cell, string weaponSet)
        {
            BossBehaviourController.StateMotionWrapper s = new BossBehaviourController.StateMotionWrapper();
            s.stateHash = Animator.StringToHash(state);
            // Only Ready passes true here.
            s.transitionState = transition;
            s.movementIntent = move;
            s.coordinates = cell;
            s.attackIntent = weaponSet != null ? BossBehaviourController.BossAttackIntents.USE_WEAPON_SET : BossBehaviourController.BossAttackIntents.CONTINUE;
            s.message = weaponSet;
            return s;
        }
    }
}
