// Stands in for the legacy UnityEngine.Animation, AnimationState, AnimationClip, PlayMode,
// QueueMode and WrapMode. Nothing is sampled: each state keeps its time, which runs on scaled time
// while it plays; a clip that does not loop stops after its length (1 s unless player/ gives one).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public AnimationClip() { length = 1f; frameRate = 60f; }

        /// <summary>For player/: a named placeholder clip of the given length.</summary>
        public AnimationClip(string name, float length) : this() { this.name = name; this.length = length; }

        public float length { get; set; }
        public float frameRate { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal bool queued;

        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        /// <summary>A state plays while enabled.</summary>
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get { return clip.length; } }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        // Clips are set up once and shared by copies made with Instantiate; states are per instance.
        List<AnimationClip> clips = new List<AnimationClip>();
        States live;

        class States
        {
            public Animation owner;
            public List<AnimationState> list = new List<AnimationState>();
        }

        static Animation()
        {
            Engine.FrameEnded += TickAll;
        }

        /// <summary>The default clip.</summary>
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] { get { return Find(name, false); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            var copy = new AnimationClip(newName, clip.length) { frameRate = clip.frameRate, wrapMode = clip.wrapMode };
            clips.Add(copy);
        }

        public AnimationClip GetClip(string name) { return clips.Find(c => c.name == name); }

        public bool isPlaying { get { return Live.list.Exists(s => s.enabled); } }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name, false);
            return s != null && s.enabled;
        }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(PlayMode mode) { return Play(); }

        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = Find(animation, true);
            foreach (AnimationState other in Live.list)
                if (other != s) { other.enabled = false; other.time = 0f; other.queued = false; }
            s.enabled = true;
            s.time = 0f;
            s.queued = false;
            return true;
        }

        /// <summary>PlayNow plays at once; CompleteOthers waits until nothing else plays.</summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
            else Find(animation, true).queued = true;
            return Find(animation, true);
        }

        /// <summary>No blending: plays the state unless it is already playing.</summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (!IsPlaying(animation)) Play(animation, mode);
        }

        public void Rewind() { foreach (AnimationState s in Live.list) s.time = 0f; }

        public void Stop() { foreach (AnimationState s in Live.list) { s.enabled = false; s.time = 0f; s.queued = false; } }

        public IEnumerator GetEnumerator() { return Live.list.ToArray().GetEnumerator(); }

        States Live
        {
            get
            {
                if (live == null || live.owner != (object)this) live = new States { owner = this };
                return live;
            }
        }

        /// <summary>The state of that name; with make, made from the clip of that name (or a 1 s placeholder).</summary>
        AnimationState Find(string name, bool make)
        {
            AnimationState s = Live.list.Find(x => x.name == name);
            if (s != null || !make) return s;
            AnimationClip c = GetClip(name) ?? (clip != null && clip.name == name ? clip : new AnimationClip(name, 1f));
            s = new AnimationState { clip = c, name = name };
            Live.list.Add(s);
            return s;
        }

        static void TickAll()
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(Animation)))
            {
                var a = (Animation)o;
                if (a.enabled && a.gameObject.activeInHierarchy) a.Tick(Time.deltaTime);
            }
        }

        void Tick(float dt)
        {
            bool ended = false;
            foreach (AnimationState s in Live.list)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                if (s.time < s.length) continue;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip.wrapMode;
                if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && s.length > 0f) s.time %= s.length;
                else if (mode == WrapMode.ClampForever) s.time = s.length;
                else { s.enabled = false; s.time = 0f; ended = true; }
            }
            if (ended && !isPlaying)
            {
                AnimationState next = Live.list.Find(x => x.queued);
                if (next != null) Play(next.name);
            }
        }
    }
}
