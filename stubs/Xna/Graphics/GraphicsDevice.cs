/*
 * Stand-in for XNA Framework 3.1: GraphicsDevice. It keeps its back-buffer settings, viewport,
 * render states and the render target bound at each index, and draws nothing. The framework's
 * GraphicsDeviceManager creates it (1280x720 unless the game asks otherwise) and resizes it.
 */
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The graphics device: state only, no drawing.
    /// </summary>
    public class GraphicsDevice
    {
        private const int RenderTargetSlots = 4;
        private const int VertexStreamSlots = 16;

        private PresentationParameters presentationParameters = new PresentationParameters();
        private Viewport viewport;
        private RenderState renderState = new RenderState();
        private RenderTarget[] renderTargets = new RenderTarget[RenderTargetSlots];
        private VertexDeclaration vertexDeclaration;
        private VertexStreamCollection vertices = new VertexStreamCollection(VertexStreamSlots);
        private IndexBuffer indices;

        internal GraphicsDevice(int backBufferWidth, int backBufferHeight)
        {
            Resize(backBufferWidth, backBufferHeight);
        }

        /// <summary>
        /// Sets the back-buffer size and a viewport covering all of it.
        /// </summary>
        internal void Resize(int backBufferWidth, int backBufferHeight)
        {
            presentationParameters.BackBufferWidth = backBufferWidth;
            presentationParameters.BackBufferHeight = backBufferHeight;
            viewport = FullViewport(backBufferWidth, backBufferHeight);
        }

        private static Viewport FullViewport(int width, int height)
        {
            Viewport full = new Viewport();
            full.Width = width;
            full.Height = height;
            full.MinDepth = 0;
            full.MaxDepth = 1;
            return full;
        }

        /// <summary>
        /// Settings of the back buffer.
        /// </summary>
        public PresentationParameters PresentationParameters
        {
            get { return presentationParameters; }
        }

        /// <summary>
        /// The area drawn into.
        /// </summary>
        public Viewport Viewport
        {
            get { return viewport; }
            set { viewport = value; }
        }

        /// <summary>
        /// The device's render states.
        /// </summary>
        public RenderState RenderState
        {
            get { return renderState; }
        }

        /// <summary>
        /// Clears the render target to a colour (draws nothing in the stand-in).
        /// </summary>
        public void Clear(Color color)
        {
        }

        /// <summary>
        /// Binds a render target at an index; null at index 0 goes back to the back buffer.
        /// The viewport is reset to cover the new surface.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            if (renderTargetIndex < 0 || renderTargetIndex >= RenderTargetSlots)
                throw new ArgumentOutOfRangeException("renderTargetIndex");
            renderTargets[renderTargetIndex] = renderTarget;
            if (renderTargetIndex == 0)
            {
                if (renderTarget == null)
                    viewport = FullViewport(presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight);
                else
                    viewport = FullViewport(renderTarget.Width, renderTarget.Height);
            }
        }

        /// <summary>
        /// Copies the back buffer into a texture (nothing to copy in the stand-in).
        /// </summary>
        public void ResolveBackBuffer(ResolveTexture2D resolveTarget)
        {
        }

        /// <summary>
        /// The layout of the vertices drawn.
        /// </summary>
        public VertexDeclaration VertexDeclaration
        {
            get { return vertexDeclaration; }
            set { vertexDeclaration = value; }
        }

        /// <summary>
        /// The vertex streams.
        /// </summary>
        public VertexStreamCollection Vertices
        {
            get { return vertices; }
        }

        /// <summary>
        /// The index buffer drawn from.
        /// </summary>
        public IndexBuffer Indices
        {
            get { return indices; }
            set { indices = value; }
        }

        /// <summary>
        /// Draws indexed primitives from the bound buffers (draws nothing in the stand-in).
        /// </summary>
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices,
            int startIndex, int primitiveCount)
        {
        }
    }
}
