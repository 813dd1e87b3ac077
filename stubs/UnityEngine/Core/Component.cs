// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour. Their messages (Awake, OnEnable,
// Start, Update...) are found by reflection and run by the Engine driver; the engine state lives here.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;       // Awake has run
        internal bool onEnabled;    // OnEnable has run and OnDisable has not since
        internal bool started;      // Start has run (Update and the rest run only after it)

        public Component() { }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go != null ? go.transform : null; } }

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set { if (go != null) go.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string tag) { return go.tag == tag; }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Animation animation { get { return go.animation; } }
        public Camera camera { get { return go.camera; } }
        public ParticleSystem particleSystem { get { return go.particleSystem; } }
        public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
        public AudioSource audio { get { return go.audio; } }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        /// <summary>Turning it on or off on an active object runs OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.SyncComponent(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield, then on from frame to frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.StartCoroutine(this, routine); }

        /// <summary>Calls the named method (any access, no parameters) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) { Scheduler.Invoke(this, methodName, time); }
    }
}
