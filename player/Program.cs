// The start: plays the part Unity plays on a phone. It registers the scene builders, loads scene 0,
// then reads commands from standard input, one a line, and runs the frame loop between them
// (see Commands.cs). End of input quits as `quit` does.
using System;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            RegisterScenes();
            Application.LoadLevel(0);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                Commands.Run(line);
            }
            if (!Engine.QuitRequested) Application.Quit();
            return 0;
        }

        /// <summary>The scenes of the build, by index and name: one line here and one file in Scenes/ per scene.</summary>
        public static void RegisterScenes()
        {
            Engine.RegisterScene(0, "Splash", SplashScene.Build);
            Engine.RegisterScene(1, SceneNames.Initial, InitialScene.Build);
            Engine.RegisterScene(2, SceneNames.Menu, MenuScene.Build);
            Engine.RegisterScene(3, SceneNames.Action, ActionScene.Build);
            // The scenes SceneLoader loads by name are registered here by their builders.
            DebugScenes.Register();
        }
    }
}
