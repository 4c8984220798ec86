// Plain stand-in of the Unity engine (not the engine): random numbers.
namespace UnityEngine
{
    /// <summary>
    /// Random numbers from one generator, seeded the same at every Engine.Reset so runs repeat.
    /// </summary>
    public static class Random
    {
        static System.Random generator = new System.Random(0);

        internal static void Reset()
        {
            generator = new System.Random(0);
        }

        /// <summary>
        /// A float from min up to max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        /// <summary>
        /// An int from min up to max, max excluded (min when max is not above it).
        /// </summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return generator.Next(min, max);
        }
    }
}
