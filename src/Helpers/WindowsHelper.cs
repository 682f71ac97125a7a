/*
 * Always supplies the fixed name "Player" as the default player name, and the class cannot be
 * instantiated.
 */
namespace Pelravo.Helpers
{
    class WindowsHelper
    {
        private WindowsHelper()
        {
        }

        public static string GetDefaultPlayerName()
        {
            return "Player";
        }

      

    }
}
