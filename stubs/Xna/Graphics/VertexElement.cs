/*
 * Stand-in for XNA Framework 3.1: VertexElement and VertexDeclaration, the layout of a vertex.
 * Kept as given; nothing reads them back.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// One field of a vertex.
    /// </summary>
    public struct VertexElement
    {
        private short stream;
        private short offset;
        private VertexElementFormat vertexElementFormat;
        private VertexElementMethod vertexElementMethod;
        private VertexElementUsage vertexElementUsage;
        private byte usageIndex;

        /// <summary>
        /// Creates an element: stream, byte offset, format, method, usage and usage index.
        /// </summary>
        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod,
            VertexElementUsage elementUsage, byte usageIndex)
        {
            this.stream = stream;
            this.offset = offset;
            this.vertexElementFormat = elementFormat;
            this.vertexElementMethod = elementMethod;
            this.vertexElementUsage = elementUsage;
            this.usageIndex = usageIndex;
        }
    }

    /// <summary>
    /// The layout of a vertex.
    /// </summary>
    public class VertexDeclaration : GraphicsResource
    {
        private VertexElement[] elements;

        /// <summary>
        /// Creates a declaration from its elements.
        /// </summary>
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
            : base(graphicsDevice)
        {
            this.elements = (VertexElement[])elements.Clone();
        }
    }
}
