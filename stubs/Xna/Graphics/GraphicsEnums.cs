/*
 * Stand-in for XNA Framework 3.1: the graphics enumerations the game uses. Values only; the
 * stand-in draws nothing, so they are kept, never acted on.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Pixel formats of surfaces and textures.
    /// </summary>
    public enum SurfaceFormat
    {
        /// <summary>32-bit ARGB colour.</summary>
        Color = 1,
        /// <summary>32-bit float red channel.</summary>
        Single = 25,
    }

    /// <summary>
    /// Multisampling levels.
    /// </summary>
    public enum MultiSampleType
    {
        /// <summary>No multisampling.</summary>
        None = 0,
    }

    /// <summary>
    /// How a texture is used.
    /// </summary>
    public enum TextureUsage
    {
        /// <summary>No special usage.</summary>
        None = 0,
    }

    /// <summary>
    /// What happens to a render target's contents when another is set.
    /// </summary>
    public enum RenderTargetUsage
    {
        /// <summary>Contents are discarded.</summary>
        DiscardContents = 0,
        /// <summary>Contents are kept.</summary>
        PreserveContents = 1,
        /// <summary>Contents are kept on platforms that do so without cost.</summary>
        PlatformContents = 2,
    }

    /// <summary>
    /// Which faces are culled.
    /// </summary>
    public enum CullMode
    {
        /// <summary>No faces are culled.</summary>
        None = 1,
        /// <summary>Clockwise faces are culled.</summary>
        CullClockwiseFace = 2,
        /// <summary>Counter-clockwise faces are culled.</summary>
        CullCounterClockwiseFace = 3,
    }

    /// <summary>
    /// Blend factors.
    /// </summary>
    public enum Blend
    {
        /// <summary>(0, 0, 0, 0).</summary>
        Zero = 1,
        /// <summary>(1, 1, 1, 1).</summary>
        One = 2,
        /// <summary>The source alpha.</summary>
        SourceAlpha = 5,
        /// <summary>One minus the source alpha.</summary>
        InverseSourceAlpha = 6,
    }

    /// <summary>
    /// Blending set up by SpriteBatch.Begin.
    /// </summary>
    public enum SpriteBlendMode
    {
        /// <summary>No blending.</summary>
        None = 0,
        /// <summary>Alpha blending.</summary>
        AlphaBlend = 1,
        /// <summary>Additive blending.</summary>
        Additive = 2,
    }

    /// <summary>
    /// Order in which a SpriteBatch draws its sprites.
    /// </summary>
    public enum SpriteSortMode
    {
        /// <summary>Drawn in order, at End.</summary>
        Deferred = 0,
        /// <summary>Drawn at once.</summary>
        Immediate = 1,
        /// <summary>Sorted by texture.</summary>
        Texture = 2,
        /// <summary>Sorted back to front.</summary>
        BackToFront = 3,
        /// <summary>Sorted front to back.</summary>
        FrontToBack = 4,
    }

    /// <summary>
    /// Whether Begin saves the device state for End to restore.
    /// </summary>
    public enum SaveStateMode
    {
        /// <summary>State is not saved.</summary>
        None = 0,
        /// <summary>State is saved and restored.</summary>
        SaveState = 1,
    }

    /// <summary>
    /// Flips applied to a sprite.
    /// </summary>
    public enum SpriteEffects
    {
        /// <summary>No flip.</summary>
        None = 0,
        /// <summary>Flipped horizontally.</summary>
        FlipHorizontally = 1,
        /// <summary>Flipped vertically.</summary>
        FlipVertically = 256,
    }

    /// <summary>
    /// How vertices are read into primitives.
    /// </summary>
    public enum PrimitiveType
    {
        /// <summary>Separate points.</summary>
        PointList = 1,
        /// <summary>Separate lines.</summary>
        LineList = 2,
        /// <summary>Connected lines.</summary>
        LineStrip = 3,
        /// <summary>Separate triangles.</summary>
        TriangleList = 4,
        /// <summary>Connected triangles.</summary>
        TriangleStrip = 5,
        /// <summary>Triangles sharing the first vertex.</summary>
        TriangleFan = 6,
    }

    /// <summary>
    /// How a vertex or index buffer is used.
    /// </summary>
    public enum BufferUsage
    {
        /// <summary>No special usage.</summary>
        None = 0,
        /// <summary>Written, never read back.</summary>
        WriteOnly = 8,
    }

    /// <summary>
    /// Size of each index in an index buffer.
    /// </summary>
    public enum IndexElementSize
    {
        /// <summary>16-bit indices.</summary>
        SixteenBits = 0,
        /// <summary>32-bit indices.</summary>
        ThirtyTwoBits = 1,
    }

    /// <summary>
    /// Data format of a vertex element (Direct3D declaration type numbers).
    /// </summary>
    public enum VertexElementFormat
    {
        /// <summary>One float.</summary>
        Single = 0,
        /// <summary>Two floats.</summary>
        Vector2 = 1,
        /// <summary>Three floats.</summary>
        Vector3 = 2,
        /// <summary>Four floats.</summary>
        Vector4 = 3,
        /// <summary>Packed ARGB colour.</summary>
        Color = 4,
        /// <summary>Four unsigned bytes.</summary>
        Byte4 = 5,
        /// <summary>Two signed shorts.</summary>
        Short2 = 6,
        /// <summary>Four signed shorts.</summary>
        Short4 = 7,
        /// <summary>Two half floats.</summary>
        HalfVector2 = 15,
        /// <summary>Four half floats.</summary>
        HalfVector4 = 16,
        /// <summary>Unused element.</summary>
        Unused = 17,
    }

    /// <summary>
    /// What a vertex element means to the shader.
    /// </summary>
    public enum VertexElementUsage
    {
        /// <summary>Position.</summary>
        Position = 0,
        /// <summary>Blend weights.</summary>
        BlendWeight = 1,
        /// <summary>Blend indices.</summary>
        BlendIndices = 2,
        /// <summary>Normal.</summary>
        Normal = 3,
        /// <summary>Point size.</summary>
        PointSize = 4,
        /// <summary>Texture coordinate.</summary>
        TextureCoordinate = 5,
        /// <summary>Tangent.</summary>
        Tangent = 6,
        /// <summary>Binormal.</summary>
        Binormal = 7,
        /// <summary>Colour.</summary>
        Color = 10,
    }

    /// <summary>
    /// How the tessellator treats a vertex element.
    /// </summary>
    public enum VertexElementMethod
    {
        /// <summary>Passed through.</summary>
        Default = 0,
    }
}
