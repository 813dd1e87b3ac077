// Player-side stand-in for seeing the screen change: logs when the RawImage it watches shows another
// texture (nothing is drawn in this build).
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class TextureLog : MonoBehaviour
    {
        public RawImage image;
        Texture shown;

        void Start() { shown = image.texture; }

        void LateUpdate()
        {
            if (image.texture == shown) return;
            shown = image.texture;
            Debug.Log("screen: " + name + " shows texture '" + (shown != null ? shown.name : "none") + "' at " + Time.time.ToString("0.00") + " s");
        }
    }
}
