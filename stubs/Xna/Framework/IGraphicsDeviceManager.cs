/*
 * Stand-in for XNA Framework 3.1: IGraphicsDeviceManager, through which Game.Run creates the
 * graphics device and brackets each frame's drawing.
 */
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Creates and manages the graphics device for Game.
    /// </summary>
    public interface IGraphicsDeviceManager
    {
        /// <summary>
        /// Creates the device; called when Run starts, before Initialize.
        /// </summary>
        void CreateDevice();

        /// <summary>
        /// Called before Draw; false skips the frame's drawing.
        /// </summary>
        bool BeginDraw();

        /// <summary>
        /// Called after Draw.
        /// </summary>
        void EndDraw();
    }
}
