/*
 * Declares ranking values from APlus through D, with None last.
 */
namespace Pelravo.Game
{
    public enum Ranking
    {
        APlus,
        A,
        B,
        C,
        D,
        /// <summary>
        /// None has underlying value 5, above every lettered value.
        /// </summary>
        None,
    }
}
