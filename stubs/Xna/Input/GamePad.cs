/*
 * Stand-in for XNA Framework 3.1: GamePad. Pads One and Two are connected and driven by the input
 * script (see InputScript); Three and Four are disconnected. GetState applies the dead zone asked
 * for to the sticks and triggers. Vibration is kept per pad, not felt.
 */
using System;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Reads the gamepads and sets their vibration.
    /// </summary>
    public static class GamePad
    {
        // Dead zones as fractions of full travel.
        private const float LeftThumbDeadZone = 7849f / 32767f;
        private const float RightThumbDeadZone = 8689f / 32767f;
        private const float TriggerDeadZone = 30f / 255f;

        // Motor speeds last set, per pad (0 to 1).
        private static float[] leftMotor = new float[4];
        private static float[] rightMotor = new float[4];

        /// <summary>
        /// The pad's state with the given dead zone applied to sticks and triggers.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex, GamePadDeadZone deadZoneMode)
        {
            if (!IsConnected(playerIndex))
            {
                return new GamePadState();
            }
            PadInput pad = InputScript.HeldPad((int)playerIndex);
            Vector2 left = ApplyDeadZone(pad.LeftStick, LeftThumbDeadZone, deadZoneMode);
            Vector2 right = ApplyDeadZone(pad.RightStick, RightThumbDeadZone, deadZoneMode);
            float leftTrigger = pad.LeftTrigger;
            float rightTrigger = pad.RightTrigger;
            if (deadZoneMode != GamePadDeadZone.None)
            {
                leftTrigger = Rescale(leftTrigger, TriggerDeadZone);
                rightTrigger = Rescale(rightTrigger, TriggerDeadZone);
            }
            return new GamePadState(true, pad.Buttons, new GamePadThumbSticks(left, right), new GamePadTriggers(leftTrigger, rightTrigger));
        }

        /// <summary>
        /// Sets the pad's motor speeds (0 to 1); false when the pad is not connected.
        /// </summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            if (!IsConnected(playerIndex))
            {
                return false;
            }
            GamePad.leftMotor[(int)playerIndex] = leftMotor;
            GamePad.rightMotor[(int)playerIndex] = rightMotor;
            return true;
        }

        private static bool IsConnected(PlayerIndex playerIndex)
        {
            return playerIndex == PlayerIndex.One || playerIndex == PlayerIndex.Two;
        }

        private static Vector2 ApplyDeadZone(Vector2 stick, float deadZone, GamePadDeadZone mode)
        {
            if (mode == GamePadDeadZone.IndependentAxes)
            {
                return new Vector2(Rescale(stick.X, deadZone), Rescale(stick.Y, deadZone));
            }
            if (mode == GamePadDeadZone.Circular)
            {
                float length = (float)Math.Sqrt(stick.X * stick.X + stick.Y * stick.Y);
                float scaled = Rescale(Math.Min(length, 1f), deadZone);
                if (scaled == 0f)
                {
                    return Vector2.Zero;
                }
                return new Vector2(stick.X * scaled / length, stick.Y * scaled / length);
            }
            return stick;
        }

        // Zero inside the dead zone, the rest of the travel stretched back to the full range.
        private static float Rescale(float value, float deadZone)
        {
            float magnitude = Math.Abs(value);
            if (magnitude <= deadZone)
            {
                return 0f;
            }
            return Math.Sign(value) * (Math.Min(magnitude, 1f) - deadZone) / (1f - deadZone);
        }
    }
}
