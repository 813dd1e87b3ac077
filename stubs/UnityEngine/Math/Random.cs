// Stands in for UnityEngine.Random: a seeded xorshift generator. It starts from a fixed seed, so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // Fixed start seed (any constant works; none is shown by the code).
        internal const int DefaultSeed = 12345;

        private static int s_Seed;
        private static uint s_X, s_Y, s_Z, s_W;

        static Random() { seed = DefaultSeed; }

        /// <summary>Setting the seed restarts the sequence.</summary>
        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_X = (uint)value;
                s_Y = s_X * 1812433253u + 1u;
                s_Z = s_Y * 1812433253u + 1u;
                s_W = s_Z * 1812433253u + 1u;
                if ((s_X | s_Y | s_Z | s_W) == 0u) s_W = 1u;
            }
        }

        private static uint Next()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y;
            s_Y = s_Z;
            s_Z = s_W;
            s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
            return s_W;
        }

        /// <summary>0..1, both ends included.</summary>
        public static float value { get { return (Next() & 0x7FFFFFu) / (float)0x7FFFFF; } }

        /// <summary>min..max, both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>min..max-1 (max excluded); min when max is not above min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return (int)(min + (long)(Next() % (uint)((long)max - min)));
        }
    }
}
