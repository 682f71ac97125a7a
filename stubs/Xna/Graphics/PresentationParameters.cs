/*
 * Stand-in for XNA Framework 3.1: PresentationParameters, the back buffer's settings. The stand-in
 * keeps the values; there is no real swap chain behind them.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Settings of the device's back buffer.
    /// </summary>
    public class PresentationParameters
    {
        private int backBufferWidth;
        private int backBufferHeight;
        private SurfaceFormat backBufferFormat = SurfaceFormat.Color;
        private MultiSampleType multiSampleType = MultiSampleType.None;
        private int multiSampleQuality = 0;

        /// <summary>
        /// Width of the back buffer in pixels.
        /// </summary>
        public int BackBufferWidth
        {
            get { return backBufferWidth; }
            set { backBufferWidth = value; }
        }

        /// <summary>
        /// Height of the back buffer in pixels.
        /// </summary>
        public int BackBufferHeight
        {
            get { return backBufferHeight; }
            set { backBufferHeight = value; }
        }

        /// <summary>
        /// Pixel format of the back buffer.
        /// </summary>
        public SurfaceFormat BackBufferFormat
        {
            get { return backBufferFormat; }
        }

        /// <summary>
        /// Multisampling of the back buffer.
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
    }
}
