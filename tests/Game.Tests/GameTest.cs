// The base of the tests: each test starts from a fresh engine, a fresh save folder and none of the
// game's singletons or static event handlers left over from the test before.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly string SaveDir;

        protected GameTest()
        {
            SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveDir);
            ResetWorld(SaveDir);
        }

        public void Dispose()
        {
            ResetWorld(SaveDir);
            try { Directory.Delete(SaveDir, true); } catch (IOException) { }
        }

        /// <summary>Destroys every object as a scene unload would, then clears the engine and the game's statics.</summary>
        protected static void ResetWorld(string saveDir)
        {
            foreach (GameObject go in Engine.AllGameObjects)
                if (go != null && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
            Engine.Reset(saveDir);
            typeof(Localization).GetField("mInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            foreach (Type t in typeof(GameManager).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    bool singleton = f.FieldType == t && f.Name.ToLowerInvariant().Contains("instance");
                    bool handlers = typeof(Delegate).IsAssignableFrom(f.FieldType);
                    if (singleton || handlers) f.SetValue(null, null);
                }
            }
        }

        /// <summary>Runs the start as the player does: scene 0, then frames.</summary>
        protected static void StartGame()
        {
            Player.Program.RegisterScenes();
            Application.LoadLevel(0);
        }

        /// <summary>Scene 1's kept objects and a save whose tutorial is done, then the given scene (the action scene by default).</summary>
        protected static void OpenScene(string scene = Player.SceneNames.Action)
        {
            Player.Program.RegisterScenes();
            LevelProgression progression = new LevelProgression();
            progression.TutorialCompleted = true;
            PlayerPrefsDAO.Instance.Insert(progression);
            Engine.Build(Player.InitialScene.Build);
            Application.LoadLevel(scene);
        }

        protected static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
        }
    }
}
