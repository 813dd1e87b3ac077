// Stands in for UnityEngine.AudioSource, AudioClip, AudioListener and AudioSettings. No sound is
// made: a source keeps its settings and a play position on the audio clock (AudioSettings.dspTime,
// which is unscaled time, as audio ignores Time.timeScale); a source that does not loop stops
// playing when its clip has run out.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { frequency = 44100; }

        /// <summary>For player/: a named silent placeholder of the given length in seconds.</summary>
        public AudioClip(string name, float length) : this() { this.name = name; this.length = length; }

        public float length { get; set; }
        public int frequency { get; set; }
    }

    /// <summary>A component (the ears) whose volume and pause are global.</summary>
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public static class AudioSettings
    {
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
    }

    public class AudioSource : Behaviour
    {
        AudioClip current;   // the clip being played
        bool playing, paused;
        double startDsp;     // audio clock time at which position `offset` plays
        float offset;        // play position in seconds at startDsp (while stopped or paused: where play resumes)

        /// <summary>Setting another clip stops the source.</summary>
        public AudioClip clip
        {
            get { return current; }
            set { if (value != current) { current = value; playing = paused = false; offset = 0f; } }
        }

        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float pan { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerVolume { get; set; }

        /// <summary>True from Play or PlayScheduled (even before a scheduled start) until stopped, paused or run out.</summary>
        public bool isPlaying
        {
            get
            {
                if (playing && !paused && (current == null || (!loop && Position() >= current.length)))
                {
                    playing = false;
                    offset = 0f;
                }
                return playing && !paused;
            }
        }

        /// <summary>Play position in seconds.</summary>
        public float time
        {
            get
            {
                if (!playing || paused || current == null) return offset;
                float p = Position();
                return loop && current.length > 0f ? p % current.length : Mathf.Min(p, current.length);
            }
            set
            {
                offset = value;
                if (playing && !paused && AudioSettings.dspTime > startDsp) startDsp = AudioSettings.dspTime;
            }
        }

        public int timeSamples
        {
            get { return current != null ? (int)(time * current.frequency) : 0; }
            set { time = current != null && current.frequency > 0 ? (float)value / current.frequency : 0f; }
        }

        /// <summary>Resumes a paused source; otherwise plays from the start (or from a position set while stopped).</summary>
        public void Play()
        {
            if (playing && !paused) offset = 0f;
            PlayScheduled(AudioSettings.dspTime);
        }

        public void PlayScheduled(double time)
        {
            playing = current != null;
            paused = false;
            startDsp = time;
        }

        public void Stop() { playing = paused = false; offset = 0f; }

        public void Pause()
        {
            if (!isPlaying) return;
            offset = time;
            paused = true;
        }

        float Position()
        {
            double now = AudioSettings.dspTime;
            return now < startDsp ? offset : offset + (float)(now - startDsp);
        }
    }
}
