// The names a build's scenes and UI roots go by: SceneLoader's inspector strings, as the editor scene set them.
namespace Player
{
    public static class SceneNames
    {
        public const string Initial = "Initial";
        public const string Menu = "MainMenu";
        public const string Action = "GamePlay";
        /// <summary>The menu scene's UI root, destroyed by SceneLoader when the run is ready to launch.</summary>
        public const string MenuUI = "UI Root (2D)Menu";
        /// <summary>The action scene's UI root (Store finds ReviveScreen on it), destroyed on the way back.</summary>
        public const string ActionUI = "UI Root (2D)HUD";
    }
}
