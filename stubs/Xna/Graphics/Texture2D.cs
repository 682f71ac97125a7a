/*
 * Stand-in for XNA Framework 3.1: Texture2D. It keeps its size, format and the data last given
 * to SetData; nothing is uploaded or sampled.
 */
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A two-dimensional texture.
    /// </summary>
    public class Texture2D : Texture
    {
        private int width;
        private int height;
        private SurfaceFormat format;
        private Array data;

        /// <summary>
        /// Creates a texture of the given size, mip levels, usage and format.
        /// </summary>
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, TextureUsage usage, SurfaceFormat format)
            : base(graphicsDevice)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        /// <summary>
        /// Keeps a copy of the texture's data.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            this.data = (T[])data.Clone();
        }
    }
}
