// The developers' tools in scene "GamePlay", as the editor scene held them: the ship's targets of
// GameControlsManager's DebugMode keys (F5 PlayerEMPBomb, F6 PlayerInstantHealth), the NGUI debug fire
// buttons (`press DebugGatling down|up`, `press DebugPounder down`, `press DebugTargetNext down`), the
// on-screen log and error tracer, the SectorListTester beside Engineer's TreasureMaster, and the level
// profile a developer names in <program folder>/Ignore/levelProfile.cfg ("profile=Alex").
// The sector and squad test modes are the player's developer commands `testsector NAME` and `testsquad NAME`.
using UnityEngine;

namespace Player
{
    public static partial class ActionScene
    {
        /// <summary>The sector the next run lays again and again (SectorListTester's test sector list), or null.</summary>
        public static string TestSector;

        static partial void BuildDebug(GameObject sceneRoot, GameObject uiRoot)
        {
            Ship.AddComponent<PlayerEMPBomb>();
            Ship.AddComponent<PlayerInstantHealth>();

            Go("DebugGatling", uiRoot.transform).AddComponent<DebugGatlingGUIButton>();
            Go("DebugPounder", uiRoot.transform).AddComponent<DebugPounderGUIButton>();
            Go("DebugTargetNext", uiRoot.transform).AddComponent<DebugTargetNextGUIButton>();

            // Writes its label only in a debug build (Debug.isDebugBuild), as LanveRenLevelUtility.Debug.Log forwards only then.
            OnScreenDebug onScreen = Go("OnScreenDebug", uiRoot.transform).AddComponent<OnScreenDebug>();
            onScreen.debugLabel = Go("OnScreenDebugLabel", onScreen.transform).AddComponent<UILabel>();
            onScreen.displayTime = 3f;
            Go("OnScreenErrorTracer", sceneRoot.transform).AddComponent<OnScreenErrorTracer>();

            // Level building reaches the collectible prefabs through it (SquadResourceHolder). A test sector
            // is handed over before Engineer wakes, which then turns normal sector operation off.
            SectorListTester tester = Engineer.gameObject.AddComponent<SectorListTester>();
            if (TestSector != null)
            {
                SectorBlockType sector = SectorPoolerPrefab.sectorDatabase.FindFirstName(TestSector);
                Debug.Log(sector != null ? "test sector " + TestSector : "no sector named '" + TestSector + "': a normal run");
                tester.levelMode = SectorListTester.LevelMode.TESTSECTORLIST;
                tester.currentTestSectorList = TestSector;
                tester.SendTestSectorList(sector, SectorPoolerPrefab.enemySquadDatabase);
            }

            string profile;
            int index = LanveRenLevelUtility.Profile.GetProfileIndex(out profile);
            if (profile.Length > 0 && index < Director.profiles.Length)
            {
                Director.useProfileData = true;
                Director.buildIndex = index;
            }
        }

        /// <summary>
        /// EnemyGenerator's squad-test mode, as the squad editor drove the running game: sector triggers spawn
        /// no more squads, and the named squad of the generator's database comes now.
        /// </summary>
        public static void TestSquad(string name)
        {
            EnemyGenerator generator = Object.FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
            EnemySquadData squad = generator != null && generator.currentSquadDataHolder != null ? generator.currentSquadDataHolder.Find(name) : null;
            if (squad == null)
            {
                Debug.Log("testsquad: no running EnemyGenerator with a squad named '" + name + "'");
                return;
            }
            generator.mode = EnemyGenerator.EnemyGeneratorMode.SQUADTEST_MODE;
            generator.testModeSquadData = squad;
            generator.SendMessage("OnStartTestSquad", name);
        }
    }
}
