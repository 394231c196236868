// Stand-in for UnityEngine.Random (Unity engine static class): seedable random numbers backed by System.Random, only the members the game calls.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // In [0, 1], both ends included as in Unity.
        public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

        // Float range includes both ends.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Int range excludes max; with max < min it gives (max, min], and min when they are equal, as in Unity.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return (int)(minInclusive + (long)(rng.NextDouble() * ((long)maxExclusive - minInclusive)));
            if (minInclusive > maxExclusive) return (int)(minInclusive - (long)(rng.NextDouble() * ((long)minInclusive - maxExclusive)));
            return minInclusive;
        }

        public static float RandomRange(float min, float max) { return Range(min, max); }
        public static int RandomRange(int min, int max) { return Range(min, max); }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                double phi = rng.NextDouble() * 2.0 * System.Math.PI;
                float r = (float)System.Math.Sqrt(System.Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)System.Math.Cos(phi), r * (float)System.Math.Sin(phi), z);
            }
        }
    }
}
