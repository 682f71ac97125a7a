/*
 * Builds the content, audio and screenshot folder paths from the title location, so each path is
 * read relative to where the game is installed.
 */
using System.IO;
using Microsoft.Xna.Framework.Storage;

namespace Pelravo.Helpers
{
    class Directories
    {
        public static readonly string GameBaseDirectory = StorageContainer.TitleLocation;

        public static string ContentDirectory
        {
            get { return Path.Combine(GameBaseDirectory, "Content"); }
        }

        public static string SoundsDirectory
        {
            // The audio path sits under the Content folder.
            get { return Path.Combine(GameBaseDirectory, @"Content\Audio"); }
        }

        public static string ScreenshotsDirectory
        {
            get { return Path.Combine(GameBaseDirectory, @"Screenshots"); }
        }
    }
}
