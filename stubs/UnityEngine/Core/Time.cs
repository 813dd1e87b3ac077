// Stands in for UnityEngine.Time on a fixed step so runs repeat: every frame is 1/60 s of unscaled
// time; scaled time advances by that times timeScale; FixedUpdate runs every fixedDeltaTime of scaled time.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 1f / 60f;   // not Unity's: the fixed length of one frame, for the player

        internal static double now;           // scaled time at the start of this frame
        internal static double unscaledNow;
        internal static double fixedNow;      // scaled time the next FixedUpdate is due
        internal static double levelLoadNow;  // scaled time the last level was loaded
        static float delta;
        static int frames;
        static float scale = 1f;

        internal static void BeginFrame()
        {
            delta = Step * scale;
            if (frames > 0)
            {
                now += delta;
                unscaledNow += Step;
            }
            frames++;
        }

        internal static void Reset()
        {
            now = unscaledNow = fixedNow = levelLoadNow = 0;
            delta = 0f;
            frames = 0;
            scale = 1f;
            fixedDeltaTime = 0.02f;
        }

        /// <summary>Scaled seconds since the first frame (which runs at 0).</summary>
        public static float time { get { return (float)now; } }

        /// <summary>Scaled seconds since the last level was loaded.</summary>
        public static float timeSinceLevelLoad { get { return (float)(now - levelLoadNow); } }

        /// <summary>Scaled seconds of this frame; fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : delta; } }

        /// <summary>Unscaled seconds since the first frame: advances 1/60 s a frame, not with the clock.</summary>
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }

        public static int frameCount { get { return frames; } }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }
    }
}
