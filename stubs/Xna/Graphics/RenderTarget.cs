/*
 * Stand-in for XNA Framework 3.1: RenderTarget, the base of render targets. It keeps the size,
 * format, multisampling and usage it was created with.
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
        private MultiSampleType multiSampleType;
        private int multiSampleQuality;
        private RenderTargetUsage renderTargetUsage;

        internal RenderTarget(GraphicsDevice graphicsDevice, int width, int height, SurfaceFormat format,
            MultiSampleType multiSampleType, int multiSampleQuality, RenderTargetUsage usage)
            : base(graphicsDevice)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            this.multiSampleType = multiSampleType;
            this.multiSampleQuality = multiSampleQuality;
            this.renderTargetUsage = usage;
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

        /// <summary>
        /// Multisampling type.
        /// </summary>
        public MultiSampleType MultiSampleType
        {
            get { return multiSampleType; }
        }

        /// <summary>
        /// Multisampling quality level.
        /// </summary>
        public int MultiSampleQuality
        {
            get { return multiSampleQuality; }
        }

        /// <summary>
        /// What happens to the contents when another target is set.
        /// </summary>
        public RenderTargetUsage RenderTargetUsage
        {
            get { return renderTargetUsage; }
        }
    }
}
