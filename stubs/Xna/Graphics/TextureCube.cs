/*
 * Stand-in for XNA Framework 3.1: TextureCube, a cube-map texture. It keeps its edge size and
 * format; it holds no faces.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A cube-map texture.
    /// </summary>
    public class TextureCube : Texture
    {
        private int size;
        private SurfaceFormat format;

        /// <summary>
        /// Creates a cube texture of the given edge size, mip levels, usage and format.
        /// </summary>
        public TextureCube(GraphicsDevice graphicsDevice, int size, int numberLevels, TextureUsage usage, SurfaceFormat format)
            : base(graphicsDevice)
        {
            this.size = size;
            this.format = format;
        }
    }
}
