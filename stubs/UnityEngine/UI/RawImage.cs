// Stands in for UnityEngine.UI.RawImage: a UI component that only keeps the texture it shows.
namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }
    }
}
