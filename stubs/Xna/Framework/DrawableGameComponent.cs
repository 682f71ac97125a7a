/*
 * Stand-in for XNA Framework 3.1: DrawableGameComponent, a game component that is also drawn and
 * loads its content once the graphics device exists.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A game component that draws.
    /// </summary>
    public class DrawableGameComponent : GameComponent, IDrawable
    {
        private bool visible = true;
        private int drawOrder;
        private bool contentLoaded;

        /// <summary>
        /// Creates a drawable component for the given game.
        /// </summary>
        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// The game's graphics device.
        /// </summary>
        public GraphicsDevice GraphicsDevice
        {
            get { return Game.GraphicsDevice; }
        }

        /// <summary>
        /// Whether Draw is called.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// Lower values are drawn first.
        /// </summary>
        public int DrawOrder
        {
            get { return drawOrder; }
            set { drawOrder = value; }
        }

        /// <summary>
        /// Loads the component's content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (!contentLoaded)
            {
                contentLoaded = true;
                LoadContent();
            }
        }

        /// <summary>
        /// Called once a frame while visible.
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Loads content; called from Initialize.
        /// </summary>
        protected virtual void LoadContent()
        {
        }

        /// <summary>
        /// Releases content; called from Dispose.
        /// </summary>
        protected virtual void UnloadContent()
        {
        }

        /// <summary>
        /// Unloads the content and removes the component from its game.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && contentLoaded)
            {
                contentLoaded = false;
                UnloadContent();
            }
            base.Dispose(disposing);
        }
    }
}
