/*
 * Stand-in for XNA Framework 3.1: GamePadState and its parts (GamePadThumbSticks,
 * GamePadTriggers), snapshots of one pad built by GamePad.GetState.
 */
using System;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The state of one gamepad at one moment.
    /// </summary>
    public struct GamePadState
    {
        private const float DirectionThreshold = 0.5f;

        private bool isConnected;
        private Buttons pressed;
        private GamePadThumbSticks thumbSticks;
        private GamePadTriggers triggers;

        internal GamePadState(bool isConnected, Buttons pressed, GamePadThumbSticks thumbSticks, GamePadTriggers triggers)
        {
            this.isConnected = isConnected;
            this.thumbSticks = thumbSticks;
            this.triggers = triggers;
            // Stick directions and triggers count as pressed past half way.
            this.pressed = pressed;
            AddDirections(ref this.pressed, thumbSticks.Left, Buttons.LeftThumbstickLeft, Buttons.LeftThumbstickRight, Buttons.LeftThumbstickDown, Buttons.LeftThumbstickUp);
            AddDirections(ref this.pressed, thumbSticks.Right, Buttons.RightThumbstickLeft, Buttons.RightThumbstickRight, Buttons.RightThumbstickDown, Buttons.RightThumbstickUp);
            if (triggers.Left > DirectionThreshold)
            {
                this.pressed |= Buttons.LeftTrigger;
            }
            if (triggers.Right > DirectionThreshold)
            {
                this.pressed |= Buttons.RightTrigger;
            }
        }

        /// <summary>
        /// True when the pad is connected.
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
        }

        /// <summary>
        /// The thumbstick positions, -1 to 1 per axis, up positive.
        /// </summary>
        public GamePadThumbSticks ThumbSticks
        {
            get { return thumbSticks; }
        }

        /// <summary>
        /// True when every button given is pressed.
        /// </summary>
        public bool IsButtonDown(Buttons button)
        {
            return (pressed & button) == button;
        }

        private static void AddDirections(ref Buttons pressed, Vector2 stick, Buttons left, Buttons right, Buttons down, Buttons up)
        {
            if (stick.X < -DirectionThreshold)
            {
                pressed |= left;
            }
            if (stick.X > DirectionThreshold)
            {
                pressed |= right;
            }
            if (stick.Y < -DirectionThreshold)
            {
                pressed |= down;
            }
            if (stick.Y > DirectionThreshold)
            {
                pressed |= up;
            }
        }
    }

    /// <summary>
    /// The two thumbsticks of a pad.
    /// </summary>
    public struct GamePadThumbSticks
    {
        private Vector2 left;
        private Vector2 right;

        /// <summary>
        /// A snapshot with the given stick positions.
        /// </summary>
        public GamePadThumbSticks(Vector2 leftThumbstick, Vector2 rightThumbstick)
        {
            left = leftThumbstick;
            right = rightThumbstick;
        }

        /// <summary>The left stick.</summary>
        public Vector2 Left { get { return left; } }

        /// <summary>The right stick.</summary>
        public Vector2 Right { get { return right; } }
    }

    /// <summary>
    /// The two triggers of a pad.
    /// </summary>
    public struct GamePadTriggers
    {
        private float left;
        private float right;

        /// <summary>
        /// A snapshot with the given trigger positions.
        /// </summary>
        public GamePadTriggers(float leftTrigger, float rightTrigger)
        {
            left = leftTrigger;
            right = rightTrigger;
        }

        /// <summary>The left trigger.</summary>
        public float Left { get { return left; } }

        /// <summary>The right trigger.</summary>
        public float Right { get { return right; } }
    }
}
