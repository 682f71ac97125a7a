/*
 * Stand-in for XNA Framework 3.1: Texture, the base of all textures. It holds no pixels on a GPU;
 * subclasses keep their sizes and formats.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Base class of textures.
    /// </summary>
    public abstract class Texture : GraphicsResource
    {
        internal Texture(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }
    }
}
