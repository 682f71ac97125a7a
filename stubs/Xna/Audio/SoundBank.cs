/*
 * Stand-in for XNA Framework 3.1: WaveBank and SoundBank. The bank paths are accepted without
 * reading the files, and no cue makes a sound.
 */
using System;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// An XACT wave bank.
    /// </summary>
    public class WaveBank : IDisposable
    {

        /// <summary>
        /// Loads a wave bank (the file is not read).
        /// </summary>
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }

        /// <summary>
        /// Releases the bank.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// An XACT sound bank, the source of cues.
    /// </summary>
    public class SoundBank : IDisposable
    {
        private AudioEngine audioEngine;

        /// <summary>
        /// Loads a sound bank (the file is not read).
        /// </summary>
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            this.audioEngine = audioEngine;
        }

        /// <summary>
        /// Plays a cue of that name that the caller does not keep.
        /// </summary>
        public void PlayCue(string name)
        {
            // Nothing can stop or query a cue nobody holds, so it is not tracked.
        }

        /// <summary>
        /// Releases the bank.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
