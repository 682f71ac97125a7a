/*
 * Holds the storage device chosen at start-up, whose container the settings are saved in, and
 * tells whether that device is gone.
 */
using Microsoft.Xna.Framework.Storage;

namespace Pelravo.Helpers
{
    static class FileHelper
    {
        private static StorageDevice storageDevice;

        /// <summary>
        /// The selected storage device; set by the storage selection screen.
        /// </summary>
        public static StorageDevice StorageDevice
        {
            get { return storageDevice; }
            set { storageDevice = value; }
        }

        /// <summary>
        /// True when no device is selected or the selected one is no longer connected.
        /// </summary>
        public static bool IsStorageNull
        {
            get { return storageDevice == null || !storageDevice.IsConnected; }
        }
    }
}
