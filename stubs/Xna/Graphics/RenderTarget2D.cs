/*
 * Stand-in for XNA Framework 3.1: RenderTarget2D. It keeps its size and format and hands out one texture
 * of its size and format from GetTexture; nothing is rendered into it.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A two-dimensional render target.
    /// </summary>
    public class RenderTarget2D : RenderTarget
    {
        private int numberLevels;
        private Texture2D texture;

        /// <summary>
        /// Creates a multisampled render target.
        /// </summary>
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format,
            MultiSampleType multiSampleType, int multiSampleQuality)
            : base(graphicsDevice, width, height, format)
        {
            this.numberLevels = numberLevels;
        }

        /// <summary>
        /// The texture holding what was rendered; the same texture every call.
        /// </summary>
        public Texture2D GetTexture()
        {
            if (texture == null)
                texture = new Texture2D(GraphicsDevice, Width, Height, numberLevels, TextureUsage.None, Format);
            return texture;
        }
    }
}
