/*
 * Stand-in for XNA Framework 3.1: PlayerIndex, which names the four controller slots.
 */
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// One of the four controller slots.
    /// </summary>
    public enum PlayerIndex
    {
        /// <summary>
        /// The first controller.
        /// </summary>
        One = 0,

        /// <summary>
        /// The second controller.
        /// </summary>
        Two = 1,

        /// <summary>
        /// The third controller.
        /// </summary>
        Three = 2,

        /// <summary>
        /// The fourth controller.
        /// </summary>
        Four = 3
    }
}
