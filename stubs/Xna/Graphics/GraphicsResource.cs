/*
 * Stand-in for XNA Framework 3.1: GraphicsResource, the base of textures, render targets and
 * effects. It keeps its device and whether it has been disposed; there is no GPU memory to free.
 */
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A resource that belongs to a graphics device.
    /// </summary>
    public abstract class GraphicsResource : IDisposable
    {
        private GraphicsDevice graphicsDevice;

        internal GraphicsResource(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        /// <summary>
        /// The device the resource belongs to.
        /// </summary>
        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        /// <summary>
        /// Releases the resource.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resource; the stand-in holds nothing to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
