using System;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// The game's own random numbers, apart from Unity's seeded ones.
    /// </summary>
    public static class CRandom
    {
        private static readonly Random Random = new Random();

        /// <summary>
        /// From 0 to max, max excluded.
        /// </summary>
        public static int GetRandom(int max)
        {
            return Random.Next(max);
        }

        /// <summary>
        /// From min to max, max excluded.
        /// </summary>
        public static int GetRandom(int min, int max)
        {
            return Random.Next(min, max);
        }

        public static bool Chance(float percent)
        {
            return Random.NextDouble() * 100 < percent;
        }
    }
}
