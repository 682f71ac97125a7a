/*
 * Stand-in for XNA Framework 3.1: Keyboard and KeyboardState. The keys held down are those of the
 * input-script line being played (see InputScript).
 */
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Reads the keyboard.
    /// </summary>
    public static class Keyboard
    {
        /// <summary>
        /// The keys held down now.
        /// </summary>
        public static KeyboardState GetState()
        {
            return new KeyboardState(InputScript.HeldKeys);
        }
    }

    /// <summary>
    /// The keys held down at one moment.
    /// </summary>
    public struct KeyboardState
    {
        private Keys[] pressedKeys;

        /// <summary>
        /// A snapshot with the given keys held down.
        /// </summary>
        public KeyboardState(params Keys[] keys)
        {
            pressedKeys = (Keys[])keys.Clone();
        }

        /// <summary>
        /// True when the key is held down.
        /// </summary>
        public bool IsKeyDown(Keys key)
        {
            return pressedKeys != null && System.Array.IndexOf(pressedKeys, key) >= 0;
        }
    }
}
