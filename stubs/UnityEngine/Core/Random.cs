// Stand-in for the Unity engine (UnityEngine.Random): a seeded System.Random.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Unity seeds randomly at startup, while here each run starts from seed 0.
        /// </summary>
        internal static System.Random s_random = new System.Random(0);

        public static void InitState(int seed)
        {
            s_random = new System.Random(seed);
        }

        public static float value
        {
            get { return (float)s_random.NextDouble(); }
        }

        public static int Range(int min, int max)
        {
            return max > min ? s_random.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)s_random.NextDouble();
        }
    }
}
