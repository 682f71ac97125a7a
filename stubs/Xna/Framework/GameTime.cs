/*
 * Stand-in for XNA Framework 3.1: GameTime, the timing snapshot handed to Update and Draw. It only
 * holds the values the game loop gives it.
 */
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Game and real time at one frame.
    /// </summary>
    public class GameTime
    {
        private TimeSpan totalRealTime;
        private TimeSpan elapsedRealTime;
        private TimeSpan totalGameTime;
        private TimeSpan elapsedGameTime;
        private bool isRunningSlowly;

        /// <summary>
        /// A snapshot with every time zero.
        /// </summary>
        public GameTime()
        {
        }

        /// <summary>
        /// A snapshot with the given times.
        /// </summary>
        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime, bool isRunningSlowly)
        {
            this.totalRealTime = totalRealTime;
            this.elapsedRealTime = elapsedRealTime;
            this.totalGameTime = totalGameTime;
            this.elapsedGameTime = elapsedGameTime;
            this.isRunningSlowly = isRunningSlowly;
        }

        /// <summary>
        /// Game time since the last update.
        /// </summary>
        public TimeSpan ElapsedGameTime
        {
            get { return elapsedGameTime; }
        }
    }
}
