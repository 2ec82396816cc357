// Stand-in for UnityEngine.Random (Unity engine): seeded pseudo-random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Int overload: max is exclusive (returns min when max <= min).
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);

        // Float overload: both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            double u = rng.Next(0, 1 << 24) / (double)((1 << 24) - 1);
            return (float)(minInclusive + (maxInclusive - minInclusive) * u);
        }

    }
}
