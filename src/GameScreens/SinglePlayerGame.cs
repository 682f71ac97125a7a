/*
 * Runs one level of single-player play frame by frame: Run is called each frame, draws the scene
 * and HUD, handles pausing, advances the world and player while unpaused, and then drives a
 * Starting, InProgress, Lost or Won state machine. Pausing and resuming share the PrevMessage
 * fields, because RenderPausedMenu overwrites the notice layout on every paused frame and both
 * resume paths put the saved layout back. The pause menu's Quit, the lose screen's Quit and the
 * win screen's Continue each reach Terminate, either directly after saving settings or through
 * StorageReselected when the storage device has gone. Shapes are placed from fractions of
 * BaseGame's size, while text uses fixed pixel coordinates.
 */
namespace Pelravo.GameScreens
{
    using System;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Input;

    using Pelravo.Game;
    using Pelravo.Helpers;
    using Pelravo.Levels;
    using Pelravo.Graphics;
    using Pelravo.Sounds;

    /// <summary>
    /// Class which handles game flow and all things game related
    /// </summary>
    public class SinglePlayerGame : PelravoGame
    {
        #region Protected Members

        /// <summary>
        /// The indicator to put in preview of the current combo multiplier
        /// </summary>
        protected Rectangle DestComboMeter;

        /// <summary>
        /// The total length of time the game has been won for, used in the animation
        /// of displaying all of the score states
        /// </summary>
        protected float currentGameWonTime;

        /// <summary>
        /// Start and end points for 2 separate lines.
        /// </summary>
        protected Point lStart1, lStart2, lStart3, lStart4, lEnd1, lEnd2, lEnd3, lEnd4;

        /// <summary>
        /// holds whether the style multiplier is to be rendered
        /// </summary>
        protected bool RenderStyleMultiplier;

        /// <summary>
        /// Stores previous details for message screen size, useful when pausing game.
        /// </summary>
        protected float PrevMessageX, PrevMessageY, PrevMessageHeight, PrevMessageWidth;

        /// <summary>
        /// The source rectangle to draw from the combo multipler texture
        /// </summary>
        protected readonly Rectangle SourceComboMeter = new Rectangle(0, 0, 128, 128);

        /// <summary>
        /// Rectangle percentages for where to render the combo multiplier indicator
        /// </summary>
        protected readonly Rectangle PercentComboMeter = new Rectangle(85, 8, 10, 17);

        /// <summary>
        /// Milliseconds to wait before displaying the next game won score bonus.
        /// </summary>
        protected readonly float GameWonTransitionTime = 1000;

        #endregion

        #region Constructor

        /// <summary>
        /// Class constructor, sets member variables with reference to the level to play etc.
        /// </summary>
        public SinglePlayerGame(ILevel level)
            : base(level)
        {
            //ensure flag is set indicating that a game is currently bein played (as opposed o a menu game)
            this.isGame = true;
            // Play uses the circular dead zone. Pausing and Terminate switch it to independent
            // axes, and both resume paths switch it back, so any new way to pause or resume needs
            // the same pairing.
            Input.deadZone = GamePadDeadZone.Circular;

            //lines for top of screen
            lStart1 = new Point((int)(.078125f * BaseGame.Width), (int)(.3402778f * BaseGame.Height));
            // Rule ends are fractions of the screen size; on a 1280 by 720 screen this upper rule
            // runs from (100, 245) to (1180, 245).
            lEnd1 = new Point((int)(.921875f * BaseGame.Width), (int)(.3402778f * BaseGame.Height));
            // The second line is the first moved down one pixel, and the Won screen draws both,
            // which gives a two-pixel-thick rule. lStart4 and lEnd4 repeat this for lStart3 and
            // lEnd3.
            lStart2 = new Point(lStart1.X, lStart1.Y + 1);
            lEnd2 = new Point(lEnd1.X, lEnd1.Y + 1);
            //lines for bottom of screen
            lStart3 = new Point((int)(.109375f * BaseGame.Width), (int)(.5972222f * BaseGame.Height));
            // The lower rule is shorter and sits lower: on 1280 by 720 it spans x 140 to 1140 at y
            // 430. It is drawn only once the Total row is revealed.
            lEnd3 = new Point((int)(.890625f * BaseGame.Width), (int)(.5972222f * BaseGame.Height));
            lStart4 = new Point(lStart3.X, lStart3.Y + 1);
            lEnd4 = new Point(lEnd3.X, lEnd3.Y + 1);
            //combo meter
            DestComboMeter = new Rectangle((int)(this.PercentComboMeter.X * .01f * BaseGame.Width),
                (int)(this.PercentComboMeter.Y * .01f * BaseGame.Height),
                (int)(this.PercentComboMeter.Width * .01f * BaseGame.Width),
                (int)(this.PercentComboMeter.Height * .01f * BaseGame.Height));
        }

