/*
 * Runs a two-player split-screen round in which each player has their own pause flag, countdown
 * state and combo meter, and a shared clock decides the winner from the share of the level each
 * player owns. Each frame, Run reads both pads' Start buttons, renders the scene and the HUD, and
 * then does one of two things: it updates the level and both players, or, while either player is
 * paused, it shows the pause menu to whichever player paused. After that, two parallel state
 * switches drive each player's countdown, play, fall reset and result screen. The input helper's
 * CurrentPlayer is switched between 0 and 1 throughout, so each pad read hits the right
 * controller. Terminate restores the projection and viewport that the constructor changed and
 * hands control back to the menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Pelravo.Sounds;
using Pelravo.Levels;
using Pelravo.Game;
using Helper = Pelravo.Helpers;
using Pelravo.Graphics;

namespace Pelravo.GameScreens
{
    /// <summary>
    /// This is a customised version of the Game class, specific for 2 players
    /// </summary>
    public class MultiPlayerGame : PelravoGame
    {
        /// <summary>
        /// One 128x128 cell of the combo-meter texture. The cells sit with a one-pixel gap between
        /// them, so Run picks cell k by offsetting Width + 1 or Height + 1 per step.
        /// </summary>
        protected readonly Rectangle SourceComboMeter = new Rectangle(0, 0, 128, 128);
        /// <summary>
        /// Player one's meter placement in percent of the screen (x, y, width, height), scaled to
        /// pixels in the constructor.
        /// </summary>
        protected readonly Rectangle PercentComboMeter = new Rectangle(10, 73, 10, 17);
        /// <summary>
        /// Same size as player one's meter but placed 80 percent across, which puts it in the right
        /// half.
        /// </summary>
        protected readonly Rectangle P2PercentComboMeter = new Rectangle(80, 73, 10, 17);
        /// <summary>
        /// Pixel rectangles computed in the constructor from the percent rectangles above.
        /// </summary>
        protected Rectangle DestComboMeter;
        protected Rectangle P2DestComboMeter;

        /// <summary>
        /// Player two's counterpart of CurrentGameState; it moves through Starting, InProgress and
        /// the result states independently of player one.
        /// </summary>
        public GameState PlayerTwoState;

        /// <summary>
        /// Index 0 holds the base player and index 1 holds player2; ActivePlayer indexes into this
        /// array.
        /// </summary>
        protected Player[] playerList = new Player[2];
        public Player player2 = new Player(2, "art_red", new Vector3(0, 120, 0));
        /// <summary>
        /// Milliseconds player two has spent in the current countdown, mirroring fadeInTime for
        /// player one.
        /// </summary>
        protected float p2FadeInTime;

        /// <summary>
        /// Shared round clock: 100000 ms is 100 seconds. It is shown as whole seconds and counts
        /// down only while mpGameActive is set and nobody is paused.
        /// </summary>
        protected float mpGameTime = 100000; // in milli seconds
        /// <summary>
        /// Set only when player one's countdown reaches Go!, and cleared when the clock runs out,
        /// so the outcome is decided once.
        /// </summary>
        protected bool mpGameActive;
        protected MultiPlayerLevel mpLevel;

        protected Rectangle p1Rect;
        protected Rectangle p2Rect;

        /// <summary>
        /// Pause flag for player two; the inherited paused field plays the same role for player
        /// one, and HandlePausedInput serves whichever one is set.
        /// </summary>
        protected bool p2Paused;

        // current player (1 or 2!)
        public override Player Player
        {
            // Returns the player selected by ActivePlayer. Run sets it to 0 and then 1 around the
            // collision checks, so a read of Player during a check returns the player being
            // tested.
            get { return playerList[ActivePlayer]; }
        }

        /// <summary>
        /// Initialize a multiplayer-game
        /// </summary>
        public MultiPlayerGame(MultiPlayerLevel level)
            : base(level)
        {
            // Kept as the concrete MultiPlayerLevel so the ownership percentages, multipliers and
            // particle rings can be reached without casting.
            mpLevel = level;

            isGame = true;

            // Each player sees half the screen width, so the half projection stays in use until
            // Terminate puts back the default.
            BaseGame.ProjectionMatrix = BaseGame.HalfProjectionMatrix;

            // set the number of players
            numPlayers = 2;

            // player2 is created by its field initializer, so its mesh is pointed at the shared
            // shader effect here.
            player2.mesh.ChangeEffectUsedByModel(shader);

            playerList[0] = player;
            playerList[1] = player2;

            // Both players start in the countdown state.
            CurrentGameState = GameState.Starting;
            PlayerTwoState = GameState.Starting;
            p2FadeInTime = 0;

            // p2Rect starts at the midpoint and runs to the screen's edge. On odd widths the two
            // halves differ by one pixel.
            p1Rect = new Rectangle(0, 0, BaseGame.Width / 2, BaseGame.Height);
            // For a width of 1280, both halves are 640 pixels wide, with p2Rect starting at x =
            // 640.
            p2Rect = new Rectangle(BaseGame.Width / 2, 0,
                BaseGame.Width - BaseGame.Width / 2, BaseGame.Height);

            // Each percent value is multiplied by 0.01 and the screen size, then truncated. On a
            // 1280x720 screen, player one's meter comes out at roughly x 128, y 525, width 128,
            // height 122.
            DestComboMeter = new Rectangle((int)(PercentComboMeter.X * 0.01f * BaseGame.Width),
                (int)(PercentComboMeter.Y * 0.01f * BaseGame.Height),
                (int)(PercentComboMeter.Width * 0.01f * BaseGame.Width),
                (int)(PercentComboMeter.Height * 0.01f * BaseGame.Height));

            // Player two's meter uses the same formula; at 1280 wide its x is about 1024.
            P2DestComboMeter =
                new Rectangle((int)(P2PercentComboMeter.X * 0.01f * BaseGame.Width),
                    (int)(P2PercentComboMeter.Y * 0.01f * BaseGame.Height),
                    (int)(P2PercentComboMeter.Width * 0.01f * BaseGame.Width),
                    (int)(P2PercentComboMeter.Height * 0.01f * BaseGame.Height));
        }

        /// <summary>
        /// Sets the view rotation matrix to the view rotation of the player
        /// </summary>
        /// <param name="index">The player index</param>
        public override void SetPlayerView(int index)
        {
            // ActivePlayer is set first, so the Player property also reflects the chosen player
            // after this call.
            ActivePlayer = index;

            // The view comes from that player's own camera, so each half of the screen is drawn
            // from a different viewpoint.
            BaseGame.ViewMatrix = playerList[ActivePlayer].Camera.View;
        }

        /// <summary>
        /// Sets the player viewport
        /// </summary>
        /// <param name="index">The index of the player that the viewport belongs to (-1 for no viewport/original viewport)</param>
        public override void SetPlayerViewport(int index)
        {
            // Any index other than -1, 0 or 1 leaves the device viewport as it is.
            switch (index)
            {
                case -1:
                    BaseGame.Device.Viewport = BaseGame.DefaultViewport;
                    break;

                case 0:
                    BaseGame.Device.Viewport = BaseGame.LeftViewport;
                    break;

                case 1:
                    BaseGame.Device.Viewport = BaseGame.RightViewport;
                    break;
            }
        }

        /// <summary>
        /// retrieves a player rectangle
        /// </summary>
        /// <param name="index">the player index - 0 for left, 1 for right</param>
        /// <returns>the player rectangle</returns>
        public override Rectangle? RetrievePlayerRectangle(int index)
        {
            // Every index other than 0, including -1, yields the right half.
            if (index == 0)
                return p1Rect;
            else
                return p2Rect;
        }

        /// <summary>
        /// Serves the pause menu to the player who paused: pad 0 when paused is set, otherwise
        /// player two's pad. selectedOption is shared between both menus. If both flags are set,
        /// player one's menu is the one handled.
        /// </summary>
        private void HandlePausedInput()
        {
            if (paused)
            {
                Helper.Input.CurrentPlayer = 0;
            }

            else
            {
                Helper.Input.CurrentPlayer = 1;
            }

            // selectedOption is kept within 0 to 3, matching the four entries drawn by
            // RenderPausedMenu.
            if (Helper.Input.GamePadDownJustPressed && selectedOption < 3)
                selectedOption++;

            else if (Helper.Input.GamePadUpJustPressed && selectedOption > 0)
                selectedOption--;

            // volumeColour lights the sensitivity bars in red only while that entry is selected.
            if (selectedOption == 1)
                volumeColour = Color.Red;

            else
                volumeColour = Color.Black;

            switch (selectedOption)
            {
                case 0: // continue
                    // When both flags were set, clearing paused here leaves p2Paused, so the
                    // following frame shows player two's menu.
                    if (Helper.Input.GamePadAJustPressed)
                    {
                        // This clears the flag of the player whose menu it is.
                        if (paused)
                            paused = false;
                        else
                            p2Paused = false;
                    }
                    break;

                case 1: // sensitivity setting
                    // Raw sensitivity is kept between 1 and 5, and after each step the player's
                    // camera sensitivity is refreshed from the settings so the change applies at
                    // once. For example, raw 3 with Right pressed becomes 4, while raw 5 ignores
                    // Right.
                    if (paused)
                    {
                        if (Helper.Input.GamePadRightJustPressed &&
                            GameSettings.Default.RawSensitivityPlayerOne < 5)
                        {
                            GameSettings.Default.RawSensitivityPlayerOne += 1;
                            player.CameraSensitivity = GameSettings.Default.Sensitivity(1);
                        }

                        else if (Helper.Input.GamePadLeftJustPressed &&
                            GameSettings.Default.RawSensitivityPlayerOne > 1)
                        {
                            GameSettings.Default.RawSensitivityPlayerOne -= 1;
                            player.CameraSensitivity = GameSettings.Default.Sensitivity(1);
                        }
                    }
                    else
                    {
                        if (Helper.Input.GamePadRightJustPressed &&
                           GameSettings.Default.RawSensitivityPlayerTwo < 5)
                        {
                            GameSettings.Default.RawSensitivityPlayerTwo += 1;
                            player2.CameraSensitivity = GameSettings.Default.Sensitivity(2);
                        }

                        else if (Helper.Input.GamePadLeftJustPressed &&
                            GameSettings.Default.RawSensitivityPlayerTwo > 1)
                        {
                            GameSettings.Default.RawSensitivityPlayerTwo -= 1;
                            player2.CameraSensitivity = GameSettings.Default.Sensitivity(2);
                        }
                    }
                    break;

                case 2: // camera inversion toggle
                    if (paused)
                    {
                        // Unlike the other entries, this one also accepts the keyboard arrows.
                        // Right turns inversion on, and its break leaves the switch, so the Left
                        // check below is skipped that frame; Left only turns inversion off.
                        if (Helper.Input.GamePadRightJustPressed || Helper.Input.KeyboardRightJustPressed)
                        {
                            if (!GameSettings.Default.CameraInvertedPlayerOne)
                            {
                                GameSettings.Default.CameraInvertedPlayerOne = true;
                                break;
                            }
                        }

                        if (Helper.Input.GamePadLeftJustPressed || Helper.Input.KeyboardLeftJustPressed)
                        {
                            if (GameSettings.Default.CameraInvertedPlayerOne)
                            {
                                GameSettings.Default.CameraInvertedPlayerOne = false;
                            }
                        }
                    }
                    else
                    {
                        // Same toggle, applied to player two's setting.
                        if (Helper.Input.GamePadRightJustPressed || Helper.Input.KeyboardRightJustPressed)
                        {
                            if (!GameSettings.Default.CameraInvertedPlayerTwo)
                            {
                                GameSettings.Default.CameraInvertedPlayerTwo = true;
                                break;
                            }
                        }

                        if (Helper.Input.GamePadLeftJustPressed || Helper.Input.KeyboardLeftJustPressed)
                        {
                            if (GameSettings.Default.CameraInvertedPlayerTwo)
                            {
                                GameSettings.Default.CameraInvertedPlayerTwo = false;
                            }
                        }
                    }
                    break;

                case 3: // quit
                    // Quit works from either player's menu and ends the whole match.
                    if (Helper.Input.GamePadAJustPressed)
                        Terminate();
                    break;
            }
        }

        /// <summary>
        /// Runs the game
        /// </summary>
        public override void Run(YourGame game)
        {
            // Start on pad 0 toggles player one's pause only while player two is not paused, and
            // the same rule applies the other way below, so neither player can unpause the other's
            // menu.
            Helper.Input.CurrentPlayer = 0;
            if (Helper.Input.GamePadStartJustPressed && !p2Paused)
            {
                paused = !paused;
            }

            // A disconnected pad forces that player's pause every frame; once it is back, the
            // player presses Start to resume.
            if (!Helper.Input.IsGamePadConnected)
            {
                paused = true;
            }

            // CurrentPlayer is left at 1 after this block; both branches below set it again before
            // reading any input.
            Helper.Input.CurrentPlayer = 1;
            if (Helper.Input.GamePadStartJustPressed && !paused)
            {
                p2Paused = !p2Paused;
            }

            if (!Helper.Input.IsGamePadConnected)
            {
                p2Paused = true;
            }

            // The scene is rendered before the HUD calls below.
            renderer.Render();

            #region show multiplayer HUD
            // Ownership percentages are coloured with each player's tint; player one's sits at the
            // left, and player two's is right-aligned at x 1200.
            TextureFont.WriteText(80, 65, mpLevel.PlayerOneOwns + "%",
                new Color(mpLevel.PostTint), 1f);

            TextureFont.WriteTextViaRightPosition(1200, 65, mpLevel.PlayerTwoOwns + "%",
                new Color(mpLevel.PostTintTwo), 1f);

            // show remaining time
            TextureFont.WriteText(565, 60, "Time", Color.Yellow, .5f);
            // The clock shows whole seconds truncated toward zero: 99999 ms displays 99.
            TextureFont.WriteTextViaCenterPosition(640, 85, (int)(mpGameTime / 1000f) + "",
                Color.Yellow, 1f);

            // MultiplierRing selects the meter cell. Rings 0 to 3 sit in the top row at x = k *
            // 129, and rings 4 to 6 sit in the second row at y = 129; ring 5, for example, is read
            // from (129, 129). Values outside 0 to 6 draw no meter.
            switch (mpLevel.MultiplierRing)
            {
                case 0:
                    game.ComboMeterTexture.RenderOnScreen(DestComboMeter, 0, 0,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 1:
                    game.ComboMeterTexture.RenderOnScreen(DestComboMeter, SourceComboMeter.Width + 1, 0,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 2:
                    game.ComboMeterTexture.RenderOnScreen(DestComboMeter, 2 * (SourceComboMeter.Width + 1), 0,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 3:
                    game.ComboMeterTexture.RenderOnScreen(DestComboMeter, 3 * (SourceComboMeter.Width + 1), 0,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 4:
                    game.ComboMeterTexture.RenderOnScreen(DestComboMeter, 0, SourceComboMeter.Height + 1,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 5:
                    game.ComboMeterTexture.RenderOnScreen(DestComboMeter, SourceComboMeter.Width + 1, SourceComboMeter.Height + 1,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 6:
                    game.ComboMeterTexture.RenderOnScreen(DestComboMeter, 2 * (SourceComboMeter.Width + 1), SourceComboMeter.Height + 1,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;
            }

            // The current multiplier is written near player one's meter.
            TextureFont.WriteTextViaCenterPosition(192, 567, mpLevel.Multiplier + "",
                Color.Yellow, .65f);

            // Player two's meter uses the same cell layout, drawn into P2DestComboMeter.
            switch (mpLevel.P2MultiplierRing)
            {
                case 0:
                    game.ComboMeterTexture.RenderOnScreen(P2DestComboMeter, 0, 0,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 1:
                    game.ComboMeterTexture.RenderOnScreen(P2DestComboMeter, SourceComboMeter.Width + 1, 0,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 2:
                    game.ComboMeterTexture.RenderOnScreen(P2DestComboMeter, 2 * (SourceComboMeter.Width + 1), 0,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 3:
                    game.ComboMeterTexture.RenderOnScreen(P2DestComboMeter, 3 * (SourceComboMeter.Width + 1), 0,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 4:
                    game.ComboMeterTexture.RenderOnScreen(P2DestComboMeter, 0, SourceComboMeter.Height + 1,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 5:
                    game.ComboMeterTexture.RenderOnScreen(P2DestComboMeter, SourceComboMeter.Width + 1, SourceComboMeter.Height + 1,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;

                case 6:
                    game.ComboMeterTexture.RenderOnScreen(P2DestComboMeter, 2 * (SourceComboMeter.Width + 1), SourceComboMeter.Height + 1,
                        SourceComboMeter.Width, SourceComboMeter.Height);
                    break;
            }

            // x 1088 mirrors player one's 192 across a 1280-wide layout.
            TextureFont.WriteTextViaCenterPosition(1088, 567, mpLevel.P2Multiplier + "",
                Color.Yellow, .65f);
            #endregion

            // The level, the players and the clock advance only while neither player is paused, so
            // a pause by either player freezes both halves.
            if (!paused && !p2Paused) // if the game is not paused
            {
                if (mpGameActive)
                {
                    // Frame time is subtracted only after player one's Go! has set mpGameActive.
                    mpGameTime -= BaseGame.ElapsedTimeThisFrameInMs;

                    // Once the clock drops below zero, it is clamped to 0 and the outcome is
                    // decided from ownership: the higher share wins, and equal shares give both
                    // players Draw. With 55 against 45, player one gets Won and player two gets
                    // Lost.
                    if (mpGameTime < 0)
                    {
                        mpGameTime = 0;
                        mpGameActive = false;

                        if (mpLevel.PlayerOneOwns > mpLevel.PlayerTwoOwns)
                        {
                            CurrentGameState = GameState.Won;
                            PlayerTwoState = GameState.Lost;
                        }
                        else if (mpLevel.PlayerOneOwns < mpLevel.PlayerTwoOwns)
                        {
                            CurrentGameState = GameState.Lost;
                            PlayerTwoState = GameState.Won;
                        }
                        else
                        {
                            CurrentGameState = GameState.Draw;
                            PlayerTwoState = GameState.Draw;
                        }
                    }
                }

                background.Update();

                level.Update();

                #region player updating
                // Each player updates with CurrentPlayer pointed at their own pad, and
                // CurrentPlayer is set back to 0 afterwards.
                Helper.Input.CurrentPlayer = 0;
                player.PlayerUpdate(BaseGame.MoveFactorPerSecond,
                    this);

                Helper.Input.CurrentPlayer = 1;
                player2.PlayerUpdate(BaseGame.MoveFactorPerSecond,
                    this);

                Helper.Input.CurrentPlayer = 0;

                // check intersection
                int newIndex;
                // ActivePlayer is set before each check so the Player property matches the player
                // being tested.
                ActivePlayer = 0;
                // On contact, the vertical speed is zeroed. The collided index is passed to the
                // level only on the first frame of landing, when IsOnGround was still false.
                if (physicsManager.PlayerWorldIntersection(player, out newIndex))
                {
                    player.movementSpeed.Y = 0;

                    if (!player.IsOnGround)
                    {
                        player.IsOnGround = true;

                        level.NotifyCollision(newIndex);
                    }
                }

                // update player one camera
                player.UpdateCamera(BaseGame.MoveFactorPerSecond);

                // Player two gets the same collision handling, and both landings report to the
                // same level.
                ActivePlayer = 1;
                if (physicsManager.PlayerWorldIntersection(player2, out newIndex))
                {
                    player2.movementSpeed.Y = 0;

                    if (!player2.IsOnGround)
                    {
                        player2.IsOnGround = true;

                        level.NotifyCollision(newIndex);
                    }
                }

                // update player two camera
                player2.UpdateCamera(BaseGame.MoveFactorPerSecond);
                #endregion
            }

            else // if the game is paused
            {
                // set the two gamepads vibration to zero
                Helper.Input.Rumble(1, 0.0f, 0.0f);
                // Both pads stop rumbling while either player is paused.
                Helper.Input.Rumble(2, 0.0f, 0.0f);

                // The menu is drawn before its input is handled, so a change made this frame shows
                // on the next one.
                RenderPausedMenu(game);

                // handle the input in the paused screen
                HandlePausedInput();
            }

            // Player one's state machine runs after the update or pause branch. Its Starting and
            // result cases do nothing while either player is paused, which leaves their timers
            // frozen.
            switch (CurrentGameState)
            {
                #region Multi Player starting up
                case GameState.Starting:
                    if (!paused && !p2Paused)
                    {
                        // The multiplier and ring are reset on every frame of the countdown, so a
                        // player who falls and restarts loses their combo.
                        mpLevel.Multiplier = 1;
                        mpLevel.MultiplierRing = 0;

                        // diable controller for the player
                        player.InputActive = false;

                        // With T = TransitionTime, the countdown shows "3" below T, "2" below 2T,
                        // "1" below 3T, and "Go!" from 3T up to 4T. It leaves Starting once 4T
                        // has passed.
                        fadeInTime += BaseGame.ElapsedTimeThisFrameInMs;

                        // If TransitionTime were 1000 ms, a fadeInTime of 2500 would fall in the
                        // third band and show 1.
                        if (fadeInTime < TransitionTime)
                        {
                            TextureFont.WriteTextViaCenterPosition(320, 280, "3",
                                textColour, 2f);
                        }
                        else if (fadeInTime < TransitionTime * 2)
                        {
                            TextureFont.WriteTextViaCenterPosition(320, 280, "2",
                                textColour, 2f);
                        }
                        else if (fadeInTime < TransitionTime * 3)
                        {
                            TextureFont.WriteTextViaCenterPosition(320, 280, "1",
                                textColour, 2f);
                        }
                        else if (fadeInTime < TransitionTime * 4)
                        {
                            // enable controller for the player
                            player.InputActive = true;

                            // and start the MPGame
                            mpGameActive = true;

                            // During Go!, player one can already move, and mpGameActive starts the
                            // shared clock; player two's countdown does not set it.
                            TextureFont.WriteTextViaCenterPosition(320, 280, "Go!",
                                textColour, 2f);
                        }
                        else
                            CurrentGameState = GameState.InProgress;
                    }
                    break;
                #endregion

                #region MP-Game is running
                case GameState.InProgress:
                    // reenable controller for the player
                    player.InputActive = true;

                    // Falling below y = -200 resets player one, zeroes the countdown and sends
                    // them back through Starting, while the shared clock keeps running if the
                    // round is active.
                    if (player.position.Y < -200)
                    {
                        player.UpdatePlayer = false;
                        player.Reset();
                        fadeInTime = 0;

                        // start over
                        CurrentGameState = GameState.Starting;
                    }
                    break;
                #endregion

                #region state loser/winner
                case GameState.Lost:
                case GameState.Won:
                case GameState.Draw:

                    // The result text and the Continue prompt are drawn only while nobody is
                    // paused.
                    if (!p2Paused && !paused)
                    {
                        // diable controller for the player
                        player.InputActive = false;

                        player.AutoRotateCamera = true;

                        if (CurrentGameState == GameState.Lost)
                        {
                            TextureFont.WriteTextViaCenterPosition(320, 400, "Loser",
                                textColour, 1f);
                        }

                        else if (CurrentGameState == GameState.Won)
                        {
                            TextureFont.WriteTextViaCenterPosition(320, 400, "Winner!",
                                textColour, 1f);
                        }

                        else
                        {
                            TextureFont.WriteTextViaCenterPosition(320, 400, "Draw",
                                textColour, 1f);
                        }

                        // display the ContinueTexture 
                        TextureFont.WriteText(60, 640, "$",
                            Color.White, .7f);

                        // The prompt is drawn on player one's side; CurrentPlayer is 0 on this
                        // path, so A on pad 0, or Space, ends the match for both players.
                        TextureFont.WriteText(120, 660, "Continue",
                            textColour, .4f);

                        // if the player selects continue, we exit the game and return to the menu
                        if (Helper.Input.GamePadAJustPressed || Helper.Input.KeyboardKeyJustPressed(Keys.Space))
                            Terminate();
                    }

                    break;
                #endregion
            }

            // Player two's machine mirrors player one's at x 960 instead of 320, using
            // p2FadeInTime and the P2 multiplier fields.
            switch (PlayerTwoState)
            {
                #region Multi Player starting up
                case GameState.Starting:
                    if (!paused && !p2Paused)
                    {
                        mpLevel.P2Multiplier = 1;
                        mpLevel.P2MultiplierRing = 0;

                        // diable controller for the player
                        player2.InputActive = false;

                        // p2FadeInTime counts independently, so after a fall player two replays
                        // their own countdown without affecting player one.
                        p2FadeInTime += BaseGame.ElapsedTimeThisFrameInMs;

                        if (p2FadeInTime < TransitionTime)
                        {
                            TextureFont.WriteTextViaCenterPosition(960, 280, "3",
                                textColour, 2f);
                        }
                        else if (p2FadeInTime < TransitionTime * 2)
                        {
                            TextureFont.WriteTextViaCenterPosition(960, 280, "2",
                                textColour, 2f);
                        }
                        else if (p2FadeInTime < TransitionTime * 3)
                        {
                            TextureFont.WriteTextViaCenterPosition(960, 280, "1",
                                textColour, 2f);
                        }
                        else if (p2FadeInTime < TransitionTime * 4)
                        {
                            // enable controller for the player
                            player2.InputActive = true;

                            TextureFont.WriteTextViaCenterPosition(960, 280, "Go!",
                                textColour, 2f);
                        }
                        else
                            PlayerTwoState = GameState.InProgress;
                    }
                    break;
                #endregion

                #region MP-Game is running
                case GameState.InProgress:
                    // reenable controller for the player
                    player2.InputActive = true;

                    // Same fall threshold as for player one.
                    if (player2.position.Y < -200)
                    {
                        player2.UpdatePlayer = false;
                        player2.Reset();
                        p2FadeInTime = 0;

                        // start over
                        PlayerTwoState = GameState.Starting;
                    }
                    break;
                #endregion

                #region state loser/winner
                case GameState.Lost:
                case GameState.Won:
                case GameState.Draw:

                    if (!p2Paused && !paused)
                    {
                        // diable controller for the player
                        player2.InputActive = false;
                        player2.AutoRotateCamera = true;

                        if (PlayerTwoState == GameState.Lost)
                        {
                            TextureFont.WriteTextViaCenterPosition(960, 400, "Loser",
                                textColour, 1f);
                        }

                        else if (PlayerTwoState == GameState.Won)
                        {
                            TextureFont.WriteTextViaCenterPosition(960, 400, "Winner!",
                                textColour, 1f);
                        }

                        else
                        {
                            TextureFont.WriteTextViaCenterPosition(960, 400, "Draw",
                                textColour, 1f);
                        }
                        // if the player selects continue, we exit the game and return to the menu;
                        // player two continues with their own pad.
                        Helper.Input.CurrentPlayer = 1;
                        // CurrentPlayer is restored to 0 after this read.
                        if (Helper.Input.GamePadAJustPressed || Helper.Input.KeyboardKeyJustPressed(Keys.Space))
                            Terminate();
                        Helper.Input.CurrentPlayer = 0;
                    }

                    break;
                #endregion
            }
        }

        /// <summary>
        /// Draws the pause panel and the four entries for the player who paused, highlighting the
        /// entry at selectedOption.
        /// </summary>
        private void RenderPausedMenu(YourGame game)
        {
            // dim the background a little
            game.NoticeBgTexture.RenderOnScreen(new Rectangle((int)(0.15f * (float)BaseGame.Width), (int)(0.15f * (float)BaseGame.Height),
                (int)(0.7f * (float)BaseGame.Width), (int)(0.7f * (float)BaseGame.Height)),
                SourceNoticeBg, NoticeBgColour);

            // The panel behind this title starts 15 percent in from each edge and spans 70
            // percent, leaving equal margins; on 1280x720 that is x 192, y 108, width 896, height
            // 504.
            TextureFont.WriteTextViaCenterPosition(640, 150, "Paused",
                Color.Black, 1.4f);

            TextureFont.WriteText(250, 250, "Continue",
                (selectedOption == 0 ? Color.Red : Color.Black), .45f);

            // The middle two entries show the pausing player's own settings.
            if (paused)
            { // player one selected

                TextureFont.WriteText(250, 325, "P1 Sensitivity",
                    (selectedOption == 1 ? Color.Red : Color.Black), .45f);
                // The five i glyphs form a bar that grows in size. Each glyph uses volumeColour
                // when the raw sensitivity reaches its threshold and TransparentColour otherwise.
                // The smallest glyph is always lit, since this menu never takes the raw value
                // below 1; at raw 3, the three smallest show.
                TextureFont.WriteTextViaRightPosition(900, 266, "i",
                    (GameSettings.Default.RawSensitivityPlayerOne >= 5 ? volumeColour : TransparentColour), 2f);
                TextureFont.WriteTextViaRightPosition(870, 275, "i",
                    (GameSettings.Default.RawSensitivityPlayerOne >= 4 ? volumeColour : TransparentColour), 1.8f);
                TextureFont.WriteTextViaRightPosition(843, 283, "i",
                    (GameSettings.Default.RawSensitivityPlayerOne >= 3 ? volumeColour : TransparentColour), 1.6f);
                TextureFont.WriteTextViaRightPosition(817, 292, "i",
                    (GameSettings.Default.RawSensitivityPlayerOne >= 2 ? volumeColour : TransparentColour), 1.4f);
                TextureFont.WriteTextViaRightPosition(794, 301, "i", volumeColour, 1.2f);

                TextureFont.WriteText(250, 400, "P1 Camera Inverted: " +
                    (GameSettings.Default.CameraInvertedPlayerOne ? "Yes" : "No"),
                    (selectedOption == 2 ? Color.Red : Color.Black), .45f);
            }
            else
            {//player two selected
                TextureFont.WriteText(250, 325, "P2 Sensitivity",
                    (selectedOption == 1 ? Color.Red : Color.Black), .45f);
                // Same bar, driven by player two's raw sensitivity.
                TextureFont.WriteTextViaRightPosition(900, 266, "i",
                    (GameSettings.Default.RawSensitivityPlayerTwo >= 5 ? volumeColour : TransparentColour), 2f);
                TextureFont.WriteTextViaRightPosition(870, 275, "i",
                    (GameSettings.Default.RawSensitivityPlayerTwo >= 4 ? volumeColour : TransparentColour), 1.8f);
                TextureFont.WriteTextViaRightPosition(843, 283, "i",
                    (GameSettings.Default.RawSensitivityPlayerTwo >= 3 ? volumeColour : TransparentColour), 1.6f);
                TextureFont.WriteTextViaRightPosition(817, 292, "i",
                    (GameSettings.Default.RawSensitivityPlayerTwo >= 2 ? volumeColour : TransparentColour), 1.4f);
                TextureFont.WriteTextViaRightPosition(794, 301, "i", volumeColour, 1.2f);

                TextureFont.WriteText(250, 400, "P2 Camera Inverted: " +
                    (GameSettings.Default.CameraInvertedPlayerTwo ? "Yes" : "No"),
                    (selectedOption == 2 ? Color.Red : Color.Black), .45f);
            }
            TextureFont.WriteText(250, 475, "Quit",
                (selectedOption == 3 ? Color.Red : Color.Black), .45f);
        }

        /// <summary>
        /// This terminates this game instance, returning the user to the menu
        /// </summary>
        private void Terminate()
        {
            // Hands the renderer back to the menu and restores the shared state the match changed:
            // the particle ring technique, music, rumble on both pads, projection and viewport.
            renderer.GameInstance = YourGame.MenuGame;
            mpLevel.particleRing.RenderingTechnique = RenderingTechnique.Lambert;
            mpLevel.particleRing2.RenderingTechnique = RenderingTechnique.Lambert;
            Sound.StopMusic();

            Helper.Input.CurrentPlayer = 0;
            Helper.Input.Rumble(1, 0.0f, 0.0f);
            Helper.Input.Rumble(2, 0.0f, 0.0f);

            // Undoes the half projection set in the constructor and the per-player viewports, so
            // the menu draws full screen.
            BaseGame.ProjectionMatrix = BaseGame.DefaultProjectionMatrix;
            BaseGame.Device.Viewport = BaseGame.DefaultViewport;
            quit = true;
        }
    }
}
