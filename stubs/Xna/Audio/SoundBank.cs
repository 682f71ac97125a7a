/*
 * Stand-in for XNA Framework 3.1: WaveBank, SoundBank and Cue. The bank paths are accepted without
 * reading the files; a cue keeps whether it is playing (from Play until Stop) and makes no sound.
 */
using System;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// An XACT wave bank.
    /// </summary>
    public class WaveBank : IDisposable
    {
        private bool isDisposed;

        /// <summary>
        /// Loads a wave bank (the file is not read).
        /// </summary>
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }

        /// <summary>
        /// True once Dispose has run.
        /// </summary>
        public bool IsDisposed
        {
            get { return isDisposed; }
        }

        /// <summary>
        /// Releases the bank.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;
        }
    }

    /// <summary>
    /// An XACT sound bank, the source of cues.
    /// </summary>
    public class SoundBank : IDisposable
    {
        private AudioEngine audioEngine;
        private bool isDisposed;

        /// <summary>
        /// Loads a sound bank (the file is not read).
        /// </summary>
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            this.audioEngine = audioEngine;
        }

        /// <summary>
        /// True once Dispose has run.
        /// </summary>
        public bool IsDisposed
        {
            get { return isDisposed; }
        }

        /// <summary>
        /// A new, unplayed cue of that name.
        /// </summary>
        public Cue GetCue(string name)
        {
            return new Cue(audioEngine, name);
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
            isDisposed = true;
        }
    }

    /// <summary>
    /// One playing instance of a sound-bank cue.
    /// </summary>
    public sealed class Cue : IDisposable
    {
        private AudioEngine audioEngine;
        private string name;
        private bool isPlaying;
        private bool isStopped;
        private bool isDisposed;

        internal Cue(AudioEngine audioEngine, string name)
        {
            this.audioEngine = audioEngine;
            this.name = name;
        }

        /// <summary>
        /// The cue's name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// True from Play until Stop.
        /// </summary>
        public bool IsPlaying
        {
            get { return isPlaying; }
        }

        /// <summary>
        /// True once stopped.
        /// </summary>
        public bool IsStopped
        {
            get { return isStopped; }
        }

        /// <summary>
        /// True once Dispose has run.
        /// </summary>
        public bool IsDisposed
        {
            get { return isDisposed; }
        }

        /// <summary>
        /// Starts the cue.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            isStopped = false;
            audioEngine.Started(this);
        }

        /// <summary>
        /// Stops the cue.
        /// </summary>
        public void Stop(AudioStopOptions options)
        {
            isPlaying = false;
            isStopped = true;
        }

        /// <summary>
        /// Stops and releases the cue.
        /// </summary>
        public void Dispose()
        {
            Stop(AudioStopOptions.Immediate);
            isDisposed = true;
        }
    }
}
