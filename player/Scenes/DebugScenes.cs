// The developers' test scenes, as the editor held them: no phone build contained them, so they get build
// indexes past the game's and are reached only with the player's developer command `scene NAME`.
//   TouchTest   the touch test objects and TouchManager: `touch X Y SECONDS [X2 Y2]` and `swipe` reach them
//   Umeng       the Umeng sample Example: `gui StartLevel`, `gui FinishLevel` press its OnGUI buttons
//   TestData    the test-data tester: `click RefreshTestData` asks the game server for the test data, which
//               replaces GameData's upgrade shop, the progression and the missions that scene 1 keeps
// Nothing is drawn: DebugScreenLog prints what would change on screen.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class DebugScenes
    {
        public const string Touch = "TouchTest", Umeng = "Umeng", TestData = "TestData";

        public static void Register()
        {
            Engine.RegisterScene(100, Touch, BuildTouchTest);
            Engine.RegisterScene(101, Umeng, () => new GameObject("Example").AddComponent<Example>());
            Engine.RegisterScene(102, TestData, BuildTestData);
        }

        /// <summary>
        /// A camera 10 units before the plane of the cubes; on the 1136x640 screen the cubes sit at y 431 and
        /// x 235 (TapCube), 457 (HoldCube), 679 (ReleaseCube), 901 (DragCube); FlickCube sits below the
        /// middle, whose touches touch nothing and so flick.
        /// </summary>
        static void BuildTouchTest()
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.AddComponent<Camera>();
            GameObject manager = new GameObject("TouchManager");
            manager.AddComponent<TouchManager>();
            manager.AddComponent<TouchTest>();
            DebugScreenLog log = manager.AddComponent<DebugScreenLog>();
            Cube(log, "TapCube", -6f, 2f).AddComponent<TouchTapColorChange>();
            Cube(log, "HoldCube", -2f, 2f).AddComponent<TouchHoldColorChange>();
            Cube(log, "ReleaseCube", 2f, 2f).AddComponent<TriggerHoldAndReleaseColorChange>();
            TouchAwareDrag drag = Cube(log, "DragCube", 6f, 2f).AddComponent<TouchAwareDrag>();
            drag.drag = 0.1f;
            drag.cubeColor = Color.cyan;
            Cube(log, "FlickCube", 0f, -3f).AddComponent<TouchFlickMove>().horizontalStep = 1f;
        }

        /// <summary>A unit cube on the touch-aware layer (9, GameConstants.touchAwareLayer).</summary>
        static GameObject Cube(DebugScreenLog log, string name, float x, float y)
        {
            GameObject go = new GameObject(name);
            go.layer = 9;
            go.transform.position = new Vector3(x, y, 0f);
            go.AddComponent<BoxCollider>();
            Renderer r = go.AddComponent<Renderer>();
            log.Watch(() => name + " " + r.material.color + " at " + go.transform.position);
            return go;
        }

        static void BuildTestData()
        {
            new GameObject("ReclaimTester").AddComponent<ReclaimTester>();
            GameObject button = new GameObject("RefreshTestData");
            GameObject background = new GameObject("RefreshTestDataBackground");
            background.transform.parent = button.transform;
            UISprite sprite = background.AddComponent<UISprite>();
            TesterButton tester = button.AddComponent<TesterButton>();
            tester.buttonBackground = sprite;
            tester.waitingResponseColor = Color.yellow;
            tester.successResponseColor = Color.green;
            tester.failedResponseColor = Color.red;
            button.AddComponent<UIButton>().onClick.Add(new EventDelegate(tester, "RefreshTestData"));
            button.AddComponent<DebugScreenLog>().Watch(() => "RefreshTestData background " +
                (sprite.color == Color.green ? "success" : sprite.color == Color.red ? "failed" : sprite.color == Color.yellow ? "waiting" : "idle"));
        }
    }

    /// <summary>
    /// Player-side stand-in for a developer looking at the screen: logs each watched value once it has settled
    /// on a new value, and every line TouchTest adds to its message flow.
    /// </summary>
    public class DebugScreenLog : MonoBehaviour
    {
        readonly List<Func<string>> watched = new List<Func<string>>();
        readonly List<string> last = new List<string>(), shown = new List<string>();
        int messages;

        public void Watch(Func<string> value)
        {
            watched.Add(value);
            last.Add(null);
            shown.Add(null);
        }

        void LateUpdate()
        {
            for (int i = 0; i < watched.Count; i++)
            {
                string now = watched[i]();
                if (now == last[i] && now != shown[i]) Debug.Log("screen: " + (shown[i] = now));
                last[i] = now;
            }
            List<string> flow = TouchTest.messageFlow;
            for (; flow != null && messages < flow.Count; messages++) Debug.Log("screen: " + flow[messages]);
        }
    }
}
