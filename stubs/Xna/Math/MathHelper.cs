/*
 * Stand-in for XNA Framework 3.1: MathHelper.
 * Real float arithmetic: the constants and the scalar helpers the game calls.
 */
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Common math constants and scalar helpers.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// The value of pi.
        /// </summary>
        public const float Pi = (float)Math.PI;

        /// <summary>
        /// The value of pi times two.
        /// </summary>
        public const float TwoPi = (float)(Math.PI * 2.0);

        /// <summary>
        /// The value of pi divided by two.
        /// </summary>
        public const float PiOver2 = (float)(Math.PI / 2.0);

        /// <summary>
        /// The value of pi divided by four.
        /// </summary>
        public const float PiOver4 = (float)(Math.PI / 4.0);

        /// <summary>
        /// Restricts a value to the range [min, max].
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            value = (value > max) ? max : value;
            value = (value < min) ? min : value;
            return value;
        }
    }
}
