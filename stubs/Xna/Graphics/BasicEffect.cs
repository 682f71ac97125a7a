/*
 * Stand-in for XNA Framework 3.1: BasicEffect, the material the content placeholders' models
 * carry. Its properties are kept in its parameters, so Clone copies them.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The built-in effect.
    /// </summary>
    public class BasicEffect : Effect
    {
        internal BasicEffect(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }

        /// <summary>
        /// Creates a copy of another BasicEffect.
        /// </summary>
        protected BasicEffect(GraphicsDevice device, BasicEffect clone)
            : base(device, clone)
        {
        }

        /// <summary>
        /// The texture applied.
        /// </summary>
        public Texture2D Texture
        {
            get { return Parameters["BasicTexture"].GetValueTexture2D(); }
        }

        /// <summary>
        /// Whether the texture is applied.
        /// </summary>
        public bool TextureEnabled
        {
            get { return Parameters["TextureEnabled"].GetValueBoolean(); }
        }

        /// <summary>
        /// Makes an independent copy of the effect.
        /// </summary>
        public override Effect Clone(GraphicsDevice device)
        {
            return new BasicEffect(device, this);
        }
    }
}
