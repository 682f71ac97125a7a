/*
 * Stand-in for XNA Framework 3.1: GraphicsDeviceManager. It registers itself as the game's
 * IGraphicsDeviceService and IGraphicsDeviceManager, creates the stand-in GraphicsDevice with the
 * preferred back-buffer size when Run starts. There is no window or adapter.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Owns the graphics device of a game.
    /// </summary>
    public class GraphicsDeviceManager : IGraphicsDeviceService, IGraphicsDeviceManager, IDisposable
    {
        private Game game;
        private GraphicsDevice graphicsDevice;
        private int preferredBackBufferWidth = 1280;
        private int preferredBackBufferHeight = 720;

        /// <summary>
        /// Creates the manager and registers it in game.Services.
        /// </summary>
        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            game.Services.AddService(typeof(IGraphicsDeviceService), this);
            game.Services.AddService(typeof(IGraphicsDeviceManager), this);
        }

        /// <summary>
        /// The device; null until the game runs.
        /// </summary>
        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        /// <summary>
        /// Back-buffer width asked for (1280 unless changed).
        /// </summary>
        public int PreferredBackBufferWidth
        {
            get { return preferredBackBufferWidth; }
            set { preferredBackBufferWidth = value; }
        }

        /// <summary>
        /// Back-buffer height asked for (720 unless changed).
        /// </summary>
        public int PreferredBackBufferHeight
        {
            get { return preferredBackBufferHeight; }
            set { preferredBackBufferHeight = value; }
        }

        /// <summary>
        /// Creates the device with the preferred back-buffer size.
        /// </summary>
        void IGraphicsDeviceManager.CreateDevice()
        {
            graphicsDevice = new GraphicsDevice(preferredBackBufferWidth, preferredBackBufferHeight);
        }

        /// <summary>
        /// Drawing goes ahead while a device exists.
        /// </summary>
        bool IGraphicsDeviceManager.BeginDraw()
        {
            return graphicsDevice != null;
        }

        /// <summary>
        /// Nothing to present.
        /// </summary>
        void IGraphicsDeviceManager.EndDraw()
        {
        }

        /// <summary>
        /// Drops the device and the service registrations.
        /// </summary>
        public void Dispose()
        {
            graphicsDevice = null;
            game.Services.RemoveService(typeof(IGraphicsDeviceService));
            game.Services.RemoveService(typeof(IGraphicsDeviceManager));
        }
    }
}
