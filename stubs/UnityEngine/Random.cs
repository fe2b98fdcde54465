// Stand-in for the engine's UnityEngine.Random (not the engine's code): one generator, seeded from GAME_RANDOM_SEED
// when that is set (a whole number, or any text, which is hashed), so runs can repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly object gate = new object();
        static readonly System.Random rng = NewGenerator();

        static System.Random NewGenerator()
        {
            string seed = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
            if (string.IsNullOrWhiteSpace(seed)) return new System.Random();
            if (int.TryParse(seed.Trim(), out int n)) return new System.Random(n);
            int h = 17;
            foreach (char c in seed) h = unchecked(h * 31 + c);
            return new System.Random(h);
        }

        /// <summary>A whole number from min up to but not including max; min itself when they are equal. With max
        /// below min it is above max and up to min.</summary>
        public static int Range(int min, int max)
        {
            lock (gate)
            {
                if (min == max) return min;
                if (min < max) return (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
                return (int)(min - (long)(rng.NextDouble() * ((long)min - max)));
            }
        }

        /// <summary>A number from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            lock (gate)
            {
                double t = rng.Next(0, (1 << 24) + 1) / (double)(1 << 24);
                return (float)(min + (max - min) * t);
            }
        }

        [Obsolete("Use Random.Range instead")]
        public static int RandomRange(int min, int max) => Range(min, max);
    }
}
