// Scene 0 "Splash", as the editor scene held it: the Splash component with its background RawImage and
// the logo texture it swaps in after 2 s; after 4 s it loads scene 1. Art is blank named placeholders.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class SplashScene
    {
        public static void Build()
        {
            GameObject root = new GameObject("Splash");
            GameObject background = new GameObject("Background");
            background.transform.parent = root.transform;
            RawImage bkg = background.AddComponent<RawImage>();
            bkg.texture = new Texture { name = "splash" };
            background.AddComponent<TextureLog>().image = bkg;

            Splash splash = root.AddComponent<Splash>();
            splash.bkg = bkg;
            splash.logo = new Texture { name = "logo" };
        }
    }
}
