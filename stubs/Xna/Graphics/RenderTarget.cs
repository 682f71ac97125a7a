/*
 * Stand-in for XNA Framework 3.1: RenderTarget, the base of render targets. It keeps the size
 * and format it was created with.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Base class of render targets.
    /// </summary>
    public abstract class RenderTarget : GraphicsResource
    {
        private int width;
        private int height;
        private SurfaceFormat format;

        internal RenderTarget(GraphicsDevice graphicsDevice, int width, int height, SurfaceFormat format)
            : base(graphicsDevice)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        /// <summary>
        /// Width in pixels.
        /// </summary>
        public int Width
        {
            get { return width; }
        }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public int Height
        {
            get { return height; }
        }

        /// <summary>
        /// Pixel format.
        /// </summary>
        public SurfaceFormat Format
        {
            get { return format; }
        }
    }
}
