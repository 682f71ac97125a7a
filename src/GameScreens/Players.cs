/*
 * Numbers the players from 1, as the settings and rumble calls take them. Declared here, not as
 * Pelravo.Players, so that a namespace of that name can never shadow it.
 */
namespace Pelravo.GameScreens
{
    /// <summary>
    /// The players, numbered from 1.
    /// </summary>
    public enum Players
    {
        PlayerOne = 1,
    }
}
