namespace Pelravo.GameScreens
{
    /// <summary>
    /// Interface for all game screens, which can then be added to YourGame.GameScreenManager
    /// </summary>
    public interface IGameScreen
    {
        /// <summary>
        /// Name identifies the screen to the manager, so each screen needs its own.
        /// </summary>
        string Name { get; }
        bool Quit { get; }

        void Run(YourGame game);
    }
}
