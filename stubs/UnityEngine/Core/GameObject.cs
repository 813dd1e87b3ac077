// Stands in for UnityEngine.GameObject: a named holder of components with a Transform, active state,
// tag and layer. SetActive and AddComponent run Awake/OnEnable/OnDisable through the Engine driver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isAsset;      // root of a prefab made by Engine.CreatePrefab: never runs, never found
        internal bool keepOnLoad;   // DontDestroyOnLoad
        readonly Transform tf;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tf = new Transform();
            Attach(tf);
            Engine.Register(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.Register(c);
        }

        public Transform transform { get { return tf; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tf; t != null; t = t.parentTf)
                    if (!t.go.activeFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.Sync(this);
        }

        /// <summary>
        /// Any string is accepted as a tag here. Unity raises an error when a tag is set that is
        /// not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// No range check is made here. Unity reports an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Only the strings are compared here. Unity reports an error when asked to compare against
        /// a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        // ---- components ----

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T found) list.Add(found);
            return list.ToArray();
        }

        /// <summary>Depth first over this object and its children; only active objects count.</summary>
        public Component GetComponentInChildren(Type type)
        {
            List<Component> list = new List<Component>();
            Collect(type, false, list, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            Collect(type, includeInactive, list, false);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            Collect(typeof(T), includeInactive, list, false);
            T[] result = new T[list.Count];
            for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
            return result;
        }

        bool Collect(Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (includeInactive || activeInHierarchy)
            {
                foreach (Component c in components)
                {
                    if (!type.IsInstanceOfType(c)) continue;
                    list.Add(c);
                    if (firstOnly) return true;
                }
            }
            foreach (Transform child in tf.children.ToArray())
                if (child.go.Collect(type, includeInactive, list, firstOnly)) return true;
            return false;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds the component (and those its [RequireComponent] names); Awake and OnEnable run at once when the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in req.types)
                    if (t != null && t != typeof(Transform) && GetComponent(t) == null) AddComponent(t);
            Component c = Cloner.Create(componentType) as Component;
            if (c == null) throw new ArgumentException("AddComponent: " + componentType + " is not a Component");
            Attach(c);
            Engine.SyncComponent(c);
            return c;
        }

        // ---- messages ----

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options); }

        /// <summary>Animation clips are not played by this stand-in: sampling a pose does nothing.</summary>
        public void SampleAnimation(AnimationClip clip, float time) { }

        // ---- shortcuts of Unity 4 ----

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        // ---- searches ----

        /// <summary>The first active object with this name; "a/b/c" is a path from a root object.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.AllGameObjects)
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (parts.Length == 1) return go;
                if (go.transform.parentTf != null) continue;
                Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
    }
}
