// Stand-in for the Unity engine: Random over System.Random.
namespace UnityEngine
{
    public sealed class Random
    {
        static System.Random s_rng = new System.Random();

        // Max is exclusive for ints (min when the range is empty), inclusive for floats.
        public static int Range(int min, int max) => min < max ? s_rng.Next(min, max) : min > max ? s_rng.Next(max + 1, min + 1) : min;
        public static float Range(float min, float max) => min + (max - min) * (float)s_rng.NextDouble();
        public static int RandomRange(int min, int max) => Range(min, max);
        public static float RandomRange(float min, float max) => Range(min, max);
    }
}
