namespace Pelravo.GameScreens
{
    /// <summary>
    /// The states of a game level
    /// </summary>
    public enum GameState
    {
        /// <summary>
        /// The first member is the default value, so an unset state reads as Starting.
        /// </summary>
        Starting,
        InProgress,
        Lost,
        Won,
        Draw,
    }
}
