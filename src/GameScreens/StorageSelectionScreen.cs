/*
 * The first screen: asks the Guide for a storage device, keeps the answer in FileHelper, then
 * pushes the splash screen and quits, so that it is popped with the screens above it.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Helpers;

namespace Pelravo.GameScreens
{
    public class StorageSelectionScreen : IGameScreen
    {
        bool quit = false;
        bool selectorShown = false;
        /// <summary>
        /// Set by the selector's callback, which may run on another thread; Run acts on it.
        /// </summary>
        volatile bool storageSelected = false;

        public string Name
        {
            get { return "StorageSelectionScreen"; }
        }

        public bool Quit
        {
            get { return quit; }
        }

        /// <summary>
        /// Shows the selector once, then, when it has answered, pushes the splash screen.
        /// </summary>
        public void Run(YourGame game)
        {
            game.GraphicsDevice.Clear(Color.Black);

            if (!selectorShown)
            {
                selectorShown = true;
                Guide.BeginShowStorageDeviceSelector(StorageSelected, null);
            }

            if (storageSelected)
            {
                game.AddGameScreen(new SplashScreen());
                quit = true;
            }
        }

        void StorageSelected(IAsyncResult result)
        {
            // A cancelled selector gives null, which FileHelper.IsStorageNull reports.
            FileHelper.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
            storageSelected = true;
        }
    }
}
