/*
 * Constants for angle conversions.
 */
namespace Pelravo.Helpers
{
    class EngineMath
    {
        /// <summary>
        /// Degrees in a full turn; an angle divided by this and scaled by 2 pi is in radians.
        /// </summary>
        public const float DegreesInACircle = 360.0f;
    }
}
