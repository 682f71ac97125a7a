/*
 * Stand-in for XNA Framework 3.1: ResolveTexture2D, the texture GraphicsDevice.ResolveBackBuffer
 * copies into. It keeps its size and format; no pixels are copied.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A texture that receives a copy of the back buffer.
    /// </summary>
    public class ResolveTexture2D : Texture2D
    {
        /// <summary>
        /// Creates a resolve texture of the given size, mip levels and format.
        /// </summary>
        public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(graphicsDevice, width, height, numberLevels, TextureUsage.None, format)
        {
        }
    }
}
