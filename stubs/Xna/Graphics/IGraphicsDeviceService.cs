/*
 * Stand-in for XNA Framework 3.1: IGraphicsDeviceService, the service through which content and
 * game code find the graphics device. The framework's GraphicsDeviceManager implements it.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Gives access to the graphics device.
    /// </summary>
    public interface IGraphicsDeviceService
    {
        /// <summary>
        /// The graphics device.
        /// </summary>
        GraphicsDevice GraphicsDevice { get; }
    }
}
