/*
 * Stand-in for XNA Framework 3.1: VertexBuffer, IndexBuffer and the device's vertex streams.
 * Buffers keep their size, usage and a copy of the data last set; nothing is uploaded.
 */
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A buffer of vertices.
    /// </summary>
    public class VertexBuffer : GraphicsResource
    {
        private int sizeInBytes;
        private BufferUsage bufferUsage;
        private Array data;

        /// <summary>
        /// Creates a buffer of a size in bytes.
        /// </summary>
        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage)
            : base(graphicsDevice)
        {
            this.sizeInBytes = sizeInBytes;
            this.bufferUsage = usage;
        }

        /// <summary>
        /// Keeps a copy of the data.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            this.data = (T[])data.Clone();
        }
    }

    /// <summary>
    /// A buffer of indices.
    /// </summary>
    public class IndexBuffer : GraphicsResource
    {
        private int sizeInBytes;
        private BufferUsage bufferUsage;
        private IndexElementSize indexElementSize;
        private Array data;

        /// <summary>
        /// Creates a buffer of a size in bytes with an index size.
        /// </summary>
        public IndexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage, IndexElementSize elementSize)
            : base(graphicsDevice)
        {
            this.sizeInBytes = sizeInBytes;
            this.bufferUsage = usage;
            this.indexElementSize = elementSize;
        }

        /// <summary>
        /// Keeps a copy of the data.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            this.data = (T[])data.Clone();
        }
    }

    /// <summary>
    /// A vertex stream of the device: the buffer it reads and where.
    /// </summary>
    public class VertexStream
    {
        private VertexBuffer vertexBuffer;
        private int offsetInBytes;
        private int vertexStride;

        internal VertexStream()
        {
        }

        /// <summary>
        /// Sets the buffer, offset and stride the stream reads.
        /// </summary>
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
            this.vertexBuffer = vb;
            this.offsetInBytes = offsetInBytes;
            this.vertexStride = vertexStride;
        }
    }

    /// <summary>
    /// The device's vertex streams.
    /// </summary>
    public class VertexStreamCollection
    {
        private VertexStream[] streams;

        internal VertexStreamCollection(int count)
        {
            streams = new VertexStream[count];
            for (int i = 0; i < count; i++)
                streams[i] = new VertexStream();
        }

        /// <summary>
        /// The stream at an index.
        /// </summary>
        public VertexStream this[int index]
        {
            get { return streams[index]; }
        }
    }
}
