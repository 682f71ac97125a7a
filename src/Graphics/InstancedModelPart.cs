/*
 * One part of an instanced model: its geometry, its effect and the settings handed down by the
 * model. Draws any number of copies of the geometry, each with its own world matrix and tint, in
 * batches small enough for the vertex shader's constants.
 *
 * Asset layout of a part, in the order read: primitive count, vertex count, vertex stride (int32
 * each); the vertex element count (int32), then per element its offset (int16), format, usage and
 * usage index (one byte each); the vertex data (vertex count x stride bytes); the index count
 * (int32) and the 16-bit indices; the name of the part's effect asset (string).
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Pelravo.Graphics
{
    /// <summary>
    /// One part of an InstancedModel, drawn in instanced batches with its own effect.
    /// </summary>
    internal class InstancedModelPart
    {
        /// <summary>
        /// Instances drawn per batch: each takes a matrix (4 constants) and a tint (1 constant),
        /// which keeps a batch within the vertex shader's 256 constants.
        /// </summary>
        const int MaxInstances = 40;

        GraphicsDevice graphicsDevice;

        int primitiveCount;
        int vertexCount;
        int vertexStride;
        VertexDeclaration vertexDeclaration;
        VertexBuffer vertexBuffer;
        /// <summary>
        /// The part's own indices, kept so Initialize can build the index buffer for a technique.
        /// </summary>
        ushort[] indices;
        IndexBuffer indexBuffer;

        Matrix[] batchTransforms;
        Vector4[] batchTints;

        internal Effect effect;
        /// <summary>
        /// Set by the model when its rendering technique changes; Draw then selects the technique.
        /// </summary>
        internal bool techniqueChanged;
        internal bool shadowReceiver;
        internal Vector3 shadowCasterPosition;

        /// <summary>
        /// Passed to the shader as Offset while RandomTexture is set.
        /// </summary>
        public float VertexOffset { get; set; }

        /// <summary>
        /// Passed to the shader as RandomTex when set.
        /// </summary>
        public Texture2D RandomTexture { get; set; }

        /// <summary>
        /// Reads one part from the asset stream.
        /// </summary>
        internal InstancedModelPart(ContentReader input, GraphicsDevice device)
        {
            graphicsDevice = device;

            primitiveCount = input.ReadInt32();
            vertexCount = input.ReadInt32();
            vertexStride = input.ReadInt32();

            int elementCount = input.ReadInt32();
            VertexElement[] elements = new VertexElement[elementCount];
            for (int i = 0; i < elementCount; i++)
            {
                short offset = input.ReadInt16();
                VertexElementFormat format = (VertexElementFormat)input.ReadByte();
                VertexElementUsage usage = (VertexElementUsage)input.ReadByte();
                byte usageIndex = input.ReadByte();
                elements[i] = new VertexElement(0, offset, format, VertexElementMethod.Default, usage, usageIndex);
            }
            vertexDeclaration = new VertexDeclaration(device, elements);

            byte[] vertexData = input.ReadBytes(vertexCount * vertexStride);
            vertexBuffer = new VertexBuffer(device, vertexData.Length, BufferUsage.WriteOnly);
            vertexBuffer.SetData(vertexData);

            int indexCount = input.ReadInt32();
            indices = new ushort[indexCount];
            for (int i = 0; i < indexCount; i++)
                indices[i] = input.ReadUInt16();

            effect = input.ReadExternalReference<Effect>();
        }

        /// <summary>
        /// Copies a part for InstancedModel.Clone. Geometry and buffers are shared, but the copy
        /// gets its own clone of the effect, so its texture and technique stay its own.
        /// </summary>
        internal InstancedModelPart(InstancedModelPart orig)
        {
            graphicsDevice = orig.graphicsDevice;
            primitiveCount = orig.primitiveCount;
            vertexCount = orig.vertexCount;
            vertexStride = orig.vertexStride;
            vertexDeclaration = orig.vertexDeclaration;
            vertexBuffer = orig.vertexBuffer;
            indices = orig.indices;
            indexBuffer = orig.indexBuffer;

            effect = orig.effect.Clone(graphicsDevice);
            techniqueChanged = true;
            shadowReceiver = orig.shadowReceiver;
            shadowCasterPosition = orig.shadowCasterPosition;
            VertexOffset = orig.VertexOffset;
            RandomTexture = orig.RandomTexture;
        }

        /// <summary>
        /// Builds the index buffer for vertex fetch instancing, the only technique: the part's
        /// indices are repeated once per instance of a batch, each copy shifted by the vertex
        /// count, so the shader can tell from an index which instance and which vertex it is.
        /// </summary>
        internal void Initialize(InstancingTechnique technique)
        {
            ushort[] batchIndices = new ushort[indices.Length * MaxInstances];
            for (int i = 0; i < MaxInstances; i++)
            {
                for (int j = 0; j < indices.Length; j++)
                    batchIndices[i * indices.Length + j] = (ushort)(indices[j] + i * vertexCount);
            }

            indexBuffer = new IndexBuffer(graphicsDevice, batchIndices.Length * sizeof(ushort), BufferUsage.WriteOnly, IndexElementSize.SixteenBits);
            indexBuffer.SetData(batchIndices);
        }

        /// <summary>
        /// Draws one copy of the part per entry of instanceTransforms, with the tint at the same
        /// index, MaxInstances copies per draw call, using the index buffer Initialize built.
        /// </summary>
        internal void Draw(InstancingTechnique instancingTechnique, RenderingTechnique renderingTechnique, Matrix[] instanceTransforms, Vector4[] tintInstances, Matrix view, Matrix projection)
        {
            if (techniqueChanged)
            {
                effect.CurrentTechnique = effect.Techniques[renderingTechnique.ToString()];
                techniqueChanged = false;
            }

            effect.Parameters["View"].SetValue(view);
            effect.Parameters["Projection"].SetValue(projection);
            effect.Parameters["VertexCount"].SetValue(vertexCount);
            if (RandomTexture != null)
            {
                effect.Parameters["Offset"].SetValue(VertexOffset);
                effect.Parameters["RandomTex"].SetValue(RandomTexture);
            }
            effect.Parameters["ShadowReceiver"].SetValue(shadowReceiver);
            effect.Parameters["ShadowCasterPosition"].SetValue(shadowCasterPosition);

            graphicsDevice.VertexDeclaration = vertexDeclaration;
            graphicsDevice.Vertices[0].SetSource(vertexBuffer, 0, vertexStride);
            graphicsDevice.Indices = indexBuffer;

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                for (int first = 0; first < instanceTransforms.Length; first += MaxInstances)
                {
                    int count = Math.Min(MaxInstances, instanceTransforms.Length - first);

                    // Sized to the batch, so the shader arrays hold only this batch's instances.
                    Array.Resize(ref batchTransforms, count);
                    Array.Resize(ref batchTints, count);
                    Array.Copy(instanceTransforms, first, batchTransforms, 0, count);
                    Array.Copy(tintInstances, first, batchTints, 0, count);

                    effect.Parameters["InstanceTransforms"].SetValue(batchTransforms);
                    effect.Parameters["InstanceTints"].SetValue(batchTints);
                    effect.CommitChanges();

                    graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, vertexCount * count, 0, primitiveCount * count);
                }
                pass.End();
            }
            effect.End();
        }
    }
}
