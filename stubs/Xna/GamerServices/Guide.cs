/*
 * Stand-in for XNA Framework 3.1: Guide and MessageBoxIcon. No overlay is ever shown:
 * IsVisible is false, a message box answers at once with its focus button, the storage selector
 * answers at once with the one device (the hard drive), sign-in signs local profiles in on the
 * free connected pads, and the marketplace opens nothing and sells nothing, so IsTrialMode stays
 * true (only a test, through reflection on trialMode, can pretend a purchase).
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system overlay: sign-in, message boxes, storage selection and the marketplace.
    /// </summary>
    public static class Guide
    {
        private static bool trialMode = true;
        private static StorageDevice hardDrive = new StorageDevice();

        /// <summary>
        /// True while the game has not been bought.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return trialMode; }
        }

        /// <summary>
        /// True while the overlay is shown; never.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Signs local profiles in on the first free connected pads, up to paneCount of them,
        /// raising SignedInGamer.SignedIn for each.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            int signedIn = 0;
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Two && signedIn < paneCount; index++)
            {
                if (Gamer.SignedInGamers[index] == null)
                {
                    SignedInGamer.SignIn(index);
                    signedIn++;
                }
            }
        }

        /// <summary>
        /// Would open the marketplace offer for this game; opens nothing and buys nothing.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Shows a message box, which answers at once with its focus button; the callback runs
        /// before this returns.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return Complete(new int?(focusButton), callback, state);
        }

        /// <summary>
        /// The index of the button chosen, or null if the box was cancelled.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((GuideResult)result).Result;
        }

        /// <summary>
        /// Shows the storage device selector, which answers at once with the hard drive; the
        /// callback runs before this returns.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return Complete(hardDrive, callback, state);
        }

        /// <summary>
        /// The device chosen.
        /// </summary>
        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((GuideResult)result).Result;
        }

        private static IAsyncResult Complete(object answer, AsyncCallback callback, object state)
        {
            GuideResult result = new GuideResult(answer, state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        /// <summary>
        /// A Guide operation that completed when it began.
        /// </summary>
        private sealed class GuideResult : IAsyncResult
        {
            private object result;
            private object asyncState;
            private ManualResetEvent waitHandle;

            internal GuideResult(object result, object asyncState)
            {
                this.result = result;
                this.asyncState = asyncState;
            }

            internal object Result
            {
                get { return result; }
            }

            public object AsyncState
            {
                get { return asyncState; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get
                {
                    if (waitHandle == null)
                    {
                        waitHandle = new ManualResetEvent(true);
                    }
                    return waitHandle;
                }
            }

            public bool CompletedSynchronously
            {
                get { return true; }
            }

            public bool IsCompleted
            {
                get { return true; }
            }
        }
    }

    /// <summary>
    /// The icon of a message box.
    /// </summary>
    public enum MessageBoxIcon
    {
        /// <summary>
        /// No icon.
        /// </summary>
        None = 0,

        /// <summary>
        /// An error.
        /// </summary>
        Error = 1,

        /// <summary>
        /// A warning.
        /// </summary>
        Warning = 2,

        /// <summary>
        /// An alert.
        /// </summary>
        Alert = 3
    }
}
