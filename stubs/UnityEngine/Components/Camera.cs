// Stands in for UnityEngine.Camera: nothing is drawn; it keeps its settings and maps between
// screen (pixels over Screen.width x Screen.height, origin bottom left) and world with pinhole
// (or orthographic) maths from its transform.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? aspectSet;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }

        /// <summary>Width over height: the screen's unless set.</summary>
        public float aspect
        {
            get { return aspectSet ?? (Screen.height > 0 ? (float)Screen.width / Screen.height : 1f); }
            set { aspectSet = value; }
        }

        /// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
                {
                    var c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = ViewAt(position, nearClipPlane);
            Vector3 dir = orthographic ? Vector3.forward : local;
            return new Ray(transform.position + transform.rotation * local, transform.rotation * dir);
        }

        /// <summary>position.z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * ViewAt(position, position.z);
        }

        /// <summary>Pixels, with z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            float nx = halfW != 0f ? local.x / halfW : 0f, ny = halfH != 0f ? local.y / halfH : 0f;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }

        /// <summary>Camera-space point under a screen position, `depth` in front of the camera.</summary>
        Vector3 ViewAt(Vector3 screen, float depth)
        {
            float nx = Screen.width > 0 ? screen.x / Screen.width * 2f - 1f : 0f;
            float ny = Screen.height > 0 ? screen.y / Screen.height * 2f - 1f : 0f;
            float halfH = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(nx * halfH * aspect, ny * halfH, depth);
        }
    }
}
