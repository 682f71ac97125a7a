/*
 * Stand-in for XNA Framework 3.1: StorageDevice and StorageContainer. There is one device, the
 * hard drive, always connected. A container named N is the folder $HOME/SavedGames/<title>/N
 * ($HOME read when it is opened, the folder created then), where the title is the assembly name
 * of the running Game. TitleLocation is the folder of the running program.
 */
using System;
using System.IO;
using System.Reflection;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// A device that holds saved games.
    /// </summary>
    public sealed class StorageDevice
    {
        internal StorageDevice()
        {
        }

        /// <summary>
        /// Always true: the hard drive does not go away.
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Opens (and creates if needed) the container of that name for this game.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "SavedGames", StorageContainer.GameTitle, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(this, titleName, path);
        }
    }

    /// <summary>
    /// A folder of saved files on a storage device.
    /// </summary>
    public sealed class StorageContainer : IDisposable
    {
        private StorageDevice storageDevice;
        private string titleName;
        private string path;

        internal StorageContainer(StorageDevice storageDevice, string titleName, string path)
        {
            this.storageDevice = storageDevice;
            this.titleName = titleName;
            this.path = path;
        }

        /// <summary>
        /// The folder of the running program, where the game's content is installed.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        /// <summary>
        /// The container's folder.
        /// </summary>
        public string Path
        {
            get { return path; }
        }

        /// <summary>
        /// Closes the container; its files stay.
        /// </summary>
        public void Dispose()
        {
        }

        // The folder name of the running game: the assembly that declares the Game subclass.
        internal static string GameTitle
        {
            get { return Game.TitleAssembly.GetName().Name; }
        }
    }
}
