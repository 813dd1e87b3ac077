// The menu scene's sound (MenuScene.BuildSound): SoundManager with the SoundClipDatabase prefab and the menu
// music (SoundData.Build), and MenuSoundHandler, which the start, screen-opening and back buttons call as
// the editor wired them.
using UnityEngine;

namespace Player
{
    public static partial class MenuScene
    {
        static partial void BuildSound(GameObject sceneRoot)
        {
            SoundData.Build(sceneRoot, false, Vector3.zero);
            MenuSoundHandler sounds = Child(sceneRoot, "MenuSounds").AddComponent<MenuSoundHandler>();
            foreach (UIButton button in UIRoot.GetComponentsInChildren<UIButton>(true))
            {
                string name = button.gameObject.name;
                string play = name == "StartButton" ? "PlayPlayerLaunch" : name.EndsWith("Back") ? "PlayReturnSound"
                    : button.GetComponent<UIPlayTween>() != null ? "PlayButtonClickSound" : null;
                if (play != null) button.onClick.Insert(0, Call(sounds, play));
            }
        }
    }
}
