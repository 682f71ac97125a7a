/*
 * Stand-in for XNA Framework 3.1: GameWindow. There is no window; the title is only kept.
 */
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The game's window.
    /// </summary>
    public class GameWindow
    {
        private string title = "";

        internal GameWindow()
        {
        }

        /// <summary>
        /// The window title.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
    }
}
