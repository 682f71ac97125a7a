/*
 * Stand-in for XNA Framework 3.1: the XACT audio engine (AudioEngine, AudioCategory,
 * AudioStopOptions). It accepts a settings path without reading the file, keeps each category's
 * volume, tracks the cues started through Cue.Play, and plays nothing. Without the bank files it
 * cannot tell which category a cue belongs to, so stopping a category stops every playing cue.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// The XACT engine.
    /// </summary>
    public class AudioEngine : IDisposable
    {
        private Dictionary<string, AudioCategory.Data> categories = new Dictionary<string, AudioCategory.Data>();
        private List<Cue> playingCues = new List<Cue>();
        private bool isDisposed;

        /// <summary>
        /// Creates the engine for an XACT settings file (the file is not read).
        /// </summary>
        public AudioEngine(string settingsFile)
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
        /// The category of that name; the same name always gives the same category.
        /// </summary>
        public AudioCategory GetCategory(string name)
        {
            AudioCategory.Data data;
            if (!categories.TryGetValue(name, out data))
            {
                data = new AudioCategory.Data(this, name);
                categories.Add(name, data);
            }
            return new AudioCategory(data);
        }

        /// <summary>
        /// Advances the engine; drops cues that have stopped.
        /// </summary>
        public void Update()
        {
            playingCues.RemoveAll(delegate(Cue cue) { return !cue.IsPlaying; });
        }

        /// <summary>
        /// Releases the engine.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;
        }

        internal void Started(Cue cue)
        {
            playingCues.Add(cue);
        }

        internal void StopAll()
        {
            foreach (Cue cue in playingCues.ToArray())
            {
                cue.Stop(AudioStopOptions.Immediate);
            }
            playingCues.Clear();
        }
    }

    /// <summary>
    /// A named group of sounds sharing a volume.
    /// </summary>
    public struct AudioCategory
    {
        /// <summary>
        /// The engine-wide record behind every copy of a category.
        /// </summary>
        internal sealed class Data
        {
            internal AudioEngine Engine;
            internal string Name;
            internal float Volume = 1f;

            internal Data(AudioEngine engine, string name)
            {
                Engine = engine;
                Name = name;
            }
        }

        private Data data;

        internal AudioCategory(Data data)
        {
            this.data = data;
        }

        /// <summary>
        /// The category's name.
        /// </summary>
        public string Name
        {
            get { return data.Name; }
        }

        /// <summary>
        /// Sets the volume (1 is as authored).
        /// </summary>
        public void SetVolume(float volume)
        {
            data.Volume = volume;
        }

        /// <summary>
        /// Stops the playing cues.
        /// </summary>
        public void Stop(AudioStopOptions options)
        {
            data.Engine.StopAll();
        }
    }

    /// <summary>
    /// How a stop ends a sound.
    /// </summary>
    public enum AudioStopOptions
    {
        /// <summary>
        /// With its authored release.
        /// </summary>
        AsAuthored = 0,

        /// <summary>
        /// At once.
        /// </summary>
        Immediate = 1
    }
}
