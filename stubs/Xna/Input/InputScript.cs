/*
 * Stand-in for XNA Framework 3.1 (no XNA type): the input script that drives Keyboard and GamePad.
 * Game.Run opens one over Console.In and advances it once a frame, before Update.
 *   - A line lists what is held down together: Keys names (Space, Enter, W), pad buttons
 *     PadN.<Buttons name> (Pad1.A, Pad2.Start, Pad1.DPadDown), sticks PadN.LeftStick=x,y and
 *     PadN.RightStick=x,y; an optional last token for=<ms> (default 100). They are held for that
 *     much game time, then everything is released for one frame before the next line.
 *   - "wait <ms>" holds nothing for that long.
 *   - Blank lines are skipped; an unknown token is reported on stderr and left out.
 *   - When every line has played out and the input has ended, Advance returns false.
 * Redirected input is read synchronously; a terminal is read by a background thread, so the game
 * keeps running while nothing is typed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// What one pad holds during a line.
    /// </summary>
    internal sealed class PadInput
    {
        internal Buttons Buttons;
        internal Vector2 LeftStick;
        internal Vector2 RightStick;
        internal float LeftTrigger;
        internal float RightTrigger;
    }

    /// <summary>
    /// One line of the script.
    /// </summary>
    internal sealed class ScriptStep
    {
        internal bool IsWait;
        internal TimeSpan Duration = TimeSpan.FromMilliseconds(100);
        internal List<Keys> Keys = new List<Keys>();
        internal PadInput[] Pads = new PadInput[] { new PadInput(), new PadInput(), new PadInput(), new PadInput() };
    }

    /// <summary>
    /// Plays input lines in order on game time.
    /// </summary>
    internal sealed class InputScript
    {
        private static readonly ScriptStep Nothing = new ScriptStep();
        private static InputScript current;

        private TextReader reader;
        private bool background;
        private Queue<string> lines = new Queue<string>();
        private bool endOfInput;
        private bool drained;
        private ScriptStep step;
        private TimeSpan remaining;
        private ScriptStep held = Nothing;

        private InputScript(TextReader reader, bool background)
        {
            this.reader = reader;
            this.background = background;
            if (background)
            {
                Thread thread = new Thread(ReadLines);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// Opens a script over Console.In as it is now; it drives input until End.
        /// </summary>
        internal static InputScript Begin()
        {
            current = new InputScript(Console.In, !Console.IsInputRedirected);
            return current;
        }

        /// <summary>
        /// Stops this script driving input; everything reads as released.
        /// </summary>
        internal void End()
        {
            if (current == this)
            {
                current = null;
            }
        }

        /// <summary>
        /// The keys held now.
        /// </summary>
        internal static Keys[] HeldKeys
        {
            get { return current == null ? new Keys[0] : current.held.Keys.ToArray(); }
        }

        /// <summary>
        /// What the pad of the given index holds now.
        /// </summary>
        internal static PadInput HeldPad(int index)
        {
            return current == null ? Nothing.Pads[index] : current.held.Pads[index];
        }

        /// <summary>
        /// Moves the script on by the game time since the last frame and sets what is held this
        /// frame. Returns false once every line has played out and the input has ended.
        /// </summary>
        internal bool Advance(TimeSpan elapsed)
        {
            if (step != null)
            {
                remaining -= elapsed;
                if (remaining > TimeSpan.Zero)
                {
                    return true;
                }
                bool release = !step.IsWait;
                step = null;
                held = Nothing;
                if (release)
                {
                    // One frame with everything released, so the next line is a new press.
                    return true;
                }
            }

            while (true)
            {
                string line = NextLine();
                if (line == null)
                {
                    held = Nothing;
                    return !drained;
                }
                ScriptStep next = Parse(line);
                if (next == null || (next.IsWait && next.Duration <= TimeSpan.Zero))
                {
                    continue;
                }
                step = next;
                remaining = next.Duration;
                held = next.IsWait ? Nothing : next;
                return true;
            }
        }

        private string NextLine()
        {
            if (!background)
            {
                if (drained)
                {
                    return null;
                }
                string line = reader.ReadLine();
                drained = line == null;
                return line;
            }
            lock (lines)
            {
                if (lines.Count > 0)
                {
                    return lines.Dequeue();
                }
                drained = endOfInput;
                return null;
            }
        }

        private void ReadLines()
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                lock (lines)
                {
                    lines.Enqueue(line);
                }
            }
            // Set after the last line is queued, so no line is missed when the end is seen.
            lock (lines)
            {
                endOfInput = true;
            }
        }

        private static ScriptStep Parse(string line)
        {
            string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 0)
            {
                return null;
            }
            ScriptStep result = new ScriptStep();
            int milliseconds;
            if (tokens[0] == "wait")
            {
                if (tokens.Length != 2 || !int.TryParse(tokens[1], NumberStyles.None, CultureInfo.InvariantCulture, out milliseconds))
                {
                    Console.Error.WriteLine("input: bad wait line '" + line + "', skipped");
                    return null;
                }
                result.IsWait = true;
                result.Duration = TimeSpan.FromMilliseconds(milliseconds);
                return result;
            }
            for (int i = 0; i < tokens.Length; i++)
            {
                string token = tokens[i];
                if (i == tokens.Length - 1 && token.StartsWith("for=", StringComparison.Ordinal)
                    && int.TryParse(token.Substring(4), NumberStyles.None, CultureInfo.InvariantCulture, out milliseconds))
                {
                    result.Duration = TimeSpan.FromMilliseconds(milliseconds);
                }
                else if (Enum.IsDefined(typeof(Keys), token))
                {
                    result.Keys.Add((Keys)Enum.Parse(typeof(Keys), token));
                }
                else if (!ParsePadToken(token, result))
                {
                    Console.Error.WriteLine("input: unknown token '" + token + "' in line '" + line + "', ignored");
                }
            }
            return result;
        }

        // PadN.<Buttons name>, PadN.LeftStick=x,y or PadN.RightStick=x,y with N from 1 to 4.
        private static bool ParsePadToken(string token, ScriptStep result)
        {
            if (token.Length < 6 || !token.StartsWith("Pad", StringComparison.Ordinal) || token[3] < '1' || token[3] > '4' || token[4] != '.')
            {
                return false;
            }
            PadInput pad = result.Pads[token[3] - '1'];
            string name = token.Substring(5);
            int equals = name.IndexOf('=');
            if (equals >= 0)
            {
                string[] values = name.Substring(equals + 1).Split(',');
                float x;
                float y;
                if (values.Length != 2
                    || !float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    || !float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    return false;
                }
                string stick = name.Substring(0, equals);
                if (stick == "LeftStick")
                {
                    pad.LeftStick = new Vector2(x, y);
                    return true;
                }
                if (stick == "RightStick")
                {
                    pad.RightStick = new Vector2(x, y);
                    return true;
                }
                return false;
            }
            if (!Enum.IsDefined(typeof(Buttons), name))
            {
                return false;
            }
            Buttons button = (Buttons)Enum.Parse(typeof(Buttons), name);
            // Stick directions and triggers held as buttons move the stick or trigger fully.
            switch (button)
            {
                case Buttons.LeftThumbstickLeft: pad.LeftStick.X = -1f; break;
                case Buttons.LeftThumbstickRight: pad.LeftStick.X = 1f; break;
                case Buttons.LeftThumbstickDown: pad.LeftStick.Y = -1f; break;
                case Buttons.LeftThumbstickUp: pad.LeftStick.Y = 1f; break;
                case Buttons.RightThumbstickLeft: pad.RightStick.X = -1f; break;
                case Buttons.RightThumbstickRight: pad.RightStick.X = 1f; break;
                case Buttons.RightThumbstickDown: pad.RightStick.Y = -1f; break;
                case Buttons.RightThumbstickUp: pad.RightStick.Y = 1f; break;
                case Buttons.LeftTrigger: pad.LeftTrigger = 1f; break;
                case Buttons.RightTrigger: pad.RightTrigger = 1f; break;
                default: pad.Buttons |= button; break;
            }
            return true;
        }
    }
}
