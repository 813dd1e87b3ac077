// Stands in for UnityEngine.Animator and AnimatorStateInfo. No clips play: an Animator keeps its
// parameters and one current state name per layer, and runs what player/ sets up for it in place
// of a controller asset: events (SendMessage to its object) and state changes, each started when a
// parameter is set to a value or a state is entered, after a delay of scaled animator time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string layerName;
        internal string stateName;

        /// <summary>Animator.StringToHash of the state's short name.</summary>
        public int nameHash { get; internal set; }

        /// <summary>True for the state's short name or its "Layer.State" path.</summary>
        public bool IsName(string name) { return name == stateName || name == layerName + "." + stateName; }
    }

    public class Animator : Behaviour
    {
        // What player/ sets up: shared with copies made by Instantiate, like a controller asset.
        string[] layerNames = { "Base Layer" };
        string[] defaultStates = { "Default" };
        List<Rule> rules = new List<Rule>();

        // Per-instance running state; a copy made by Instantiate starts afresh (see Live).
        Running live;

        class Rule
        {
            public int parameter;     // hash, or 0 for a state rule
            public object value;      // null: any value
            public int layer = -1;    // state rule: layer and state it waits for
            public string fromState;
            public float delay;
            public string method;     // event: message to send with argument
            public object argument;
            public int toLayer;       // state change: layer and new state
            public string toState;
        }

        class Pending { public Rule rule; public float left; }

        class Running
        {
            public Animator owner;
            public Dictionary<int, object> parameters = new Dictionary<int, object>();
            public List<Pending> pending = new List<Pending>();
            public string[] states;
        }

        static Animator()
        {
            Engine.FrameEnded += TickAll;
        }

        public float speed { get; set; } = 1f;

        public int layerCount { get { return layerNames.Length; } }

        public string GetLayerName(int layerIndex) { return layerNames[layerIndex]; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = Live.states[layerIndex];
            return new AnimatorStateInfo { layerName = layerNames[layerIndex], stateName = state, nameHash = StringToHash(state) };
        }

        /// <summary>A fixed, repeatable hash of the name (FNV-1a).</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public void SetBool(string name, bool value) { Set(StringToHash(name), value); }
        public void SetBool(int id, bool value) { Set(id, value); }
        public void SetFloat(string name, float value) { Set(StringToHash(name), value); }
        public void SetFloat(int id, float value) { Set(id, value); }
        public void SetInteger(string name, int value) { Set(StringToHash(name), value); }
        public void SetInteger(int id, int value) { Set(id, value); }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { object v = Get(id); return v == null ? 0f : Convert.ToSingle(v); }

        /// <summary>Makes stateName the current state of the layer at once.</summary>
        public void Play(string stateName, int layer = 0) { Enter(layer, stateName); }

        // ---- set-up API for player/ ----

        /// <summary>Names the layers (layer 0 first); each starts in state "Default".</summary>
        public void SetLayers(params string[] names)
        {
            layerNames = (string[])names.Clone();
            defaultStates = new string[names.Length];
            for (int i = 0; i < names.Length; i++) defaultStates[i] = "Default";
            live = null;
        }

        /// <summary>The state a layer is in when the Animator starts (and now).</summary>
        public void SetDefaultState(int layer, string stateName)
        {
            defaultStates[layer] = stateName;
            if (HasLive()) Enter(layer, stateName);
        }

        /// <summary>
        /// Each time `parameter` is set to `value` (null: any value), after `delay` seconds of scaled
        /// time SendMessage(methodName[, argument]) on this object. While one is waiting, setting the
        /// parameter again does not start another.
        /// </summary>
        public void AddParameterEvent(string parameter, object value, float delay, string methodName, object argument = null)
        {
            rules.Add(new Rule { parameter = StringToHash(parameter), value = value, delay = delay, method = methodName, argument = argument });
        }

        /// <summary>As AddParameterEvent, but the layer goes to state `stateName`.</summary>
        public void AddParameterTransition(string parameter, object value, float delay, int layer, string stateName)
        {
            rules.Add(new Rule { parameter = StringToHash(parameter), value = value, delay = delay, toLayer = layer, toState = stateName });
        }

        /// <summary>`delay` seconds after the layer enters `fromState`, it goes to `toState`.</summary>
        public void AddStateTransition(int layer, string fromState, float delay, string toState)
        {
            AddStateRule(new Rule { layer = layer, fromState = fromState, delay = delay, toLayer = layer, toState = toState });
        }

        void AddStateRule(Rule r)
        {
            rules.Add(r);
            if (HasLive() && live.states[r.layer] == r.fromState) Begin(r);
        }

        // ---- running ----

        Running Live
        {
            get
            {
                if (live == null || live.owner != (object)this)
                {
                    live = new Running { owner = this, states = (string[])defaultStates.Clone() };
                    for (int layer = 0; layer < live.states.Length; layer++) Enter(layer, live.states[layer]);
                }
                return live;
            }
        }

        /// <summary>Whether this instance has running state yet.</summary>
        bool HasLive() { return live != null && live.owner == (object)this; }

        object Get(int id)
        {
            object v;
            return Live.parameters.TryGetValue(id, out v) ? v : null;
        }

        void Set(int id, object value)
        {
            Live.parameters[id] = value;
            foreach (Rule r in rules)
                if (r.layer < 0 && r.parameter == id && (r.value == null || Same(r.value, value))) Begin(r);
        }

        void Enter(int layer, string state)
        {
            Live.states[layer] = state;
            foreach (Rule r in rules)
                if (r.layer == layer && r.fromState == state) Begin(r);
        }

        void Begin(Rule r)
        {
            foreach (Pending p in Live.pending)
                if (p.rule == r) return;
            Live.pending.Add(new Pending { rule = r, left = r.delay });
        }

        static bool Same(object a, object b)
        {
            try { return Convert.ToDouble(a) == Convert.ToDouble(b); }
            catch (Exception) { return Equals(a, b); }
        }

        static void TickAll()
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(Animator)))
            {
                var a = (Animator)o;
                if (a.enabled && a.gameObject.activeInHierarchy) a.Tick(Time.deltaTime * a.speed);
            }
        }

        void Tick(float dt)
        {
            Running run = Live;
            if (run.pending.Count == 0) return;
            foreach (Pending p in run.pending.ToArray())
            {
                p.left -= dt;
                if (p.left > 0f) continue;
                run.pending.Remove(p);
                Rule r = p.rule;
                if (r.layer >= 0 && run.states[r.layer] != r.fromState) continue;   // the layer has left that state
                if (r.method != null)
                {
                    if (r.argument != null) gameObject.SendMessage(r.method, r.argument);
                    else gameObject.SendMessage(r.method);
                }
                else Enter(r.toLayer, r.toState);
            }
        }
    }
}