        #endregion

        #region Input Handling and Processing
        /// <summary>
        /// Handles the controls related to the hint notice screen.
        /// </summary>
        private void HandleNoticeInput()
        {
            // Only A or Space act on the notice, and the level decides what that input does. This
            // runs only on unpaused frames while MessageRender is set.
            if (Input.GamePadAJustPressed || Input.KeyboardSpaceJustPressed)
            {
                level.NotifyMessageBoxInput();
            }
        }

        /// <summary>
        /// Handles the control logic for the Pause screen.
        /// </summary>
        private void HandlePausedInput()
        {
            // Change the selected option in the pause menu.
            #region Select Option
            if (Input.GamePadDownJustPressed && this.selectedOption < 3)
                this.selectedOption++;
            else if (Input.GamePadUpJustPressed && this.selectedOption > 0)
                this.selectedOption--;
            #endregion

            // Highlight the sensitivity indicator when it is selected.
            if (this.selectedOption == 1)
                volumeColour = Color.Red;
            else
                volumeColour = Color.Black;

            #region Perform enter operation on current selection
            // selectedOption stays within 0 to 3 and is moved only by gamepad up and down. Each
            // case reacts only to a just-pressed button, so holding a button changes a setting
            // once per press.
            switch (this.selectedOption)
            {
                //continue option
                case (0):
                    // Continue takes only the gamepad A button. Because this runs only while
                    // paused, the toggle clears the pause. The layout saved when pausing then
                    // replaces the pause-menu layout that RenderPausedMenu wrote.
                    if (Input.GamePadAJustPressed)
                    {
                        paused = !paused;
                        Input.deadZone = GamePadDeadZone.Circular;
                        this.MessageScreenPercentX = this.PrevMessageX;
                        this.MessageScreenPercentY = this.PrevMessageY;
                        this.MessageScreenPercentWidth = this.PrevMessageWidth;
                        this.MessageScreenPercentHeight = this.PrevMessageHeight;
                    }
                    break;
                #region Change Sensitivity Option
                //sensitivity
                case (1):
                    // Raw sensitivity is kept within 1 to 5 and is changed only from the gamepad.
                    // After each step the player's camera sensitivity is recomputed from the
                    // setting, so the new value applies without leaving the pause.
                    if (Input.GamePadRightJustPressed && GameSettings.Default.RawSensitivityPlayerOne < 5)
                    {
                        GameSettings.Default.RawSensitivityPlayerOne++;
                        player.CameraSensitivity = GameSettings.Default.Sensitivity((int)Players.PlayerOne);
                    }
                    else if (Input.GamePadLeftJustPressed && GameSettings.Default.RawSensitivityPlayerOne > 1)
                    {
                        GameSettings.Default.RawSensitivityPlayerOne--;
                        player.CameraSensitivity = GameSettings.Default.Sensitivity((int)Players.PlayerOne);
                    }
                    break;
                #endregion
                #region Change Camera Invert Option
                //camera invert
                case(2):
                    // Right turns inversion on and left turns it off. The break after switching it
                    // on stops the left check in the same frame from undoing the change. Pressing
                    // right alone while already inverted changes nothing.
                    if (Input.GamePadRightJustPressed || Input.KeyboardRightJustPressed)
                    {
                        if (!GameSettings.Default.CameraInvertedPlayerOne)
                        {
                            GameSettings.Default.CameraInvertedPlayerOne = true;
                            break;
                        }
                    }
                    if (Input.GamePadLeftJustPressed || Input.KeyboardLeftJustPressed)
                    {
                        if (GameSettings.Default.CameraInvertedPlayerOne)
                            GameSettings.Default.CameraInvertedPlayerOne = false;
                    }
                    break;
                #endregion
                #region Quit Game Option
                //quit
                case (3):
                    // Quit saves and ends the game at once unless the storage device is gone while
                    // saving is still enabled. In that case a message box opens, but only if the
                    // Guide isn't already showing, and StorageReselected finishes the exit when
                    // the box closes.
                    if (Input.GamePadAJustPressed)
                    {
                        if (FileHelper.IsStorageNull && !GameSettings.DisableSaving)
                        {
                            if (!Guide.IsVisible)
                            {
                                Guide.BeginShowMessageBox(Input.PlayerOneIndex, "Disconnected Storage Device", "Your previously selected storage device has been disconnected.\n\nWould you like to save to the Hard Drive?",
                                    new string[] { "Save to Hard Drive", "Continue without saving" }, 0, MessageBoxIcon.None, StorageReselected, null);
                            }
                        }
                        else
                        {
                            GameSettings.Save();
                            Terminate();
                        }
                    }
                    break;
                #endregion
            }
            #endregion
        }
        #endregion

