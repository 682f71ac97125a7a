/*
 * Stand-in for XNA Framework 3.1: RenderState, the device's fixed-function state. Each property
 * keeps the last value set, starting from Direct3D's defaults; nothing acts on them.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Render states of a graphics device.
    /// </summary>
    public class RenderState
    {
        private bool alphaBlendEnable;
        private bool alphaTestEnable;
        private Blend sourceBlend = Blend.One;
        private Blend destinationBlend = Blend.Zero;
        private bool depthBufferEnable = true;
        private bool depthBufferWriteEnable = true;
        private CullMode cullMode = CullMode.CullCounterClockwiseFace;

        internal RenderState()
        {
        }

        /// <summary>
        /// Whether alpha blending is on.
        /// </summary>
        public bool AlphaBlendEnable
        {
            get { return alphaBlendEnable; }
            set { alphaBlendEnable = value; }
        }

        /// <summary>
        /// Whether the alpha test is on.
        /// </summary>
        public bool AlphaTestEnable
        {
            get { return alphaTestEnable; }
            set { alphaTestEnable = value; }
        }

        /// <summary>
        /// Blend factor of the source colour.
        /// </summary>
        public Blend SourceBlend
        {
            get { return sourceBlend; }
            set { sourceBlend = value; }
        }

        /// <summary>
        /// Blend factor of the destination colour.
        /// </summary>
        public Blend DestinationBlend
        {
            get { return destinationBlend; }
            set { destinationBlend = value; }
        }

        /// <summary>
        /// Whether depth testing is on.
        /// </summary>
        public bool DepthBufferEnable
        {
            get { return depthBufferEnable; }
            set { depthBufferEnable = value; }
        }

        /// <summary>
        /// Whether depth writes are on.
        /// </summary>
        public bool DepthBufferWriteEnable
        {
            get { return depthBufferWriteEnable; }
            set { depthBufferWriteEnable = value; }
        }

        /// <summary>
        /// Which faces are culled.
        /// </summary>
        public CullMode CullMode
        {
            get { return cullMode; }
            set { cullMode = value; }
        }
    }
}
