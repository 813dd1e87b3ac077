// Scene "GamePlay" (SceneLoader.actionScene), as the editor scene held it: the Director with its Tractor
// and prefabs (sector pooler with LevelData, FX pooler, a level-creation profile), the moving anchor that
// carries the tractor, the ship and the camera, Engineer with TreasureMaster laying the road, the controls,
// time scale and render settings, and the HUD root (SceneLoader.actionUI). Art is blank; sizes follow the
// road's 25-unit lanes and 200-unit blocks. The partial Build* methods called at the end add the rest,
// each in its own file.
using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The pieces later builders share: Root (the scene's objects; road blocks are laid beside it),
    /// UIRoot ("UI Root (2D)HUD", with the HUDs and a UICamera on layer "2D UI"), Ship (the Gunship with
    /// its components; its child "Collector" is tagged Player, "Turret" holds the gatling), Director,
    /// Engineer, TreasureMaster, MovingAnchor, Tractor, MainCamera, CrashCam (inactive, CrashCamController),
    /// the Director's prefabs SectorPoolerPrefab (LevelData; its enemySquadDatabase and bossRecord wait for
    /// the enemies) and FxPoolerPrefab (AddFx adds an effect to its pool), and the panels HUD switches:
    /// PauseScreen, OptionsScreen, TipsScreen (inactive; TipsScreen on UIRoot shows a tip in it) and PauseButton.
    /// On a new run, TipsScreenReverse (UIRoot/Tips) shows that tip again and turns off Root/TransitionCamera.
    /// </summary>
    public static partial class ActionScene
    {
        public static GameObject Root, UIRoot, Ship, MainCamera, CrashCam;
        public static GameObject PauseScreen, OptionsScreen, TipsScreen, PauseButton;
        public static Director Director;
        public static Engineer Engineer;
        public static TreasureMaster TreasureMaster;
        public static MovingAnchor MovingAnchor;
        public static Tractor Tractor;
        public static SectorPooler SectorPoolerPrefab;
        public static WeaponFxPooler FxPoolerPrefab;

        static partial void BuildWeapons(GameObject ship, GameObject uiRoot);
        static partial void BuildEnemies(GameObject sceneRoot);
        static partial void BuildRunEnd(GameObject uiRoot);
        static partial void BuildTutorial(GameObject uiRoot);
        static partial void BuildSound(GameObject sceneRoot);
        static partial void BuildDebug(GameObject sceneRoot, GameObject uiRoot);

        public static void Build()
        {
            // Project layers src names; the hull and shield layers are Reef's numbers.
            LayerMask.SetLayerName(8, "2D UI");
            LayerMask.SetLayerName(13, "Obstacle");
            LayerMask.SetLayerName(14, "RoadBlock");
            Root = new GameObject(SceneNames.Action);

            FxPoolerPrefab = Engine.CreatePrefab("WeaponFxPooler").AddComponent<WeaponFxPooler>();
            FxPoolerPrefab.pool = new WeaponFxPooler.PoolCategoryType[0];
            SectorPoolerPrefab = Engine.CreatePrefab("SectorPooler").AddComponent<SectorPooler>();
            LevelData.Fill(SectorPoolerPrefab);
            LevelCreationProfile profile = Engine.CreatePrefab(GameConstants.profileNames[0]).AddComponent<LevelCreationProfile>();
            profile.sectorDatabase = SectorPoolerPrefab.sectorDatabase;
            profile.levelFlowDatabase = SectorPoolerPrefab.levelFlowDatabase;
            profile.enemySquadDatabase = SectorPoolerPrefab.enemySquadDatabase;

            // The tractor is made before Engineer so that it sets its lanes first on level creation,
            // and Engineer's lane limits for the first block then hold.
            MovingAnchor = Go("MovingAnchor", Root.transform).AddComponent<MovingAnchor>();
            Tractor = Go("Tractor", MovingAnchor.transform).AddComponent<Tractor>();
            Tractor.transform.localPosition = new Vector3(0f, LevelData.ShipHeight, 0f);
            Tractor.horizontalStep = LevelData.Lane;
            // The ship is not the tractor's child: it trails it (SmoothDampFollow stands for the joint
            // SetTractionJointParameters leaves unset), so Tractor sees it arrive and stray past the limits.
            Ship = BuildShip(MovingAnchor.transform);
            Ship.transform.localPosition = Tractor.transform.localPosition;
            SmoothDampFollow follow = Ship.AddComponent<SmoothDampFollow>();
            follow.target = Tractor.transform;
            follow.drag = 0.1f;
            Tractor.tractedShip = Ship;

            Engineer = Go("Engineer", Root.transform).AddComponent<Engineer>();
            Engineer.movingTarget = MovingAnchor;
            Engineer.tractor = Tractor;
            Engineer.movementSpeedUnitsPerSecond = 100f;
            Engineer.destroyPoint = 300f;
            Engineer.resetThresoldDistance = 1000f;
            TreasureMaster = Engineer.gameObject.AddComponent<TreasureMaster>();
            TreasureMaster.r1Prefab = Collectible("Core", TreasureMaster.CollectPrefabType.R1, 1f, 0f);
            TreasureMaster.r3Prefab = Collectible("Shard", TreasureMaster.CollectPrefabType.R3, 1f, 0f);
            TreasureMaster.magnetPrefab = Collectible("Magnet", TreasureMaster.CollectPrefabType.MAGNET, 1f, 10f);
            TreasureMaster.doublerPrefab = Collectible("Doubler", TreasureMaster.CollectPrefabType.DOUBLER, 2f, 10f);
            TreasureMaster.hullRepairPrefab = Collectible("HullRepair", TreasureMaster.CollectPrefabType.HULL_REPAIR, 100f, 0f);
            TreasureMaster.weaponPotencyPrefab = Collectible("WeaponPotency", TreasureMaster.CollectPrefabType.WEAPON_POTENCY, 2f, 10f);
            TreasureMaster.genericPowerUp = TreasureMaster.magnetPrefab;

            Director = Go("Director", Root.transform).AddComponent<Director>();
            Director.shipTractor = Tractor;
            Director.sectorPooler = SectorPoolerPrefab.gameObject;
            Director.fxPooler = FxPoolerPrefab.gameObject;
            Director.profiles = new[] { profile.gameObject };
            Director.reviveWhiteOutQuad = AddFx<PoolableObject>("ReviveWhiteOut").gameObject;

            MainCamera = Go("Main Camera", MovingAnchor.transform);
            MainCamera.tag = "MainCamera";
            MainCamera.transform.localPosition = new Vector3(0f, 40f, -80f);
            Camera camera = MainCamera.AddComponent<Camera>();
            camera.fieldOfView = 35f;
            MainCamera.AddComponent<CameraPositionController>().cameraMain = MainCamera;
            MainCamera.AddComponent<FastBloom>();
            MainCamera.AddComponent<CameraFxController>();
            DynamicSettingHandler settings = MainCamera.AddComponent<DynamicSettingHandler>();
            settings.thisCamera = camera;
            settings.directionalLight = Go("Directional Light", Root.transform).AddComponent<Light>();
            DynamicSettingHandler.LanveRenRenderSettingsType preset = new DynamicSettingHandler.LanveRenRenderSettingsType();
            preset.name = LevelData.RenderPreset;
            preset.ambientColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            preset.fogColor = Color.white;
            preset.directionalLightColor = Color.white;
            preset.directionalLightIntensity = 1f;
            preset.directionalLightRotation = new Vector3(50f, -30f, 0f);
            settings.renderSettingsPresets = new System.Collections.Generic.List<DynamicSettingHandler.LanveRenRenderSettingsType> { preset };

            CrashCam = Go("CrashCam", Root.transform);
            Camera crashCamera = CrashCam.AddComponent<Camera>();
            crashCamera.enabled = false;
            CrashCam.AddComponent<CrashCamController>().crashCam = crashCamera;
            CrashCam.SetActive(false);

            GameObject controls = Go("GameControls", Root.transform);
            controls.AddComponent<GameControlsManager>();
            controls.AddComponent<SFTouchManager>();
            Go("TimeScaleManager", Root.transform).AddComponent<TimeScaleManager>();

            BuildHud();
            Root.AddComponent<ActionLog>();

            BuildWeapons(Ship, UIRoot);
            BuildEnemies(Root);
            BuildRunEnd(UIRoot);
            BuildTutorial(UIRoot);
            BuildSound(Root);
            ActionPauseUI.Build(UIRoot);
            BuildDebug(Root, UIRoot);
        }

        static GameObject BuildShip(Transform anchor)
        {
            // The root's box meets the road (Director turns it off for a revive); shots hit the hull box on
            // Model, whose parent holds the ship's WarfareEntity, as EnemyBullet expects.
            GameObject ship = Go("Gunship", anchor);
            BoxCollider hull = ship.AddComponent<BoxCollider>();
            hull.size = new Vector3(10f, 4f, 12f);
            // Kinematic: the ship follows the tractor; FloatingEngine's forces move nothing.
            ship.AddComponent<Rigidbody>().isKinematic = true;
            Gunship gunship = ship.AddComponent<Gunship>();
            ship.AddComponent<GatlingTargettingSystem>().playerBullsEye = Go("BullsEye", ship.transform).transform;

            GameObject model = Go("Model", ship.transform);
            model.layer = (int)Reef.UnityLayer.PlayerHull;
            BoxCollider mesh = model.AddComponent<BoxCollider>();
            mesh.size = hull.size;
            model.AddComponent<Renderer>();
            GameObject shield = Go("Shield", ship.transform);
            shield.layer = (int)Reef.UnityLayer.PlayerShields;
            SphereCollider shieldBall = shield.AddComponent<SphereCollider>();
            shieldBall.radius = 8f;
            GameObject collector = Go("Collector", ship.transform);
            collector.tag = "Player";
            CapsuleCollider collectorCapsule = collector.AddComponent<CapsuleCollider>();
            collectorCapsule.isTrigger = true;
            collectorCapsule.radius = 5f;
            collectorCapsule.height = 10f;
            GameObject magnet = Go("Magnet", ship.transform);
            Animation magnetAnimation = magnet.AddComponent<Animation>();
            foreach (string clip in new[] { "ShipMagnetAnimationStart", "ShipMagnetAnimationLoop", "ShipMagnetAnimationEnd" })
                magnetAnimation.AddClip(new AnimationClip(clip, 0.5f), clip);

            PlayerCollisionDetector detector = ship.AddComponent<PlayerCollisionDetector>();
            ship.AddComponent<PlayerCollisionHandler>().deadlyCollisionDamage = 250f;
            PlayerDamageHandler damage = ship.AddComponent<PlayerDamageHandler>();
            damage.hud3D = Wire(Go("Hud3d", ship.transform).AddComponent<Hud3d>()).gameObject;
            damage.visibleObject = model;
            damage.magnetModel = magnet;
            damage.collisionCollider = hull;
            damage.playerCollisionDetector = detector;
            damage.meshCollider = mesh;
            damage.shieldCollider = shieldBall;
            damage.immortalMaterial = new Material();
            damage.deadlyCollisionDamage = 250f;
            damage.playerExplosionSlowDownStartDelay = 0.5f;
            damage.playerExplosionSlowDownRate = 1f;
            damage.playerExplosionSpeedUpRate = 1f;
            damage.delayBeforeResultsScreen = 1f;

            GunshipShield gunshipShield = ship.AddComponent<GunshipShield>();
            gunshipShield.shieldPhysics = shield;
            gunshipShield.shieldVisual = AddFx<PoolableObject>("ShieldHit").gameObject;
            Wire(gunshipShield);

            GameObject turret = Go("Turret", ship.transform);
            GatlingGun gatling = turret.AddComponent<GatlingGun>();
            gatling.parentWarfareEntity = gunship;
            gatling.gatlingSparks1 = AddFx<PoolableObject>("GatlingSparks1").gameObject;
            gatling.gatlingSparks2 = AddFx<PoolableObject>("GatlingSparks2").gameObject;
            gatling.gatlingTracer = AddFx<PoolableObject>("GatlingTracer").gameObject;
            gatling.baseGatlingOverHeatTime = 4f;
            gatling.gatlingCoolDownTime = 2f;
            gatling.gatlingRange = 300f;
            gatling.raycastTimer = 0.1f;
            gatling.sparkLife = 0.5f;
            Wire(gatling).lookTarget.transform.localPosition = new Vector3(0f, 0f, 100f);
            turret.AddComponent<GatlingRotator>();
            Pounder pounder = ship.AddComponent<Pounder>();
            pounder.pounderBarrelMouth = Go("PounderMouth", ship.transform).transform;
            pounder.parentWarfareEntity = gunship;

            PlayerBoostHandler boosts = ship.AddComponent<PlayerBoostHandler>();
            boosts.magnetShipMagnetModel = magnet;
            Wire(boosts);
            ship.AddComponent<ResourceCollector>().collector = collector.transform;
            PlayerExplosionHandler explosion = ship.AddComponent<PlayerExplosionHandler>();
            PoolableObject blast = AddFx<PoolableObject>("PlayerExplosion");
            blast.gameObject.AddComponent<ParticleSystem>();
            explosion.initialExplosionEffectParticle = blast.gameObject;
            explosion.frontalCollisionMesh = Engine.CreatePrefab("ShipDebris");
            explosion.frontalCollisionMesh.AddComponent<Rigidbody>();
            Wire(explosion);

            BankingEngine banking = ship.AddComponent<BankingEngine>();
            banking.shipTractor = Tractor.gameObject;
            banking.cameraTarget = Go("CameraTarget", ship.transform);
            banking.maxBankingAngle = 30f;
            banking.distanceThresoldToStop = 1f;
            banking.bankingCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            banking.returningCurve = banking.bankingCurve;
            banking.bankSpeed = 4f;
            banking.returnSpeed = 4f;
            banking.overBankRatio = 0.2f;
            FloatingEngine floating = ship.AddComponent<FloatingEngine>();
            floating.frontDetector = Go("FrontDetector", ship.transform).AddComponent<DrawRayCastSegment>();
            floating.downDetector = Go("DownDetector", ship.transform).AddComponent<DrawRayCastSegment>();
            floating.frontDownRatio = 1f;

            GameObject gunner = Go("Gunner", ship.transform);
            gunner.AddComponent<Animator>();
            GunnerLocomotion locomotion = gunner.AddComponent<GunnerLocomotion>();
            locomotion.horizontalTargetIncrementPerMove = 0.5f;
            locomotion.horizontalTargetNormalizationPerSeconds = 1f;
            return ship;
        }

        static void BuildHud()
        {
            UIRoot = new GameObject(SceneNames.ActionUI);
            GameObject uiCamera = Go("HUDCamera", UIRoot.transform);
            uiCamera.layer = LayerMask.NameToLayer("2D UI");
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();
            PauseScreen = Go("PauseScreen", UIRoot.transform);
            OptionsScreen = Go("OptionsScreen", UIRoot.transform);
            TipsScreen = Go("TipsScreen", UIRoot.transform);
            PauseButton = Go("PauseButton", UIRoot.transform);
            PauseScreen.SetActive(false);
            OptionsScreen.SetActive(false);
            TipsScreen.SetActive(false);

            HUD hud = Hud<HUD>("HUD");
            hud.pauseScreenPanel = PauseScreen;
            hud.pauseButton = PauseButton;
            hud.optionsScreenPanel = OptionsScreen;
            hud.tipsScreenPanel = TipsScreen;
            // TipsScreen shows a tip in this panel as the run is left for the menu or a new run.
            TipsScreen tips = UIRoot.AddComponent<TipsScreen>();
            tips.numberOfTips = 5;
            tips.tipsScreen = TipsScreen;
            MenuScene.Fade(TipsScreen, 0.5f, 0f, 1f);
            tips.tipLabel = MenuScene.Label(TipsScreen, "Tip", null);
            // On a new run, TipsScreenReverse shows that tip again as this scene loads, fades it out and
            // turns the transition camera off.
            GameObject reversed = MenuScene.Child(UIRoot, "Tips");
            TipsScreenReverse reverse = reversed.AddComponent<TipsScreenReverse>();
            reverse.tipsScreen = MenuScene.Child(reversed, "TipsReversePanel", false);
            MenuScene.Fade(reverse.tipsScreen, 0.5f, 1f, 0f).onFinished.Add(MenuScene.Call(reverse, "OnTweenEnd"));
            reverse.tipLabel = MenuScene.Label(reverse.tipsScreen, "TipAgain", null);
            reverse.transitionCamera = MenuScene.Child(Root, "TransitionCamera", false);
            reverse.transitionCamera.AddComponent<Camera>();
            Wire(hud);
            Tween<TweenAlpha>(hud.rewards, hud, "OnTweenEndRewards");
            Tween<TweenScale>(hud.rewards, null, null);
            ScoreHUD score = Wire(Hud<ScoreHUD>("ScoreHUD"));
            Tween<TweenAlpha>(score.rivalVisual, score, "OnTweenEnd");
            Wire(Hud<BoostHUD>("BoostHUD"));
            BossHUD boss = Wire(Hud<BossHUD>("BossHUD"));
            Tween<TweenAlpha>(boss.bossWarning.gameObject, boss, "OnTweenEndBossWarning");
            Tween<TweenColor>(boss.incomingBoss.gameObject, boss, "OnTweenEndIncomingBoss");
            Tween<TweenScale>(boss.incomingBoss.gameObject, null, null);
            Tween<TweenAlpha>(boss.bossName.gameObject, boss, "OnTweenEndBossName");
            Tween<TweenAlpha>(boss.bossRewardText.gameObject, boss, "OnTweenEndBossRewardText");
            Tween<TweenAlpha>(boss.bossRewards, boss, "OnTweenEndBossRewards");
            Wire(Hud<EnemyHUD>("EnemyHUD"));
            Wire(Hud<GatlingHUD>("GatlingHUD"));
            Wire(Hud<PounderHUD>("PounderHUD"));
            MilestoneHUD milestone = Wire(Hud<MilestoneHUD>("MilestoneHUD"));
            Tween<TweenAlpha>(milestone.milestoneLabel.gameObject, milestone, "OnTweenEnd").duration = 3f;
            MissionsHUD missions = Wire(Hud<MissionsHUD>("MissionsHUD"));
            missions.scavengerTween = Tween<TweenPosition>(missions.scavenger.gameObject, null, null);
            missions.survivorTween = Tween<TweenPosition>(missions.survivor.gameObject, null, null);
            missions.warlordTween = Tween<TweenPosition>(missions.warlord.gameObject, null, null);
            missions.newRankTween = Tween<TweenPosition>(missions.newRankLabel.gameObject, null, null);
            StartBoostHUD startBoost = Wire(Hud<StartBoostHUD>("StartBoostHUD"));
            Tween<TweenScale>(startBoost.scoreMultiplierButton, startBoost, "OnTweenEndScoreMultiplierButton");
            startBoost.scoreMultiplierButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(startBoost, "OnScoreMultiplierButtonClicked"));
        }

        /// <summary>Adds an effect prefab to the FX pooler prefab's pool (WeaponFxManager hands them out by prefab name).</summary>
        public static T AddFx<T>(string name, float life = 1f, int min = 1, int max = 4) where T : PoolableObject
        {
            WeaponFxPooler.PoolCategoryType entry = new WeaponFxPooler.PoolCategoryType();
            entry.name = name;
            entry.objectToPool = Engine.CreatePrefab(name).AddComponent<T>();
            entry.life = life;
            entry.minCount = min;
            entry.maxCount = max;
            WeaponFxPooler.PoolCategoryType[] pool = FxPoolerPrefab.pool;
            Array.Resize(ref pool, pool.Length + 1);
            pool[pool.Length - 1] = entry;
            FxPoolerPrefab.pool = pool;
            return (T)entry.objectToPool;
        }

        static GameObject Collectible(string name, TreasureMaster.CollectPrefabType type, float value, float duration)
        {
            GameObject prefab = Engine.CreatePrefab(name);
            SphereCollider sphere = prefab.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 3f;
            Collect collect = prefab.AddComponent<Collect>();
            collect.collectType = type;
            collect.collectValue = value;
            collect.effectDuration = duration;
            return prefab;
        }

        static T Hud<T>(string name) where T : Component
        {
            return Go(name, UIRoot.transform).AddComponent<T>();
        }

        static GameObject Go(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            return go;
        }

        /// <summary>A tween only code starts, with the method of receiver it calls when it ends.</summary>
        static T Tween<T>(GameObject go, MonoBehaviour receiver, string method) where T : UITweener
        {
            T tween = go.AddComponent<T>();
            tween.enabled = false;
            if (receiver != null) tween.onFinished.Add(new EventDelegate(receiver, method));
            return tween;
        }

        /// <summary>
        /// The prefab hierarchy under a component, as its inspector references held it: each public
        /// field still empty whose type is GameObject, Transform, Material, Renderer, ParticleSystem or an
        /// NGUI widget or bar gets a child object named after the field, with that component. Tweens,
        /// effects and prefabs are set by the caller.
        /// </summary>
        static T Wire<T>(T owner) where T : Component
        {
            foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (f.GetValue(owner) != null) continue;
                if (t == typeof(Material)) { f.SetValue(owner, new Material()); continue; }
                bool part = typeof(UIRect).IsAssignableFrom(t) || typeof(UIProgressBar).IsAssignableFrom(t) || t == typeof(Renderer) || t == typeof(ParticleSystem);
                if (t != typeof(GameObject) && t != typeof(Transform) && (!part || t.IsAbstract)) continue;
                GameObject child = Go(f.Name, owner.transform);
                f.SetValue(owner, t == typeof(GameObject) ? child : t == typeof(Transform) ? child.transform : (object)child.AddComponent(t));
            }
            return owner;
        }
    }
}
