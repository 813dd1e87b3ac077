// Stands in for UnityEngine.Collider, BoxCollider, SphereCollider and CapsuleCollider: shapes kept
// as numbers; bounds is the world box around the shape's local box as the transform places it.
namespace UnityEngine
{
    public class Collider : Component
    {
        static Collider() { Physics.Hook(); }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        /// <summary>World axis-aligned box around the shape's eight local corners.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 c, size;
                LocalBox(out c, out size);
                Vector3 e = size * 0.5f;
                Transform t = transform;
                Vector3 first = t.TransformPoint(c - e);
                Bounds b = new Bounds(first, Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
                return b;
            }
        }

        /// <summary>The shape's box in local space; a bare Collider is a unit cube.</summary>
        protected virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        protected override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        protected override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (2f * radius); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>Axis of the capsule: 0 x, 1 y, 2 z.</summary>
        public int direction { get; set; } = 1;

        protected override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = Vector3.one * (2f * radius);
            s[direction] = Mathf.Max(height, 2f * radius);
        }
    }
}