        #region Public

        /// <summary>
        /// Renders all instance variables and objects related to this class, and processes
        /// and user input that is not pertinent to player control
        /// </summary>
        /// <param name="game">The main game object for XNA purposes, indicating the current instance of this game</param>
        public override void Run(YourGame game)
        {
            // Run is the per-frame entry point. The scene render call comes first, then the HUD
            // text calls. The score, the percent coloured and the early-goal warning each appear
            // only while their own flag is set.
            renderer.Render();
            if (ScoreRender)
                TextureFont.WriteText(80, 60, "score " + level.Score, textColour);
            if (PercentColouredRender)
                TextureFont.WriteText(80, 120, "Coloured " + level.PercentColoured + "%", textColour, .5f);
            if (TooEarlyAtGoal)
                TextureFont.WriteTextViaCenterPosition(640, 460, "Colour more blocks!", textColour, .6f);
            if (ComboRender)
            {
                // MultiplierRing picks a 128 by 128 cell from a sheet whose cells start 129 pixels
                // apart. Rings 0 to 3 fill the top row and rings 4 to 6 the row starting at y 129,
                // so ring 5 reads from (129, 129). Any other value draws no meter, though the
                // multiplier number is still written. DestComboMeter was set once in the
                // constructor from whole percentages times .01; on 1280 by 720 it is 128 by 122 at
                // (1088, 57).
                switch (level.MultiplierRing)
                {
                    case (0):
                        game.ComboMeterTexture.RenderOnScreen(DestComboMeter, 0, 0, SourceComboMeter.Width, SourceComboMeter.Height);
                        break;
                    case (1):
                        game.ComboMeterTexture.RenderOnScreen(DestComboMeter, SourceComboMeter.Width + 1, 0, SourceComboMeter.Width, SourceComboMeter.Height);
                        break;
                    case (2):
                        // For ring 2 the source X is 2*129 = 258.
                        game.ComboMeterTexture.RenderOnScreen(DestComboMeter, 2 * (SourceComboMeter.Width + 1), 0, SourceComboMeter.Width, SourceComboMeter.Height);
                        break;
                    case (3):
                        game.ComboMeterTexture.RenderOnScreen(DestComboMeter, 3 * (SourceComboMeter.Width + 1), 0, SourceComboMeter.Width, SourceComboMeter.Height);
                        break;
                    case (4):
                        game.ComboMeterTexture.RenderOnScreen(DestComboMeter, 0, SourceComboMeter.Height + 1, SourceComboMeter.Width, SourceComboMeter.Height);
                        break;
                    case (5):
                        game.ComboMeterTexture.RenderOnScreen(DestComboMeter, SourceComboMeter.Width + 1, SourceComboMeter.Height + 1, SourceComboMeter.Width, SourceComboMeter.Height);
                        break;
                    case (6):
                        game.ComboMeterTexture.RenderOnScreen(DestComboMeter, 2 * (SourceComboMeter.Width + 1), SourceComboMeter.Height + 1, SourceComboMeter.Width, SourceComboMeter.Height);
                        break;
                }
                // The multiplier value sits at a fixed pixel position rather than one scaled with
                // the screen like the meter.
                TextureFont.WriteTextViaCenterPosition(1152, 98, "" + level.Multiplier, Color.Yellow, .65f);
            }

            // A lost controller forces the pause, and the notice layout is saved once, on the first
            // frame it is found missing; the pause then holds while it stays disconnected.
            if (!Input.IsGamePadConnected && !paused)
            {
                // The dead zone and layout are saved just as the Start-button pause does, so
                // either resume path restores them correctly.
                paused = true;
                Input.deadZone = GamePadDeadZone.IndependentAxes;
                PrevMessageX = MessageScreenPercentX;
                PrevMessageY = MessageScreenPercentY;
                PrevMessageWidth = MessageScreenPercentWidth;
                PrevMessageHeight = MessageScreenPercentHeight;
            }
            // Pause
            if (Input.GamePadStartJustPressed || Input.KeyboardKeyJustPressed(Keys.Enter))
            {
                // Start or Enter toggles the pause. Pausing saves the notice layout, because
                // RenderPausedMenu overwrites it on every paused frame, and resuming writes it
                // back. The menu cursor returns to Continue in both directions.
                paused = !paused;
                if (paused)
                {
                    Input.deadZone = GamePadDeadZone.IndependentAxes;
                    PrevMessageX = MessageScreenPercentX;
                    PrevMessageY = MessageScreenPercentY;
                    PrevMessageWidth = MessageScreenPercentWidth;
                    PrevMessageHeight = MessageScreenPercentHeight;
                }
                else
                {
                    Input.deadZone = GamePadDeadZone.Circular;
                    this.MessageScreenPercentX = this.PrevMessageX;
                    this.MessageScreenPercentY = this.PrevMessageY;
                    this.MessageScreenPercentWidth = this.PrevMessageWidth;
                    this.MessageScreenPercentHeight = this.PrevMessageHeight;
                }
                selectedOption = 0;
            }

            //processing and updating mechanism for the player, level, intersection, camera etc
            if (!paused)
            {
                // World updates run only while unpaused, so physics and the player freeze during
                // the pause. Moving objects are checked against the player before the player
                // moves, and the static world is checked after the move.
                background.Update();
                level.Update();
                physicsManager.PlayerDynamicWorldIntersection(player);
                player.PlayerUpdate(BaseGame.MoveFactorPerSecond, this);

                int collisionIndex;
                //deals with player world intersection such as landing on ground, colouring etc.
                if (physicsManager.PlayerWorldIntersection(player, out collisionIndex))
                {
                    // Vertical speed is zeroed on every frame with contact, including frames spent
                    // standing, not only on the landing frame.
                    player.movementSpeed.Y = 0;
                    // The collision index is reported only on the frame of landing. Standing
                    // still on a block does not report it again every frame.
                    if (!player.IsOnGround)
                    {
                        player.IsOnGround = true;
                        // Landing clears the too-early warning, so that message lasts only until
                        // the next touchdown.
                        TooEarlyAtGoal = false;
                        level.NotifyCollision(collisionIndex);
                    }
                }
                player.UpdateCamera(BaseGame.MoveFactorPerSecond);
                // Notices are drawn and answered only while unpaused. During a pause the menu
                // takes their place, and their layout is held in the PrevMessage fields.
                if (MessageRender)
                {
                    RenderNoticeBg(game);
                    HandleNoticeInput();
                }
            }
            else
            {
                // Rumble is zeroed on every paused frame so vibration does not carry on behind the
                // menu.
                Input.Rumble((int)Players.PlayerOne, 0, 0);
                RenderPausedMenu(game);
                HandlePausedInput();
            }

            //all game states are handled here
            switch (CurrentGameState)
            {
                //game starting
                case GameState.Starting:
                    // The countdown only advances on unpaused frames. With a TransitionTime of
                    // 1000 ms, 3 shows from 0 to 999 ms, 2 until 1999, 1 until 2999 and Go! until
                    // 3999. From 4000 ms the state becomes InProgress.
                    if (!paused)
                    {
                        // Input is switched off on each counting frame and switched on only while
                        // Go! is shown.
                        player.InputActive = false;
                        fadeInTime += BaseGame.ElapsedTimeThisFrameInMs;
                        if (fadeInTime < TransitionTime)
                            TextureFont.WriteTextViaCenterPosition(640, 280, "3", textColour, 2);
                        else if (fadeInTime < 2 * TransitionTime)
                            TextureFont.WriteTextViaCenterPosition(640, 280, "2", textColour, 2);
                        else if (fadeInTime < 3 * TransitionTime)
                            TextureFont.WriteTextViaCenterPosition(640, 280, "1", textColour, 2);
                        else if (fadeInTime < 4 * TransitionTime)
                        {
                            player.InputActive = true;
                            TextureFont.WriteTextViaCenterPosition(640, 280, "Go!", textColour, 2);
                        }
                        else
                            CurrentGameState = GameState.InProgress;
                    }
                    break;

                //game in progrss
                case GameState.InProgress:
                    // Input is set on every InProgress frame. If one long frame takes fadeInTime
                    // from below three steps straight past four, Starting never shows Go! and
                    // leaves input off, and this line turns it back on.
                    player.InputActive = true;
                    // Falling below a height of -300 is the loss condition here; UpdatePlayer is
                    // cleared as the state moves to Lost.
                    if (player.position.Y < -300)
                    {
                        player.UpdatePlayer = false;
                        CurrentGameState = GameState.Lost;
                    }
                    break;

                //game lost
                case GameState.Lost:
                    // The lose screen is drawn and answers input only while unpaused.
                    if (!paused)
                    {
                        Input.Rumble((int)Players.PlayerOne, 0, 0);
                        TextureFont.WriteText(360, 400, "You died", textColour, 1f);
                        TextureFont.WriteTextViaCenterPosition(640, 450, AdditionalLoseText, textColour, .35f);
                        TextureFont.WriteText(90, 610, "$", Color.White, .7f);
                        TextureFont.WriteText(150, 630, "Retry", textColour, .4f);
                        TextureFont.WriteText(1150, 610, "^", Color.White, .7f);
                        TextureFont.WriteText(1010, 630, "Quit", textColour, .4f);

                        //reset the game
                        if (Input.GamePadAJustPressed || Input.KeyboardKeyJustPressed(Keys.Space))
                        {
                            // Retry and Quit both record the death and the blocks coloured before
                            // calling Reset(true) or starting the exit.
                            AchievementManager.Default.IncrementDeathCount();
                            AchievementManager.Default.SubmitBlocksColoured(level.BlocksColoured);
                            Reset(true);
                        }
                        //quit the game
                        else if (Input.GamePadBJustPressed || Input.KeyboardKeyJustPressed(Keys.M))
                        {
                            AchievementManager.Default.IncrementDeathCount();
                            AchievementManager.Default.SubmitBlocksColoured(level.BlocksColoured);

                            // This is the same storage check as the pause menu's Quit: save and
                            // terminate, or ask through the Guide and let StorageReselected
                            // finish.
                            if (FileHelper.IsStorageNull && !GameSettings.DisableSaving)
                            {
                                if (!Guide.IsVisible)
                                {
                                    Guide.BeginShowMessageBox(Input.PlayerOneIndex, "Disconnected Storage Device", "Your previously selected storage device has been disconnected.\n\nWould you like to save to the Hard Drive?",
                                        new string[] { "Save to Hard Drive", "Continue without saving" }, 0, MessageBoxIcon.None, StorageReselected, null);
                                }
                            }
                            else
                            {
                                GameSettings.Save();
                                Terminate();
                            }
                        }
                    }
                    break;

                //game won!
                case GameState.Won:

                    // The Won screen runs only while unpaused. On each frame it stops input, sets
                    // the camera to auto-rotate and hides the score and percent HUD before drawing
                    // the heading and the upper rule.
                    if (!paused)
                    {
                        player.InputActive = false;
                        player.AutoRotateCamera = true;
                        ScoreRender = false;
                        PercentColouredRender = false;
                        TextureFont.WriteText(60, 180, "Congratulations!", textColour, .95f);

                        BaseGame.DrawLine(lStart1, lEnd1, textColour);
                        BaseGame.DrawLine(lStart2, lEnd2, textColour);
                        // With EndScoreRender, rows appear one per GameWonTransitionTime of
                        // unpaused time: Score at 1000 ms, Combo at 2000 ms and Style at 3000 ms.
                        // At 4000 ms the lower rule, Total, rank and Continue appear, and no input
                        // is taken before then.
                        if (EndScoreRender)
                        {
                            currentGameWonTime += BaseGame.ElapsedTimeThisFrameInMs;
                            if (currentGameWonTime >= GameWonTransitionTime)
                            {
                                TextureFont.WriteText(150, 275, "Score:", textColour, .75f);
                                TextureFont.WriteTextViaRightPosition(1130, 275, "" + level.Score, textColour, .75f);
                            }
                            if (currentGameWonTime >= 2 * GameWonTransitionTime)
                            {
                                TextureFont.WriteText(150, 325, "Combo:", textColour, .75f);
                                TextureFont.WriteTextViaRightPosition(1130, 325, "" + level.MultiplierBonus, textColour, .75f);
                            }
                            if (currentGameWonTime >= 3 * GameWonTransitionTime)
                            {
                                TextureFont.WriteText(150, 375, "Style:", textColour, .75f);
                                TextureFont.WriteTextViaRightPosition(1130, 375, "" + level.StyleBonus, textColour, .75f);
                            }
                            if (currentGameWonTime >= 4 * GameWonTransitionTime)
                            {
                                BaseGame.DrawLine(lStart3, lEnd3, textColour);
                                BaseGame.DrawLine(lStart4, lEnd4, textColour);
                                TextureFont.WriteText(150, 460, "Total:", textColour, .75f);
                                // Total is the sum of the three rows, for example 1200 + 300 + 150
                                // = 1650. The same sum is passed to RankingAttained and to
                                // SubmitScore.
                                TextureFont.WriteTextViaRightPosition(1130, 460, "" + (level.Score + level.MultiplierBonus + level.StyleBonus), textColour, .75f);
                                TextureFont.WriteText(240, 520, "Rank:", textColour, .75f);
                                // The rank image box is a fraction of the screen; on 1280 by 720
                                // it is 256 by 256 at (768, 430), matching one sheet cell.
                                Rectangle rankDest = new Rectangle((int)(.6f * BaseGame.Width), (int)(.5972222f * BaseGame.Height), (int)(.2f * BaseGame.Width), (int)(.35555556f * BaseGame.Height));
                                // Ranks map to 256-pixel cells in a two-column sheet: A+ and A on
                                // the first row, B and C on the second, and D at the start of the
                                // third. Any other ranking draws no image.
                                switch (GameSettings.Default.RankingAttained(level.LevelNumber, (level.Score + level.MultiplierBonus + level.StyleBonus)))
                                {
                                    case Ranking.APlus:
                                        game.RankingsTexture.RenderOnScreen(rankDest, new Rectangle(0, 0, 256, 256));
                                        break;
                                    case Ranking.A:
                                        game.RankingsTexture.RenderOnScreen(rankDest, new Rectangle(256, 0, 256, 256));
                                        break;
                                    case Ranking.B:
                                        game.RankingsTexture.RenderOnScreen(rankDest, new Rectangle(0, 256, 256, 256));
                                        break;
                                    case Ranking.C:
                                        game.RankingsTexture.RenderOnScreen(rankDest, new Rectangle(256, 256, 256, 256));
                                        break;
                                    case Ranking.D:
                                        game.RankingsTexture.RenderOnScreen(rankDest, new Rectangle(0, 512, 256, 256));
                                        break;
                                }
                                TextureFont.WriteText(90, 610, "$", Color.White, .7f);
                                TextureFont.WriteText(150, 630, "Continue", textColour, .4f);
                            
                                //complete game route
                                if (Input.GamePadAJustPressed || Input.KeyboardKeyJustPressed(Keys.Space))
                                {
                                    // This path records blocks coloured and the colour percentage
                                    // for achievements, then submits the total with the top combo
                                    // for this level number.
                                    AchievementManager.Default.SubmitBlocksColoured(level.BlocksColoured);
                                    AchievementManager.Default.CheckLevelPercentageColoured(level.PercentColoured);
                                    GameSettings.Default.SubmitScore(level.LevelNumber, level.Score + level.MultiplierBonus + level.StyleBonus, level.TopCombo);

                                    if (FileHelper.IsStorageNull && !GameSettings.DisableSaving)
                                    {
                                        if (!Guide.IsVisible)
                                        {
                                            Guide.BeginShowMessageBox(Input.PlayerOneIndex, "Disconnected Storage Device", "Your previously selected storage device has been disconnected.\n\nWould you like to save to the Hard Drive?",
                                                new string[] { "Save to Hard Drive", "Continue without saving" }, 0, MessageBoxIcon.None, StorageReselected, null);
                                        }
                                    }
                                    else
                                    {
                                        GameSettings.Save();
                                        Terminate();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without EndScoreRender, Continue is offered at once and the score
                            // breakdown is never shown.
                            TextureFont.WriteText(90, 610, "$", Color.White, .7f);
                            TextureFont.WriteText(150, 630, "Continue", textColour, .4f);
                            
                            //complete game route
                            if (Input.GamePadAJustPressed || Input.KeyboardKeyJustPressed(Keys.Space))
                            {
                                // This path submits only the score, not the achievement figures
                                // that the EndScoreRender path submits.
                                GameSettings.Default.SubmitScore(level.LevelNumber, level.Score + level.MultiplierBonus + level.StyleBonus, level.TopCombo);

                                if (FileHelper.IsStorageNull && !GameSettings.DisableSaving)
                                {
                                    if (!Guide.IsVisible)
                                    {
                                        Guide.BeginShowMessageBox(Input.PlayerOneIndex, "Disconnected Storage Device", "Your previously selected storage device has been disconnected.\n\nWould you like to save to the Hard Drive?",
                                            new string[] { "Save to Hard Drive", "Continue without saving" }, 0, MessageBoxIcon.None, StorageReselected, null);
                                    }
                                }
                                else
                                {
                                    GameSettings.Save();
                                    Terminate();
                                }
                            }
                        }
                    }
                break;
            }
        }

        #endregion

        #region Private and Protected

        /// <summary>
        /// Callback for the disconnected storage device message box. Either saves to the
        /// hard drive or disables saving, then terminates the game.
        /// </summary>
        private void StorageReselected(IAsyncResult result)
        {
            // EndShowMessageBox yields no value when the box closes without a button being chosen.
            // Nothing then happens and the game stays where it was, so the player can choose the
            // exit again.
            int? results = Guide.EndShowMessageBox(result);
            if (results.HasValue)
            {
                //User selected "Save to Hard Drive", save the settings
                if (results.Value == 0)
                {
                    GameSettings.Save();
                }
                //User selected "Continue without saving", don't allow saving or perform any
                //storage device related tasks.
                else if (results.Value == 1)
                {
                    GameSettings.DisableSaving = true;
                }

                // Either button ends the game, while a box closed without a choice does not.
                Terminate();
            }
        }

        /// <summary>
        /// Convienience method for rendering a common notice background, that is used for
        /// notices and the pause menu
        /// </summary>
        /// <param name="game">The reference to the current instance of the YourGame process, the main game object</param>
        private void RenderNoticeBg(YourGame game)
        {
            // MessageScreenPercent values are fractions of the screen, not whole percents like
            // PercentComboMeter. The pause layout of .15 and .7 gives a 896 by 504 box at (192,
            // 108) on 1280 by 720.
            game.NoticeBgTexture.RenderOnScreen(
                new Rectangle((int)(MessageScreenPercentX * BaseGame.Width),
                                (int)(MessageScreenPercentY * BaseGame.Height),
                                (int)(MessageScreenPercentWidth * BaseGame.Width),
                                (int)(MessageScreenPercentHeight * BaseGame.Height)),
                                SourceNoticeBg, NoticeBgColour);

            // The controller image is drawn over the notice background only while ControllerRender
            // is set.
            if (ControllerRender)
                game.ControllerTexture.RenderOnScreen(ControllerDest, ControllerSource, Color.White);
        }

        /// <summary>
        /// Convienience method for rendering the pause menu.
        /// </summary>
        /// <param name="game"></param>
        private void RenderPausedMenu(YourGame game)
        {

            //this must be reset
            MessageScreenPercentX = MessageScreenPercentY = .15f;
            // These values replace the notice layout on every paused frame, which is why Run and
            // the Continue option keep the earlier layout in the PrevMessage fields.
            MessageScreenPercentWidth = MessageScreenPercentHeight = .7f;

            RenderNoticeBg(game);
            TextureFont.WriteTextViaCenterPosition(640, 150, "Paused", Color.Black, 1.4f);
            // Each option is red when selected and black otherwise. The sensitivity marks use
            // volumeColour instead, which HandlePausedInput turns red while option 1 is selected.
            TextureFont.WriteText(300, 250, "Continue", (selectedOption == 0) ? Color.Red : Color.Black, .5f);
            TextureFont.WriteText(300, 325, "Sensitivity", (selectedOption == 1) ? Color.Red : Color.Black, .5f);

            // Render sensitivity indicator
            TextureFont.WriteTextViaRightPosition(900, 265, "i", (GameSettings.Default.RawSensitivityPlayerOne >= 5) ? volumeColour : TransparentColour, 2);
            // The five marks grow in scale to the right. A mark is coloured only once raw
            // sensitivity reaches its level; otherwise it is drawn transparent, so the positions
            // never shift. At a level of 3, the marks at x 794, 817 and 843 show. The leftmost
            // mark is always coloured, matching the minimum of 1 that HandlePausedInput keeps.
            TextureFont.WriteTextViaRightPosition(870, 275, "i", (GameSettings.Default.RawSensitivityPlayerOne >= 4) ? volumeColour : TransparentColour, 1.8f);
            TextureFont.WriteTextViaRightPosition(843, 283, "i", (GameSettings.Default.RawSensitivityPlayerOne >= 3) ? volumeColour : TransparentColour, 1.6f);
            TextureFont.WriteTextViaRightPosition(817, 292, "i", (GameSettings.Default.RawSensitivityPlayerOne >= 2) ? volumeColour : TransparentColour, 1.4f);
            TextureFont.WriteTextViaRightPosition(794, 301, "i", volumeColour, 1.2f);

            TextureFont.WriteText(300, 400, "Camera Inverted: " + ((GameSettings.Default.CameraInvertedPlayerOne) ? "Yes" : "No"), (selectedOption == 2) ? Color.Red : Color.Black, .5f);
            TextureFont.WriteText(300, 475, "Quit", (selectedOption == 3) ? Color.Red : Color.Black, .5f);
        }

        /// <summary>
        /// Convienience method for terminating the game, used to populate less
        /// boilerplate code and used in more that one place.
        /// </summary>
        private void Terminate()
        {
            // Every exit from the level comes through here, once saving has been done or declined.
            // The dead zone is left on independent axes, the same setting the pause uses.
            Sound.StopMusic();
            Input.Rumble((int)Players.PlayerOne, 0, 0);
            Input.deadZone = GamePadDeadZone.IndependentAxes;
            player.RumbleEnabled = false;
            renderer.GameInstance = YourGame.MenuGame;
            quit = true;
        }
        #endregion
    }
}
