/*
 * Stand-in for XNA Framework 3.1: GameComponent, a piece of game logic that the game initialises
 * and updates through its Components collection.
 */
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A component that belongs to a game and is updated with it.
    /// </summary>
    public class GameComponent : IGameComponent, IUpdateable, IDisposable
    {
        private Game game;
        private bool enabled = true;
        private int updateOrder;

        /// <summary>
        /// Creates a component for the given game; it runs once added to game.Components.
        /// </summary>
        public GameComponent(Game game)
        {
            this.game = game;
        }

        /// <summary>
        /// Whether Update is called.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Lower values are updated first.
        /// </summary>
        public int UpdateOrder
        {
            get { return updateOrder; }
            set { updateOrder = value; }
        }

        /// <summary>
        /// Called once before the first update.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Called once a frame while enabled.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Removes the component from its game.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Removes the component from its game's Components.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && game != null)
            {
                game.Components.Remove(this);
            }
        }
    }
}
