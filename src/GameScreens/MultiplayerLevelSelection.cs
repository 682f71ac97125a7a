/*
 * Shows the two-player level picker as a row of screen-sized panels, one per level (one world of
 * four levels), and starts the chosen multiplayer game. Run is called once per frame and works in
 * a fixed order: it starts the title music if flagged, moves the camera by scrolling or zooming,
 * draws every panel and the button hints, reads input, then steps the intro sequence. Two state
 * fields work together: screenInTransit drives camera motion and gates input, while Transition
 * steps the intro. The intro is a one-second slide-down, then a two-player ready prompt, then a
 * one-second zoom from quarter scale to full size. Choosing a level pushes a new game screen and
 * rearms the music and the zoom for when this screen runs again.
 */
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Levels;
using Pelravo.Shaders;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Pelravo.GameScreens
{
    /// <summary>
    /// The MultiplayerLevelSelection screen displays the various worlds and sub worlds. This level is currently
    /// restricted to 1 world and 4 sub worlds.
    /// </summary>
    public class MultiplayerLevelSelection : IGameScreen
    {
        /// <summary>
        /// Screen dimensions
        /// </summary>
        protected int ScreenWidth, ScreenHeight;
        /// <summary>
        /// The screen in transit state
        /// </summary>
        protected enum ScreenInTransit
        {
            /// <summary>
            /// The order of these members matters: Run and RenderLevelImage test
            /// (int)screenInTransit &lt; 5, which is true only for Active and the four scroll
            /// directions (values 0 to 4). Hints and panel text are therefore hidden while zooming
            /// or InActive, and adding or moving a member before ZoomIn changes which states show
            /// text.
            /// </summary>
            Active,
            Up,
            Right,
            Down,
            Left,
            ZoomIn,
            ZoomOut,
            InActive
        };
        /// <summary>
        /// The screen in transit state
        /// </summary>
        protected ScreenInTransit screenInTransit=ScreenInTransit.InActive;
        /// <summary>
        /// The current X coordinate of the top left corner of the screen.
        /// </summary>
        protected float CurrentScreenPosX, CurrentScreenPosY;
        /// <summary>
        /// The current scale of the screen
        /// </summary>
        protected float CurrentScale;
        /// <summary>
        /// How much the image should be translated on the y axis.
        /// </summary>
        protected float FadeInVerticalOffset;

        /// <summary>
        /// Sets the maximum number of worlds to load
        /// </summary>
        protected readonly int MaxWorlds = 1;
        /// <summary>
        /// Sets the maximum number of sub worlds to load
        /// </summary>
        protected readonly int MaxLevels = 4;
        /// <summary>
        /// The pixel movement per ms for a transition. This can be changed.
        /// </summary>
        protected readonly int ScreenMovementPerMs=2;
        /// <summary>
        /// These store the current world and sub world
        /// </summary>
        protected int CurrentWorld, CurrentLevel;
        /// <summary>
        /// The time that the zoom transition lasts for. This can be changed.
        /// </summary>
        protected readonly float ZoomTimeMs=1000;
        /// <summary>
        /// The transition time of the fade in
        /// </summary>
        protected float TransitionTime = 250;
        /// <summary>
        /// This gives the final scale of all the sub images when level selection transition has
        /// ended.
        /// </summary>
        protected float ZoomScale;
        /// <summary>
        /// The zoom times
        /// </summary>
        protected float ZoomTime, ZoomPercent;
        /// <summary>
        /// The level select backdrop source rectangle
        /// </summary>
        protected readonly Rectangle SourceBackdrop = new Rectangle(0, 0, 880, 288);
        /// <summary>
        /// The level backdrop destination rectangle
        /// </summary>
        protected readonly Rectangle PercentBackdrop = new Rectangle(15, 6, 69, 40);
        /// <summary>
        /// The rectangle for determining where on the backdrop to draw the difficulty/ ranking sticker
        /// </summary>
        protected Rectangle DestBackdrop;
        /// <summary>
        /// The difficulty source rectangle
        /// </summary>
        protected readonly Rectangle SourceRanking = new Rectangle(0, 0, 256, 256);
        /// <summary>
        /// The difficulty destination rectangle
        /// </summary>
        protected readonly Rectangle PercentRanking = new Rectangle(10, 10, 20, 35);
        /// <summary>
        /// The destination rectangle of the ranking image
        /// </summary>
        protected Rectangle DestRanking;
        /// <summary>
        /// The time for the fade in
        /// </summary>
        protected float time;
        /// <summary>
        /// Sets whether the music has been activated.
        /// </summary>
        protected bool onActivate;
        /// <summary>
        /// Has this screen requested quit
        /// </summary>
        private bool quit;
        /// <summary>
        /// The transition for the start-up of the game.
        /// </summary>
        protected GameTransition transition;
        /// <summary>
        /// The start of the seperating line between the two players menus
        /// </summary>
        protected Point lineStart;
        /// <summary>
        /// The end of the seperating line between the two players menus
        /// </summary>
        protected Point lineEnd;
        /// <summary>
        /// A different colored line for the seperating line between the two players menus
        /// </summary>
        protected Point lineStart2;
        /// <summary>
        /// A different colored line for the seperating line between the two players menus
        /// </summary>
        protected Point lineEnd2;
        /// <summary>
        /// A different colored line for the seperating line between the two players menus
        /// </summary>
        protected Point lineStart3;
        /// <summary>
        /// A different colored line for the seperating line between the two players menus
        /// </summary>
        protected Point lineEnd3;

        /// <summary>
        /// The current transition. Setting it restarts the transition timer.
        /// </summary>
        protected GameTransition Transition
        {
            get { return transition; }
            set
            {
                transition = value;
                // Clearing time here is what restarts the intro clock; Run relies on it when
                // moving from ScrollLeft to FadeIn, and HandleInput relies on it when a level is
                // chosen.
                time = 0;
            }
        }

        /// <summary>
        /// The name of this screen
        /// </summary>
        public string Name
        {
            get { return "MultiPlayerLevelSelect"; }
        }

        /// <summary>
        /// Has this screen requested quit
        /// </summary>
        public bool Quit
        {
            get { return quit; }
        }

        /// <summary>
        /// Initialises a new instance of the level selection screen
        /// </summary>
        public MultiplayerLevelSelection()
        {
            // Screen size is read once here, so every derived rectangle and the separator line
            // keep the size the game had when this screen was built.
            ScreenWidth = BaseGame.Width;
            ScreenHeight = BaseGame.Height;
            ZoomPercent = 1f;
            // Picks the smaller of 1/MaxWorlds and 1/MaxLevels so the whole grid fits along its
            // longer side when fully zoomed out. With one world and four levels that is min(1,
            // 0.25) = 0.25, and because ZoomPercent starts at 1 the panels first appear at a
            // quarter of their size.
            ZoomScale = 1.0f / MaxWorlds < 1.0f / MaxLevels ? 1.0f / MaxWorlds : 1.0f / MaxLevels;
            CurrentScreenPosX= 0;
            CurrentScreenPosY= 0;
            CurrentWorld = 0;
            CurrentLevel = 0;

            // Turns the percentage rectangle into pixels. For a 1280 by 720 screen, (15, 6, 69,
            // 40) percent gives x 192, y 43, width 883 and height 288, the backdrop's place within
            // one level panel.
            DestBackdrop = new Rectangle(
                (int)(PercentBackdrop.X * 0.01f * ScreenWidth),
                (int)(PercentBackdrop.Y * 0.01f * ScreenHeight),
                (int)(PercentBackdrop.Width * 0.01f * ScreenWidth),
                (int)(PercentBackdrop.Height * 0.01f * ScreenHeight)
                );
            // Same percentage-to-pixel conversion for the ranking sticker; at 1280 by 720, (10,
            // 10, 20, 35) percent gives 128, 72, 256 and 252.
            DestRanking = new Rectangle(
                (int)(PercentRanking.X * 0.01f * ScreenWidth),
                (int)(PercentRanking.Y * 0.01f * ScreenHeight),
                (int)(PercentRanking.Width * 0.01f * ScreenWidth),
                (int)(PercentRanking.Height * 0.01f * ScreenHeight)
                );
            // The screen starts in the ScrollLeft phase with the camera InActive, so no movement
            // or selection is read until the intro has run. The full-height offset places the
            // panels one screen above their resting place, and Run slides them down.
            Transition = GameTransition.ScrollLeft;
            FadeInVerticalOffset = ScreenHeight;
            // Makes the first Run call go through OnActivate so the title music starts.
            onActivate = true;

            // The separator is vertical at the horizontal centre and runs from about 52.8% to
            // 94.4% of the height; at 1280 by 720 that is x 640 from y 380 to 680.
            lineStart = new Point((int)(0.5 * BaseGame.Width+0), (int)(0.5277778 * BaseGame.Height));
            lineEnd = new Point((int)(0.5 * BaseGame.Width + 0), (int)(0.9444444 * BaseGame.Height));
            // These two lines sit one pixel either side of the first, so the three DrawLine calls
            // in Run give a line three pixels wide.
            lineStart2 = new Point(lineStart.X - 1, lineStart.Y);
            lineEnd2 = new Point(lineEnd.X - 1, lineEnd.Y);
            lineStart3 = new Point(lineStart.X + 1, lineStart.Y);
            lineEnd3 = new Point(lineEnd.X + 1, lineEnd.Y);
        }

        /// <summary>
        /// Handles user input
        /// </summary>
        private void HandleInput(YourGame game)
        {
            // Movement and selection are read only while the camera is at rest, so presses during
            // scrolling or zooming are ignored; the quit check at the end still runs in every
            // state.
            if (screenInTransit == ScreenInTransit.Active)
            {
                // Left is tested first, and each later test repeats the Active check. Once one
                // direction has started a scroll, no other press in the same frame can change the
                // level or start a game.
                if ((Input.GamePadLeftJustPressed) || (Input.KeyboardKeyPressed(Keys.A)))
                {
                    // The bounds keep CurrentLevel within 0 to MaxLevels - 1; at the edge the
                    // press does nothing and no sound plays. CurrentLevel changes at once, and Run
                    // then scrolls the camera until CurrentScreenPosX reaches CurrentLevel *
                    // ScreenWidth.
                    if (CurrentLevel > 0)
                    {
                        screenInTransit = ScreenInTransit.Left;
                        CurrentLevel--;

                        Sound.Play(SoundFiles.Swish);
                    }
                }

                if (screenInTransit == ScreenInTransit.Active && ((Input.GamePadRightJustPressed) || (Input.KeyboardKeyPressed(Keys.D))))
                {
                    // With MaxLevels at 4 the last reachable panel is index 3.
                    if (CurrentLevel < MaxLevels - 1)
                    {
                        screenInTransit = ScreenInTransit.Right;
                        CurrentLevel++;

                        Sound.Play(SoundFiles.Swish);
                    }
                }

                if (screenInTransit == ScreenInTransit.Active && ((Input.GamePadUpJustPressed) || (Input.KeyboardKeyPressed(Keys.W))))
                {
                    // With MaxWorlds set to 1, CurrentWorld is always 0, so this check and the one
                    // for Down never pass and vertical scrolling never starts.
                    if (CurrentWorld > 0)
                    {
                        screenInTransit = ScreenInTransit.Up;
                        CurrentWorld--;

                        Sound.Play(SoundFiles.Swish);
                    }
                }

                if (screenInTransit == ScreenInTransit.Active && ((Input.GamePadDownJustPressed) || (Input.KeyboardKeyPressed(Keys.S))))
                {
                    if (CurrentWorld < MaxWorlds - 1)
                    {
                        screenInTransit = ScreenInTransit.Down;
                        CurrentWorld++;

                        Sound.Play(SoundFiles.Swish);
                    }
                }

                if (screenInTransit == ScreenInTransit.Active && ((Input.GamePadAJustPressed) || (Input.KeyboardSpaceJustPressed)))
                {
                    // The expression is a one-based level number: world times MaxLevels, plus
                    // level, plus one. It equals 1 only for world 0, level 0, the one choice
                    // allowed in trial mode; that first panel starts the game built from MPLevel4.
                    if (((CurrentWorld * MaxLevels) + CurrentLevel + 1) == 1)
                    {
                        Sound.StopMusic();

                        // Rearming onActivate restarts the title music when this screen runs
                        // again, and ZoomPercent 1 returns the panels to quarter scale. Setting
                        // Transition to FadeOut means that later in this same Run call the FadeOut
                        // branch switches the camera to ZoomIn, so on return the screen replays
                        // the zoom to full size.
                        onActivate = true;
                        time = 0;
                        ZoomPercent = 1f;
                        Transition = GameTransition.FadeOut;
                        screenInTransit = ScreenInTransit.InActive;
                        game.AddGameScreen(new MultiPlayerGame(new MPLevel4()));
                    }
                    else if (!BaseGame.IsTrialMode)
                    {
                        Sound.StopMusic();

                        onActivate = true;
                        time = 0;
                        ZoomPercent = 1f;
                        Transition = GameTransition.FadeOut;
                        screenInTransit = ScreenInTransit.InActive;
                        // With one world and four levels the number here runs from 2 to 4, so each
                        // choice other than the first panel matches one case: panels 2, 3 and 4
                        // build MPLevel1, MPLevel2 and MPLevel3.
                        switch (((CurrentWorld * MaxLevels) + CurrentLevel + 1))
                        {
                            case 2:
                                game.AddGameScreen(new MultiPlayerGame(new MPLevel1()));
                                break;
                            case 3:
                                game.AddGameScreen(new MultiPlayerGame(new MPLevel2()));
                                break;
                            case 4:
                                game.AddGameScreen(new MultiPlayerGame(new MPLevel3()));
                                break;
                        };
                    }
                }
            }

            // Back works in any state, even mid-intro or mid-scroll; it turns off player two
            // before raising Quit.
            if (Input.GamePadBJustPressed || Input.KeyboardKeyJustPressed(Keys.M))
            {
                Input.PlayerTwoActive = false;
                quit = true;
            }
        }
        /// <summary>
        /// Called when this screen has just been activated on the screen stack.
        /// </summary>
        private void OnActivate()
        {
            // Starts the title track only if it is not already playing, so returning here does not
            // restart music that is still running. It then clears the flag so this runs once per
            // activation.
            if (!Sound.PlayingTitleTrack)
            {
                Sound.Play(SoundFiles.Pelravo);
            }
            onActivate = false;
        }

        /// <summary>
        /// Main Game Loop
        /// </summary>
        public void Run(YourGame game)
        {
            if (onActivate)
            {
                OnActivate();
            }

            // Clears to white every frame; everything below is drawn over it.
            game.GraphicsDevice.Clear(Color.White);

            switch (screenInTransit)
            {
                // Each scroll moves ScreenMovementPerMs (2) pixels per elapsed millisecond toward
                // the chosen panel. At 16 ms a frame that is 32 pixels, so a 1280-wide step takes
                // 40 frames. When a frame passes the target, the position is snapped to it exactly
                // and the camera returns to Active.
                case ScreenInTransit.Right:
                    {
                        CurrentScreenPosX += ScreenMovementPerMs * BaseGame.ElapsedTimeThisFrameInMs;
                        // Snapping to CurrentLevel * ScreenWidth leaves the camera exactly on a
                        // panel boundary, so a resting panel is drawn at its own backdrop offset
                        // with no leftover fraction from the last frame's step.
                        if (CurrentScreenPosX >= CurrentLevel * ScreenWidth)
                        {
                            CurrentScreenPosX = CurrentLevel * ScreenWidth;
                            screenInTransit = ScreenInTransit.Active;
                        }
                    }
                    break;
                // Mirror of Right: moves left and snaps once at or below the target.
                case ScreenInTransit.Left:
                    {
                        CurrentScreenPosX -= ScreenMovementPerMs * BaseGame.ElapsedTimeThisFrameInMs;
                        if (CurrentScreenPosX <= CurrentLevel * ScreenWidth)
                        {
                            CurrentScreenPosX = CurrentLevel * ScreenWidth;
                            screenInTransit = ScreenInTransit.Active;
                        }
                    }
                    break;
                // Vertical versions of the horizontal scrolls, using CurrentWorld * ScreenHeight
                // as the target.
                case ScreenInTransit.Up:
                    {
                        CurrentScreenPosY -= ScreenMovementPerMs * BaseGame.ElapsedTimeThisFrameInMs;
                        if (CurrentScreenPosY <= CurrentWorld * ScreenHeight)
                        {
                            CurrentScreenPosY = CurrentWorld * ScreenHeight;
                            screenInTransit = ScreenInTransit.Active;
                        }
                    }
                    break;
                case ScreenInTransit.Down:
                    {
                        CurrentScreenPosY += ScreenMovementPerMs * BaseGame.ElapsedTimeThisFrameInMs;
                        if (CurrentScreenPosY >= CurrentWorld * ScreenHeight)
                        {
                            CurrentScreenPosY = CurrentWorld * ScreenHeight;
                            screenInTransit = ScreenInTransit.Active;
                        }
                    }
                    break;
                case ScreenInTransit.ZoomOut:
                    {
                        ZoomTime += BaseGame.ElapsedTimeThisFrameInMs;
                        ZoomPercent = ZoomTime / ZoomTimeMs;
                        if (ZoomTime >= ZoomTimeMs)
                        {
                            ZoomTime = 0;
                            ZoomPercent = 1;
                            screenInTransit = ScreenInTransit.InActive;
                        }
                    }
                    break;
                // Zooming in lowers ZoomPercent from 1 to 0 over ZoomTimeMs (1000 ms). At 250 ms
                // it is 0.75, giving a scale of 1 - 0.75 * 0.75 = 0.4375. At the end it is clamped
                // to 0, so the scale is 1; ZoomTime is cleared for the next zoom and input is
                // enabled.
                case ScreenInTransit.ZoomIn:
                    {
                        ZoomTime += BaseGame.ElapsedTimeThisFrameInMs;
                        ZoomPercent = 1 - (ZoomTime / ZoomTimeMs);
                        if (ZoomTime >= ZoomTimeMs)
                        {
                            ZoomTime = 0;
                            ZoomPercent = 0;
                            screenInTransit = ScreenInTransit.Active;
                        }
                    }
                    break;

                // The resting and inactive states leave the camera and zoom untouched.
                case ScreenInTransit.Active:
                    break;
                case ScreenInTransit.InActive:
                    break;

            }

            //we want to zoom in on the screen. We get a linear interpolation between our max zoom value and the normal sized level
            //when the level is selected. Reverse the interpolation for zooming back out.
            CurrentScale = 1 - ZoomPercent * (1 - ZoomScale);

            // Every panel is drawn each frame, including those off screen; RenderLevelImage places
            // each one from its world and level index and the camera position.
            for (int i = 0; i < MaxWorlds; i++)
            {
                for (int j = 0; j < MaxLevels; j++)
                {
                    RenderLevelImage(i, j, game);
                }
            }
            // Button hints are drawn at fixed pixel positions, unscaled, and only in the states
            // that come before ZoomIn in the enum (Active and the scrolls).
            if ((int)screenInTransit < 5) //everything except the zooming transitions and the inactive state
            {
                TextureFont.WriteText(90, 550, "*", Color.White, 0.7f);
                TextureFont.WriteText(155, 570, "Navigate Levels", Color.Black, 0.3f);
                TextureFont.WriteText(90, 610, "$", Color.White, 0.7f);
                TextureFont.WriteText(150, 630, "Play", Color.Black, 0.4f);
                TextureFont.WriteText(1150, 610, "^", Color.White, 0.7f);
                TextureFont.WriteText(1010, 630, "Back", Color.Black, 0.4f);
            }
            // Input is read after drawing, so a choice made here shows from the next frame on. It
            // also runs before the intro step below, which matters when a level is chosen (see the
            // FadeOut branch).
            HandleInput(game);
            // Intro slide: percent reaches 1 after 4 * TransitionTime = 1000 ms, and the offset
            // falls linearly from ScreenHeight to 0. At 500 ms on a 720-high screen the panels sit
            // 360 pixels above their resting position.
            if (Transition == GameTransition.ScrollLeft)
            {
                time += BaseGame.ElapsedTimeThisFrameInMs;
                float percent = time / (4.0f * TransitionTime);
                // Once past 1, the slide is pinned at full and the phase moves to FadeIn, whose
                // setter also clears time.
                if (percent > 1.0f) { time = 0.0f; percent = 1.0f; Transition = GameTransition.FadeIn; }
                FadeInVerticalOffset = (1.0f - percent) * ScreenHeight;
            }
            else if (Transition == GameTransition.FadeIn)
            {
                // The ready prompt is drawn at fixed positions, one half per player, with the
                // thick separator between them. It stays up until PollPlayer(2) returns true or
                // space is pressed.
                TextureFont.WriteTextViaCenterPosition(320, 400, "Player One", Color.Black, 0.6f);
                TextureFont.WriteTextViaCenterPosition(320, 480, "Ready!", Color.Black, 0.6f);
                TextureFont.WriteTextViaCenterPosition(960, 400, "Player Two", Color.Black, 0.6f);
                TextureFont.WriteTextViaCenterPosition(960, 480, "Press start!", Color.Black, 0.6f);
                BaseGame.DrawLine(lineStart, lineEnd, Color.Black);
                BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);
                BaseGame.DrawLine(lineStart3, lineEnd3, Color.Black);

                // Space is checked here as well as in HandleInput, but in this phase the camera is
                // still InActive, so HandleInput ignores it and only this branch acts on it.
                if (Input.PollPlayer(2) || Input.KeyboardSpaceJustPressed)
                {
                    Transition = GameTransition.FadeOut;
                }
            }
            else if (Transition == GameTransition.FadeOut)
            {
                // FadeOut lasts one frame: it hands off to the camera zoom and sets Transition to
                // None, so none of these branches run again until something sets Transition.
                screenInTransit = ScreenInTransit.ZoomIn;
                Transition = GameTransition.None;
            }
        }
        /// <summary>
        /// Renders the level image in the correct place on the screen.
        /// </summary>
        /// <param name="i"> the world</param>
        /// <param name="j"> the level</param>
        private void RenderLevelImage(int i, int j, YourGame game)
        {
            // Flattens world and level into a zero-based index, i * MaxLevels + j. With one world
            // it runs from 0 to 3, one switch case each, and any other index draws nothing.
            int levelNumber = (i * MaxLevels) + j;
            switch (levelNumber)
            {
                #region Star Light
                // The x position blends two layouts by ZoomPercent. At 0 (scale 1) it is j *
                // ScreenWidth + DestBackdrop.X - CurrentScreenPosX, so the current panel sits at
                // its backdrop offset. At 1 (scale 0.25) the camera terms cancel and x is a
                // quarter of the panel's offset, so on a 1280-wide screen the four panels start at
                // 48, 368, 688 and 1008. The y term adds a quarter screen height when zoomed out
                // and subtracts FadeInVerticalOffset for the intro slide.
                case 1:
                    {
                        //draw the level select backdrop
                        game.LevelSelectBackdrops.RenderOnScreen(
                            (int)(CurrentScale * (j * ScreenWidth + DestBackdrop.X) - CurrentScreenPosX + ZoomPercent * CurrentScreenPosX),
                            (int)(CurrentScale * (i * ScreenHeight + DestBackdrop.Y) - CurrentScreenPosY +  ZoomPercent*(CurrentScreenPosY+ScreenHeight/4)) -
                            (int)FadeInVerticalOffset,
                            (int)(CurrentScale *  DestBackdrop.Width),
                            (int)(CurrentScale *  DestBackdrop.Height),
                            new Rectangle(0, 2 * SourceBackdrop.Height + 1, SourceBackdrop.Width, SourceBackdrop.Height)
                            );
                        // Backdrops come from a sheet of rows SourceBackdrop.Height (288) pixels
                        // tall, with row k starting at y k * 288 + 1; this panel uses row 2. In
                        // trial mode, row 0 of the sheet is drawn over the panel's own backdrop at
                        // the same place and size.
                        if (BaseGame.IsTrialMode)
                        {
                            //draw the level select backdrop
                            game.LevelSelectBackdrops.RenderOnScreen(
                                (int)(CurrentScale * (j * ScreenWidth + DestBackdrop.X) - CurrentScreenPosX + ZoomPercent * CurrentScreenPosX),
                                (int)(CurrentScale * (i * ScreenHeight + DestBackdrop.Y) - CurrentScreenPosY + ZoomPercent * (CurrentScreenPosY + ScreenHeight / 4)) -
                                (int)FadeInVerticalOffset,
                                (int)(CurrentScale * DestBackdrop.Width),
                                (int)(CurrentScale * DestBackdrop.Height),
                                new Rectangle(0, 0 , SourceBackdrop.Width, SourceBackdrop.Height)
                                );
                        }
                        //don't draw when we are transitioning - otherwise it gets messy and hard to read
                        if ((int)screenInTransit < 5)
                        {
                            // Text is laid out in a fixed 1280 by 720 space: the camera position
                            // is turned into a panel fraction (CurrentScreenPosX / ScreenWidth)
                            // and multiplied by 1280, so when the camera rests on panel j the
                            // title is centred at x 640. The text ignores CurrentScale and
                            // FadeInVerticalOffset and is drawn only in the resting and scrolling
                            // states.
                            if (BaseGame.IsTrialMode)
                            {
                                TextureFont.WriteTextViaCenterPosition((int)(j * 1280 + 640 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 450 - (CurrentScreenPosY / ScreenHeight) * 720),
                                    "Locked in trial mode", Color.Black, 0.6f);
                            }
                            else
                            {
                                TextureFont.WriteTextViaCenterPosition((int)(j * 1280 + 640 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 340 - (CurrentScreenPosY / ScreenHeight) * 720),
                                    "Starlight", Color.Black, 1.0f);
                                // Justified within a 950-pixel width that starts 165 pixels into
                                // the panel.
                                TextureFont.WriteTextJustified((int)(j * 1280 + 165 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 430 - (CurrentScreenPosY / ScreenHeight) * 720), 950,
                                    "In space noone can hear you fall", Color.Black, 0.4f);                                
                            }
                        }
                    } break;
                #endregion
                #region Volcano
                // Same layout as the panel before, using backdrop row 4; the second caption line
                // is centred rather than justified.
                case 2:
                    {
                        game.LevelSelectBackdrops.RenderOnScreen(
                            (int)(CurrentScale * (j * ScreenWidth + DestBackdrop.X) - CurrentScreenPosX + ZoomPercent * CurrentScreenPosX),
                            (int)(CurrentScale * (i * ScreenHeight + DestBackdrop.Y) - CurrentScreenPosY + ZoomPercent * (CurrentScreenPosY + ScreenHeight / 4)) -
                            (int)FadeInVerticalOffset,
                            (int)(CurrentScale *  DestBackdrop.Width),
                            (int)(CurrentScale *  DestBackdrop.Height),
                            new Rectangle(0, 4 * SourceBackdrop.Height + 1, SourceBackdrop.Width, SourceBackdrop.Height)
                        );
                        // Trial-mode overlay, drawn the same way as for the previous panel.
                        if (BaseGame.IsTrialMode)
                        {
                            //draw the level select backdrop
                            game.LevelSelectBackdrops.RenderOnScreen(
                                (int)(CurrentScale * (j * ScreenWidth + DestBackdrop.X) - CurrentScreenPosX + ZoomPercent * CurrentScreenPosX),
                                (int)(CurrentScale * (i * ScreenHeight + DestBackdrop.Y) - CurrentScreenPosY + ZoomPercent * (CurrentScreenPosY + ScreenHeight / 4)) -
                                (int)FadeInVerticalOffset,
                                (int)(CurrentScale * DestBackdrop.Width),
                                (int)(CurrentScale * DestBackdrop.Height),
                                new Rectangle(0, 0, SourceBackdrop.Width, SourceBackdrop.Height)
                                );
                        }
                        //don't draw when we are transitioning - otherwise it gets messy and hard to read
                        if ((int)screenInTransit < 5)
                        {
                            if (BaseGame.IsTrialMode)
                            {
                                TextureFont.WriteTextViaCenterPosition((int)(j * 1280 + 640 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 450 - (CurrentScreenPosY / ScreenHeight) * 720),
                                    "Locked in trial mode", Color.Black, 0.6f);
                            }
                            else
                            {
                                TextureFont.WriteTextViaCenterPosition((int)(j * 1280 + 640 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 340 - (CurrentScreenPosY / ScreenHeight) * 720),
                                    "Volcano", Color.Black, 1.0f);
                                TextureFont.WriteTextJustified((int)(j * 1280 + 165 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 430 - (CurrentScreenPosY / ScreenHeight) * 720), 950,
                                    "Drop down from above and steal", Color.Black, 0.4f);
                                TextureFont.WriteTextViaCenterPosition((int)(j * 1280 + 640 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 470 - (CurrentScreenPosY / ScreenHeight) * 720),
                                    "your friends blocks.", Color.Black, 0.4f);
                            }
                        }
                    } break;
                #endregion
                #region Interference
                // Same layout again, using backdrop row 3, with a trial overlay and a centred
                // second caption line.
                case 3:
                    {
                        game.LevelSelectBackdrops.RenderOnScreen(
                            (int)(CurrentScale * (j * ScreenWidth + DestBackdrop.X) - CurrentScreenPosX + ZoomPercent * CurrentScreenPosX),
                            (int)(CurrentScale * (i * ScreenHeight + DestBackdrop.Y) - CurrentScreenPosY + ZoomPercent * (CurrentScreenPosY + ScreenHeight / 4)) -
                            (int)FadeInVerticalOffset,
                            (int)(CurrentScale * DestBackdrop.Width),
                            (int)(CurrentScale * DestBackdrop.Height),
                            new Rectangle(0, 3 * SourceBackdrop.Height + 1, SourceBackdrop.Width, SourceBackdrop.Height)
                        );
                        if (BaseGame.IsTrialMode)
                        {
                            //draw the level select backdrop
                            game.LevelSelectBackdrops.RenderOnScreen(
                                (int)(CurrentScale * (j * ScreenWidth + DestBackdrop.X) - CurrentScreenPosX + ZoomPercent * CurrentScreenPosX),
                                (int)(CurrentScale * (i * ScreenHeight + DestBackdrop.Y) - CurrentScreenPosY + ZoomPercent * (CurrentScreenPosY + ScreenHeight / 4)) -
                                (int)FadeInVerticalOffset,
                                (int)(CurrentScale * DestBackdrop.Width),
                                (int)(CurrentScale * DestBackdrop.Height),
                                new Rectangle(0, 0, SourceBackdrop.Width, SourceBackdrop.Height)
                                );
                        }
                        //don't draw when we are transitioning - otherwise it gets messy and hard to read
                        if ((int)screenInTransit < 5)
                        {
                            if (BaseGame.IsTrialMode)
                            {
                                TextureFont.WriteTextViaCenterPosition((int)(j * 1280 + 640 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 450 - (CurrentScreenPosY / ScreenHeight) * 720),
                                    "Locked in trial mode", Color.Black, 0.6f);
                            }
                            else
                            {
                                TextureFont.WriteTextViaCenterPosition((int)(j * 1280 + 640 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 340 - (CurrentScreenPosY / ScreenHeight) * 720),
                                    "Interference...", Color.Black, 1.0f);
                                TextureFont.WriteTextJustified((int)(j * 1280 + 165 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 430 - (CurrentScreenPosY / ScreenHeight) * 720), 950,
                                    "Interference or not, this is a", Color.Black, 0.4f);
                                TextureFont.WriteTextViaCenterPosition((int)(j * 1280 + 640 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 470 - (CurrentScreenPosY / ScreenHeight) * 720),
                                    "battle like never before", Color.Black, 0.4f);
                            }
                        }
                    } break;
                #endregion
                #region Melody
                // The first panel uses backdrop row 1 and has no trial overlay or locked text,
                // matching HandleInput, which starts this choice even in trial mode; both of its
                // caption lines are justified.
                case 0:
                    {
                        //draw the level select backdrop
                        game.LevelSelectBackdrops.RenderOnScreen(
                            (int)(CurrentScale * (j * ScreenWidth + DestBackdrop.X) - CurrentScreenPosX + ZoomPercent * CurrentScreenPosX),
                            (int)(CurrentScale * (i * ScreenHeight + DestBackdrop.Y) - CurrentScreenPosY + ZoomPercent * (CurrentScreenPosY + ScreenHeight / 4)) -
                            (int)FadeInVerticalOffset,
                            (int)(CurrentScale * DestBackdrop.Width),
                            (int)(CurrentScale * DestBackdrop.Height),
                            new Rectangle(0, SourceBackdrop.Height+1, SourceBackdrop.Width, SourceBackdrop.Height)
                            );
                        //don't draw when we are transitioning - otherwise it gets messy and hard to read
                        if ((int)screenInTransit < 5)
                        {
                                TextureFont.WriteTextViaCenterPosition((int)(j * 1280 + 640 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 340 - (CurrentScreenPosY / ScreenHeight) * 720),
                                    "Melody", Color.Black, 1.0f);
                                TextureFont.WriteTextJustified((int)(j * 1280 + 165 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 430 - (CurrentScreenPosY / ScreenHeight) * 720), 950,
                                    "A filmesque battle to the death", Color.Black, 0.4f);
                                TextureFont.WriteTextJustified((int)(j * 1280 + 165 - (CurrentScreenPosX / ScreenWidth) * 1280)
                                    , (int)(i * 720 + 470 - (CurrentScreenPosY / ScreenHeight) * 720), 950,
                                    "amongst the autumn leaves", Color.Black, 0.4f);
                        }
                    } break;
                #endregion
            }
        }
    }
}
