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
        private int y;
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
        /// Top edge in pixels.
        /// </summary>
        public int Y
        {
            get { return y; }
            set { y = value; }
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

        /// <summary>
        /// Width divided by height (0 when the height is 0).
        /// </summary>
        public float AspectRatio
        {
            get
            {
                if (height == 0)
                    return 0;
                return (float)width / (float)height;
            }
        }
    }
}
