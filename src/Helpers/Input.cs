/*
 * Keyboard and gamepad state for every screen and both players. Update takes a new snapshot once
 * a frame, keeping the one before, so "JustPressed" means down this frame and up the frame before
 * and "Pressed" means held. The gamepad members read the pad of CurrentPlayer: 0 is player one's
 * pad (PlayerOneIndex) and 1 is player two's. The directions come from the D-pad and the left
 * stick, read with deadZone.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Pelravo.Helpers
{
    static class Input
    {
        /// <summary>
        /// How far the left stick must be pushed along an axis to count as a direction press.
        /// </summary>
        private const float StickPressThreshold = 0.5f;

        private static KeyboardState keyboardState, oldKeyboardState;
        private static GamePadState[] gamePadStates = new GamePadState[4];
        private static GamePadState[] oldGamePadStates = new GamePadState[4];
        private static PlayerIndex playerOneIndex = PlayerIndex.One;
        private static PlayerIndex playerTwoIndex = PlayerIndex.Two;

        /// <summary>
        /// Dead zone used when the pads are read: IndependentAxes in the menus, Circular in play.
        /// </summary>
        public static GamePadDeadZone deadZone = GamePadDeadZone.IndependentAxes;

        /// <summary>
        /// Whose pad the gamepad members read: 0 for player one, 1 for player two.
        /// </summary>
        public static int CurrentPlayer = 0;

        /// <summary>
        /// Set when a second player joins with PollPlayer(2); leaving the multiplayer level
        /// selection clears it.
        /// </summary>
        public static bool PlayerTwoActive = false;

        /// <summary>
        /// The pad player one pressed Start on.
        /// </summary>
        public static PlayerIndex PlayerOneIndex
        {
            get { return playerOneIndex; }
        }

        /// <summary>
        /// Takes this frame's keyboard and pad states, keeping last frame's for the edges.
        /// </summary>
        public static void Update()
        {
            oldKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();

            for (int i = 0; i < gamePadStates.Length; i++)
            {
                oldGamePadStates[i] = gamePadStates[i];
                gamePadStates[i] = GamePad.GetState((PlayerIndex)i, deadZone);
            }
        }

        #region Player and pad management

        private static PlayerIndex CurrentPad
        {
            get { return CurrentPlayer == 0 ? playerOneIndex : playerTwoIndex; }
        }

        private static GamePadState PadState
        {
            get { return gamePadStates[(int)CurrentPad]; }
        }

        private static GamePadState OldPadState
        {
            get { return oldGamePadStates[(int)CurrentPad]; }
        }

        /// <summary>
        /// Player 1: Start on any pad, which becomes player one's pad. Player 2: Start on a pad
        /// other than player one's, which becomes player two's pad and sets PlayerTwoActive.
        /// </summary>
        public static bool PollPlayer(int player)
        {
            for (int i = 0; i < gamePadStates.Length; i++)
            {
                PlayerIndex pad = (PlayerIndex)i;
                if (!ButtonJustPressed(gamePadStates[i], oldGamePadStates[i], Buttons.Start))
                    continue;

                if (player == 1)
                {
                    // Player two keeps a pad of its own: it takes the one player one left.
                    if (playerTwoIndex == pad)
                        playerTwoIndex = playerOneIndex;
                    playerOneIndex = pad;
                    return true;
                }
                if (player == 2 && pad != playerOneIndex)
                {
                    playerTwoIndex = pad;
                    PlayerTwoActive = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the pad of CurrentPlayer is connected.
        /// </summary>
        public static bool IsGamePadConnected
        {
            get { return PadState.IsConnected; }
        }

        /// <summary>
        /// Sets the vibration of a player's pad; player is 1 or 2.
        /// </summary>
        public static void Rumble(int player, float left, float right)
        {
            GamePad.SetVibration(player == 1 ? playerOneIndex : playerTwoIndex, left, right);
        }

        #endregion

        #region Gamepad

        private static bool ButtonJustPressed(GamePadState state, GamePadState oldState, Buttons button)
        {
            return state.IsButtonDown(button) && !oldState.IsButtonDown(button);
        }

        private static bool DirectionJustPressed(Buttons dPad, float stick, float oldStick)
        {
            bool down = PadState.IsButtonDown(dPad) || stick > StickPressThreshold;
            bool wasDown = OldPadState.IsButtonDown(dPad) || oldStick > StickPressThreshold;
            return down && !wasDown;
        }

        /// <summary>
        /// A on CurrentPlayer's pad, this frame only.
        /// </summary>
        public static bool GamePadAJustPressed
        {
            get { return ButtonJustPressed(PadState, OldPadState, Buttons.A); }
        }

        /// <summary>
        /// B on CurrentPlayer's pad, this frame only.
        /// </summary>
        public static bool GamePadBJustPressed
        {
            get { return ButtonJustPressed(PadState, OldPadState, Buttons.B); }
        }

        /// <summary>
        /// The style-bounce button.
        /// </summary>
        public static bool GamePadXJustPressed
        {
            get { return ButtonJustPressed(PadState, OldPadState, Buttons.X); }
        }

        /// <summary>
        /// Start on CurrentPlayer's pad, this frame only.
        /// </summary>
        public static bool GamePadStartJustPressed
        {
            get { return ButtonJustPressed(PadState, OldPadState, Buttons.Start); }
        }

        /// <summary>
        /// Up on CurrentPlayer's D-pad or left stick, this frame only.
        /// </summary>
        public static bool GamePadUpJustPressed
        {
            get { return DirectionJustPressed(Buttons.DPadUp, PadState.ThumbSticks.Left.Y, OldPadState.ThumbSticks.Left.Y); }
        }

        /// <summary>
        /// Down on CurrentPlayer's D-pad or left stick, this frame only.
        /// </summary>
        public static bool GamePadDownJustPressed
        {
            get { return DirectionJustPressed(Buttons.DPadDown, -PadState.ThumbSticks.Left.Y, -OldPadState.ThumbSticks.Left.Y); }
        }

        /// <summary>
        /// Left on CurrentPlayer's D-pad or left stick, this frame only.
        /// </summary>
        public static bool GamePadLeftJustPressed
        {
            get { return DirectionJustPressed(Buttons.DPadLeft, -PadState.ThumbSticks.Left.X, -OldPadState.ThumbSticks.Left.X); }
        }

        /// <summary>
        /// Right on CurrentPlayer's D-pad or left stick, this frame only.
        /// </summary>
        public static bool GamePadRightJustPressed
        {
            get { return DirectionJustPressed(Buttons.DPadRight, PadState.ThumbSticks.Left.X, OldPadState.ThumbSticks.Left.X); }
        }

        /// <summary>
        /// Left stick of CurrentPlayer's pad (movement), after the dead zone.
        /// </summary>
        public static Vector2 GamePadLeftThumb
        {
            get { return PadState.ThumbSticks.Left; }
        }

        /// <summary>
        /// Right stick of CurrentPlayer's pad (camera), after the dead zone.
        /// </summary>
        public static Vector2 GamePadRightThumb
        {
            get { return PadState.ThumbSticks.Right; }
        }

        #endregion

        #region Keyboard

        /// <summary>
        /// True while the key is held down.
        /// </summary>
        public static bool KeyboardKeyPressed(Keys key)
        {
            return keyboardState.IsKeyDown(key);
        }

        /// <summary>
        /// True when the key is down this frame and was up the frame before.
        /// </summary>
        public static bool KeyboardKeyJustPressed(Keys key)
        {
            return keyboardState.IsKeyDown(key) && !oldKeyboardState.IsKeyDown(key);
        }

        /// <summary>
        /// Space, this frame only.
        /// </summary>
        public static bool KeyboardSpaceJustPressed
        {
            get { return KeyboardKeyJustPressed(Keys.Space); }
        }

        /// <summary>
        /// The up arrow, this frame only.
        /// </summary>
        public static bool KeyboardUpJustPressed
        {
            get { return KeyboardKeyJustPressed(Keys.Up); }
        }

        /// <summary>
        /// The down arrow, this frame only.
        /// </summary>
        public static bool KeyboardDownJustPressed
        {
            get { return KeyboardKeyJustPressed(Keys.Down); }
        }

        /// <summary>
        /// The left arrow, this frame only.
        /// </summary>
        public static bool KeyboardLeftJustPressed
        {
            get { return KeyboardKeyJustPressed(Keys.Left); }
        }

        /// <summary>
        /// The right arrow, this frame only.
        /// </summary>
        public static bool KeyboardRightJustPressed
        {
            get { return KeyboardKeyJustPressed(Keys.Right); }
        }

        /// <summary>
        /// The up arrow, held.
        /// </summary>
        public static bool KeyboardUpPressed
        {
            get { return KeyboardKeyPressed(Keys.Up); }
        }

        /// <summary>
        /// The down arrow, held.
        /// </summary>
        public static bool KeyboardDownPressed
        {
            get { return KeyboardKeyPressed(Keys.Down); }
        }

        /// <summary>
        /// The left arrow, held.
        /// </summary>
        public static bool KeyboardLeftPressed
        {
            get { return KeyboardKeyPressed(Keys.Left); }
        }

        /// <summary>
        /// The right arrow, held.
        /// </summary>
        public static bool KeyboardRightPressed
        {
            get { return KeyboardKeyPressed(Keys.Right); }
        }

        #endregion
    }
}
