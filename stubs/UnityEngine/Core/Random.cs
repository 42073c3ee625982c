// Stand-in for Unity's Random, not Unity's own code.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>A number from 0 to 1.</summary>
        public static float value { get { return (float)generator.NextDouble(); } }

        /// <summary>A number from min to max.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>A whole number from min up to max, max excluded (min when they are equal).</summary>
        public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
    }
}
