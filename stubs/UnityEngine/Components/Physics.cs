// Stands in for UnityEngine.Physics, RaycastHit, LayerMask, Collision, ContactPoint, ForceMode and
// RigidbodyConstraints: a plain collision world over the colliders' world bounding boxes. Rays use
// a slab test; each fixed step sends OnTriggerEnter/Exit and OnCollisionEnter for boxes that
// start or stop overlapping, and moves non-kinematic rigidbodies by their velocity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public ContactPoint[] contacts { get; set; }
        public Vector3 relativeVelocity { get; set; }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask() { ResetLayerNames(); }

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }

        /// <summary>-1 for a name no layer has.</summary>
        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        /// <summary>For player/: names a layer as a project's tag manager would.</summary>
        public static void SetLayerName(int layer, string layerName) { names[layer] = layerName; }

        /// <summary>Back to Unity's built-in layers only.</summary>
        public static void ResetLayerNames()
        {
            Array.Clear(names, 0, names.Length);
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Collider pairs whose boxes overlapped at the last fixed step.
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool hooked;

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.FixedStepped += FixedStep;
        }

        /// <summary>Forgets which colliders were touching (for a fresh world).</summary>
        public static void ClearContacts() { touching.Clear(); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, out hit);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Cast(origin, direction, 0f, maxDistance, layerMask, out hit);
        }

        /// <summary>
        /// Plain sweep: a ray from point1 along direction, over the capsule's own length along that
        /// direction plus maxDistance, against boxes grown by radius.
        /// </summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 dir = direction.normalized;
            float length = Mathf.Abs(Vector3.Dot(point2 - point1, dir));
            bool hit = Cast(point1, dir, radius, maxDistance + length, layerMask, out hitInfo);
            if (hit) hitInfo = new RaycastHit { collider = hitInfo.collider, point = hitInfo.point, distance = Mathf.Max(0f, hitInfo.distance - length) };
            return hit;
        }

        /// <summary>Nearest enabled collider on an active object in layerMask hit by the ray (boxes grown by grow).</summary>
        static bool Cast(Vector3 origin, Vector3 direction, float grow, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // The test runs against the collider's world bounding box, so a sphere, capsule or
                // rotated box is hit at the corners of its box. Unity tests against the real
                // shape.
                Bounds b = c.bounds;
                Vector3 min = b.min - Vector3.one * grow, max = b.max + Vector3.one * grow;
                float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Mathf.Abs(dir[i]) < 1e-8f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) miss = true;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > tEnter) tEnter = t1;
                    if (t2 < tExit) tExit = t2;
                    if (tEnter > tExit) miss = true;
                }
                // A ray that starts inside a box does not hit it, as in Unity.
                if (miss || tEnter < 0f || tEnter > maxDistance || tEnter >= best) continue;
                best = tEnter;
                hitInfo = new RaycastHit { collider = c, point = origin + dir * tEnter, distance = tEnter };
            }
            return hitInfo.collider != null;
        }

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                var c = (Collider)o;
                if (c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
            }
            return list;
        }

        static void FixedStep()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
                ((Rigidbody)o).Step(dt);

            List<Collider> colliders = LiveColliders();
            var bounds = new Bounds[colliders.Count];
            var bodies = new Rigidbody[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) { bounds[i] = colliders[i].bounds; bodies[i] = colliders[i].attachedRigidbody; }

            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Contacts need a rigidbody, and colliders of one body do not meet each other.
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && (object)bodies[i] == bodies[j]) continue;
                    if (!Overlap(bounds[i], bounds[j])) continue;
                    var pair = (colliders[i], colliders[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add((i, j));
                }
            var before = touching;
            touching = now;

            foreach (var (i, j) in entered)
            {
                Collider a = colliders[i], b = colliders[j];
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                }
                else if ((bodies[i] != null && !bodies[i].isKinematic) || (bodies[j] != null && !bodies[j].isKinematic))
                {
                    Vector3 va = bodies[i] != null ? bodies[i].velocity : Vector3.zero;
                    Vector3 vb = bodies[j] != null ? bodies[j].velocity : Vector3.zero;
                    // There is one contact at the centre of the two boxes' overlap and no normal.
                    // Unity reports the actual contact points of the shapes.
                    var contacts = new[] { new ContactPoint { point = Middle(bounds[i], bounds[j]) } };
                    Send(a, "OnCollisionEnter", new Collision { collider = b, contacts = contacts, relativeVelocity = vb - va });
                    Send(b, "OnCollisionEnter", new Collision { collider = a, contacts = contacts, relativeVelocity = va - vb });
                }
            }

            // Only trigger pairs get an exit message. No OnCollisionExit, OnCollisionStay or
            // OnTriggerStay is ever sent by this stub, while Unity sends all of them.
            foreach (var (a, b) in before)
            {
                if (now.Contains((a, b)) || a == null || b == null) continue;
                if (!(a.isTrigger || b.isTrigger)) continue;
                if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Send(a, "OnTriggerExit", b);
                Send(b, "OnTriggerExit", a);
            }
        }

        /// <summary>To the collider's object, and to its rigidbody's object when that is another one.</summary>
        static void Send(Collider to, string message, object arg)
        {
            if (to == null) return;
            GameObject go = to.gameObject;
            Rigidbody body = to.attachedRigidbody;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        /// <summary>Centre of the overlap of two boxes.</summary>
        static Vector3 Middle(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return new Vector3(
                (Mathf.Max(amin.x, bmin.x) + Mathf.Min(amax.x, bmax.x)) / 2f,
                (Mathf.Max(amin.y, bmin.y) + Mathf.Min(amax.y, bmax.y)) / 2f,
                (Mathf.Max(amin.z, bmin.z) + Mathf.Min(amax.z, bmax.z)) / 2f);
        }
    }
}
