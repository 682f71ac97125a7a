/*
 * Wraps a static audio engine, wave bank and sound bank, with three volume categories: music,
 * loopable sounds and default. The static constructor loads everything once. Each playback or
 * volume method returns at once when the sound bank is null, so a failed load leaves the game
 * silent rather than stopping it. Volumes come from the game settings, and the loopable category
 * is held at zero except during a crossfade.
 */
using System;
using System.IO;
using Pelravo.Game;
using Pelravo.Helpers;
using Microsoft.Xna.Framework.Audio;

namespace Pelravo.Sounds
{
    public class Sound
    {        
        static AudioEngine audioEngine;
        static WaveBank waveBank;        
        public static bool PlayingTitleTrack = false;
        static SoundBank soundBank;
        static AudioCategory musicCategory;
        static AudioCategory loopableSounds;
        static AudioCategory defaultSounds;

        static Sound()
        {
            try
            {
                string directory = Directories.SoundsDirectory;

                audioEngine = new AudioEngine(Path.Combine(directory, "PelravoAudio.xgs"));
                waveBank = new WaveBank(audioEngine, Path.Combine(directory, "PelravoWaveBank.xwb"));

                // The sound bank is created only once the wave bank exists.
                if (waveBank != null)
                {
                    soundBank = new SoundBank(audioEngine, Path.Combine(directory, "PelravoSoundBank.xsb"));
                }

                musicCategory = audioEngine.GetCategory("Music");
                loopableSounds = audioEngine.GetCategory("LoopableSounds");
                defaultSounds = audioEngine.GetCategory("Default");
                SetVolume();
            }
            catch (Exception ex)
            {
                // Failure is logged rather than thrown so the game still runs without audio; the
                // play and volume methods then return at once, as the sound bank is null.
                Log.Write("Failed to create sound class: " + ex);
            }
        }

        public static void Play(string soundName)
        {
            if (soundBank == null)
                return;

            try
            {
                // A cue that fails to play is logged, and the game carries on.
                soundBank.PlayCue(soundName);
            } 
            catch (Exception ex)
            {
                Log.Write("Playing sound " + soundName + " failed: " + ex);
            }
        }

        public static void PlayStatic()
        {
            if (soundBank == null)
                return;
            // The loopable category is muted first, so a cue playing in it stays silent until
            // Crossfade raises it.
            loopableSounds.SetVolume(0);
            Play(SoundFiles.Static);
        }

        public static void Play(SoundFiles sound)
        {
            if (soundBank == null)
                return;
            // Every enum-based play restores the music and default volumes from the settings and
            // mutes the loopable category, which undoes any crossfade in progress.
            musicCategory.SetVolume(GameSettings.Default.Volume);
            defaultSounds.SetVolume(GameSettings.Default.Volume);
            loopableSounds.SetVolume(0);
            // The cue name is the enum member's name.
            Play(sound.ToString());
            if (sound == SoundFiles.Pelravo)
            {
                PlayingTitleTrack = true;
            }
        }

        public static void Crossfade(float staticVolume)
        {           
            if (soundBank == null)
                return;
            // Splits the settings volume between music and loopable sounds. With a volume of 0.8
            // and a staticVolume of 0.25, music plays at 0.6 and loopables at 0.2.
            musicCategory.SetVolume(GameSettings.Default.Volume * (1 - staticVolume));
            loopableSounds.SetVolume(GameSettings.Default.Volume * staticVolume);
        }

        public static void StopMusic()
        {
            if (soundBank == null)
                return;
            // All three categories are stopped, not only music, and the title track flag is
            // cleared with them.
            musicCategory.Stop(AudioStopOptions.AsAuthored);
            loopableSounds.Stop(AudioStopOptions.AsAuthored);
            defaultSounds.Stop(AudioStopOptions.AsAuthored);
            PlayingTitleTrack = false;
        }

        public static void SetVolume()
        {            
            if (soundBank == null)
                return;
            musicCategory.SetVolume(GameSettings.Default.Volume);
            defaultSounds.SetVolume(GameSettings.Default.Volume);
            loopableSounds.SetVolume(0);
        }

        public static void Update()
        {
            // This checks the engine rather than the sound bank, so the engine is still updated if
            // it loaded but a later step failed.
            if (audioEngine != null)
            {
                audioEngine.Update();
            }
        }
    }
}
