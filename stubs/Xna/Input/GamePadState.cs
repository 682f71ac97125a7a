/*
 * Stand-in for XNA Framework 3.1: GamePadState and its parts (GamePadButtons, GamePadDPad,
 * GamePadThumbSticks, GamePadTriggers), snapshots of one pad built by GamePad.GetState.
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
            AddDirections(ref this.pressed, thumbSticks.Left, Input.Buttons.LeftThumbstickLeft, Input.Buttons.LeftThumbstickRight, Input.Buttons.LeftThumbstickDown, Input.Buttons.LeftThumbstickUp);
            AddDirections(ref this.pressed, thumbSticks.Right, Input.Buttons.RightThumbstickLeft, Input.Buttons.RightThumbstickRight, Input.Buttons.RightThumbstickDown, Input.Buttons.RightThumbstickUp);
            if (triggers.Left > DirectionThreshold)
            {
                this.pressed |= Input.Buttons.LeftTrigger;
            }
            if (triggers.Right > DirectionThreshold)
            {
                this.pressed |= Input.Buttons.RightTrigger;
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
        /// The face, shoulder, stick and menu buttons.
        /// </summary>
        public GamePadButtons Buttons
        {
            get { return new GamePadButtons(pressed); }
        }

        /// <summary>
        /// The directional pad.
        /// </summary>
        public GamePadDPad DPad
        {
            get
            {
                return new GamePadDPad(State(Input.Buttons.DPadUp), State(Input.Buttons.DPadDown),
                    State(Input.Buttons.DPadLeft), State(Input.Buttons.DPadRight));
            }
        }

        /// <summary>
        /// The thumbstick positions, -1 to 1 per axis, up positive.
        /// </summary>
        public GamePadThumbSticks ThumbSticks
        {
            get { return thumbSticks; }
        }

        /// <summary>
        /// The trigger positions, 0 to 1.
        /// </summary>
        public GamePadTriggers Triggers
        {
            get { return triggers; }
        }

        /// <summary>
        /// True when every button given is pressed.
        /// </summary>
        public bool IsButtonDown(Buttons button)
        {
            return (pressed & button) == button;
        }

        /// <summary>
        /// True when every button given is released.
        /// </summary>
        public bool IsButtonUp(Buttons button)
        {
            return (pressed & button) == 0;
        }

        private ButtonState State(Buttons button)
        {
            return (pressed & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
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
    /// The buttons of a pad other than the directional pad.
    /// </summary>
    public struct GamePadButtons
    {
        private Buttons buttons;

        /// <summary>
        /// A snapshot with the given buttons pressed.
        /// </summary>
        public GamePadButtons(Buttons buttons)
        {
            this.buttons = buttons;
        }

        /// <summary>The A button.</summary>
        public ButtonState A { get { return State(Input.Buttons.A); } }

        /// <summary>The B button.</summary>
        public ButtonState B { get { return State(Input.Buttons.B); } }

        /// <summary>The X button.</summary>
        public ButtonState X { get { return State(Input.Buttons.X); } }

        /// <summary>The Y button.</summary>
        public ButtonState Y { get { return State(Input.Buttons.Y); } }

        /// <summary>The BACK button.</summary>
        public ButtonState Back { get { return State(Input.Buttons.Back); } }

        /// <summary>The START button.</summary>
        public ButtonState Start { get { return State(Input.Buttons.Start); } }

        /// <summary>The big button.</summary>
        public ButtonState BigButton { get { return State(Input.Buttons.BigButton); } }

        /// <summary>The left bumper.</summary>
        public ButtonState LeftShoulder { get { return State(Input.Buttons.LeftShoulder); } }

        /// <summary>The right bumper.</summary>
        public ButtonState RightShoulder { get { return State(Input.Buttons.RightShoulder); } }

        /// <summary>The left stick pressed in.</summary>
        public ButtonState LeftStick { get { return State(Input.Buttons.LeftStick); } }

        /// <summary>The right stick pressed in.</summary>
        public ButtonState RightStick { get { return State(Input.Buttons.RightStick); } }

        private ButtonState State(Buttons button)
        {
            return (buttons & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }

    /// <summary>
    /// The directional pad of a pad.
    /// </summary>
    public struct GamePadDPad
    {
        private ButtonState up;
        private ButtonState down;
        private ButtonState left;
        private ButtonState right;

        /// <summary>
        /// A snapshot with the given directions.
        /// </summary>
        public GamePadDPad(ButtonState upValue, ButtonState downValue, ButtonState leftValue, ButtonState rightValue)
        {
            up = upValue;
            down = downValue;
            left = leftValue;
            right = rightValue;
        }

        /// <summary>Up.</summary>
        public ButtonState Up { get { return up; } }

        /// <summary>Down.</summary>
        public ButtonState Down { get { return down; } }

        /// <summary>Left.</summary>
        public ButtonState Left { get { return left; } }

        /// <summary>Right.</summary>
        public ButtonState Right { get { return right; } }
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
