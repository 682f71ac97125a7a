/*
 * Stand-in for XNA Framework 3.1: the XACT audio engine (AudioEngine, AudioCategory,
 * AudioStopOptions). It accepts a settings path without reading the file, keeps each category's
 * volume, and plays nothing.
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

        /// <summary>
        /// Creates the engine for an XACT settings file (the file is not read).
        /// </summary>
        public AudioEngine(string settingsFile)
        {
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
        /// Advances the engine; there is nothing to advance.
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// Releases the engine.
        /// </summary>
        public void Dispose()
        {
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
        /// Sets the volume (1 is as authored).
        /// </summary>
        public void SetVolume(float volume)
        {
            data.Volume = volume;
        }

        /// <summary>
        /// Stops the playing cues; none is ever playing.
        /// </summary>
        public void Stop(AudioStopOptions options)
        {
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
