/*
 * Stand-in for XNA Framework 3.1: Viewport, the rectangle of the render target that drawing goes
 * to, with its depth range. Plain values; nothing is clipped since nothing is drawn.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The area of the render target drawn into.
    /// </summary>
    public struct Viewport
    {
        private int x;
        private int width;
        private int height;
        private float minDepth;
        private float maxDepth;

        /// <summary>
        /// Left edge in pixels.
        /// </summary>
        public int X
        {
            get { return x; }
            set { x = value; }
        }

        /// <summary>
        /// Width in pixels.
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Nearest depth value.
        /// </summary>
        public float MinDepth
        {
            get { return minDepth; }
            set { minDepth = value; }
        }

        /// <summary>
        /// Farthest depth value.
        /// </summary>
        public float MaxDepth
        {
            get { return maxDepth; }
            set { maxDepth = value; }
        }
    }
}
