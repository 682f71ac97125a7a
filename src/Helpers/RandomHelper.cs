/*
 * Random numbers for particles, backgrounds and the sketch jitter, from one shared generator.
 */
using System;

namespace Pelravo.Helpers
{
    class RandomHelper
    {
        /// <summary>
        /// One generator for the whole game, so values drawn in the same tick still differ.
        /// </summary>
        static Random random = new Random();

        /// <summary>
        /// A random float from min up to max.
        /// </summary>
        public static float GetRandomFloat(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>
        /// A random int from 0 up to but not including max, so 3 gives 0, 1 or 2.
        /// </summary>
        public static int GetRandomInt(int max)
        {
            return random.Next(max);
        }
    }
}
