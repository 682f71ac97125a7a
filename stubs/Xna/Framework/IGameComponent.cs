/*
 * Stand-in for XNA Framework 3.1: IGameComponent, IUpdateable and IDrawable, the interfaces
 * through which Game initialises, updates and draws its components.
 */
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A component the game initialises.
    /// </summary>
    public interface IGameComponent
    {
        /// <summary>
        /// Called once, when the game initialises or when the component is added to a running game.
        /// </summary>
        void Initialize();
    }

    /// <summary>
    /// A component the game updates each frame.
    /// </summary>
    public interface IUpdateable
    {
        /// <summary>
        /// Whether Update is called.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Lower values are updated first.
        /// </summary>
        int UpdateOrder { get; }

        /// <summary>
        /// Called once a frame while enabled.
        /// </summary>
        void Update(GameTime gameTime);
    }

    /// <summary>
    /// A component the game draws each frame.
    /// </summary>
    public interface IDrawable
    {
        /// <summary>
        /// Whether Draw is called.
        /// </summary>
        bool Visible { get; }

        /// <summary>
        /// Lower values are drawn first.
        /// </summary>
        int DrawOrder { get; }

        /// <summary>
        /// Called once a frame while visible.
        /// </summary>
        void Draw(GameTime gameTime);
    }
}
