/*
 * Stand-in for XNA Framework 3.1: Buttons (the gamepad's buttons and stick/trigger directions as
 * flags), ButtonState and GamePadDeadZone.
 */
using System;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Gamepad buttons, plus stick directions and triggers read as buttons.
    /// </summary>
    [Flags]
    public enum Buttons
    {
        DPadUp = 1,
        DPadDown = 2,
        DPadLeft = 4,
        DPadRight = 8,
        Start = 16,
        Back = 32,
        LeftStick = 64,
        RightStick = 128,
        LeftShoulder = 256,
        RightShoulder = 512,
        BigButton = 2048,
        A = 4096,
        B = 8192,
        X = 16384,
        Y = 32768,
        LeftThumbstickLeft = 2097152,
        RightTrigger = 4194304,
        LeftTrigger = 8388608,
        RightThumbstickUp = 16777216,
        RightThumbstickDown = 33554432,
        RightThumbstickRight = 67108864,
        RightThumbstickLeft = 134217728,
        LeftThumbstickUp = 268435456,
        LeftThumbstickDown = 536870912,
        LeftThumbstickRight = 1073741824
    }

    /// <summary>
    /// Whether a button is pressed.
    /// </summary>
    public enum ButtonState
    {
        /// <summary>
        /// Not pressed.
        /// </summary>
        Released = 0,

        /// <summary>
        /// Pressed.
        /// </summary>
        Pressed = 1
    }

    /// <summary>
    /// How GamePad.GetState filters small stick movements.
    /// </summary>
    public enum GamePadDeadZone
    {
        /// <summary>
        /// Raw stick values.
        /// </summary>
        None = 0,

        /// <summary>
        /// Each axis is zeroed on its own inside the dead zone.
        /// </summary>
        IndependentAxes = 1,

        /// <summary>
        /// The stick is zeroed while its distance from the centre is inside the dead zone.
        /// </summary>
        Circular = 2
    }
}
