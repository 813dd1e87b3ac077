// Stands in for UnityEngine.Application (with LogCallback), LogType, SystemLanguage and AsyncOperation:
// scene loads run the builders that player/ registers with Engine.RegisterScene.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum SystemLanguage { English, Turkish, Unknown }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logHandler;

        /// <summary>One handler, as in Unity 4: a new registration replaces the last.</summary>
        public static void RegisterLogCallback(LogCallback handler) { logHandler = handler; }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }

        /// <summary>The folder the program runs from.</summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        /// <summary>Engine.Reset's folder, else $GAME_DATA_PATH, else ./.gamedata; made when first asked for.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Engine.persistentPathOverride;
                if (string.IsNullOrEmpty(path)) path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.CurrentDirectory, ".gamedata");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>Kept only: frames are stepped by the player, not by a clock.</summary>
        public static int targetFrameRate { get; set; } = -1;

        public static int loadedLevel { get { return Engine.loadedLevel; } }
        public static string loadedLevelName { get { return Engine.loadedLevelName; } }

        /// <summary>Loads at the end of this frame (at once between frames); an unregistered level logs an error.</summary>
        public static void LoadLevel(int index) { Engine.LoadLevel(index, null); }
        public static void LoadLevel(string name) { Engine.LoadLevel(-1, name); }

        /// <summary>Progress climbs over a few frames to 0.9 and waits there until allowSceneActivation is true.</summary>
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadLevelAsync(index, null); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.LoadLevelAsync(-1, levelName); }

        /// <summary>OnApplicationQuit to every live behaviour, PlayerPrefs saved, and the player stops.</summary>
        public static void Quit() { Engine.Quit(); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Engine.SceneEntry scene;
        internal int steps;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
