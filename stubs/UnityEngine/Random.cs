// Stand-in for the engine's Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static int seed
        {
            set { rng = new System.Random(value); }
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // Never yields max, unlike Unity's inclusive float Range.
            return min + (float)rng.NextDouble() * (max - min);
        }
    }
}
