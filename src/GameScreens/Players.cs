/*
 * Numbers the players from 1, as the settings and rumble calls take them.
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
