/*
 * Runs a level-select screen that places 19 level entries on a grid of screen-sized cells, with
 * one row per world and one column per Levels.Level value, and moves a camera between the cells.
 * Each Run call first advances the current animation state and then draws every cell's backdrop
 * and ranking badge. While the camera is settled or panning it also draws the text and hints, and
 * only after all that does it read input, so a new move is first drawn on the next frame. The
 * Transition property drives timed intro and outro phases that hand control to the screenInTransit
 * state machine, and only its Active state accepts input. Choosing an unlocked level passes a new
 * SinglePlayerGame to game.AddGameScreen and starts a FadeOut; when that ends, the screen zooms
 * back onto the level and may pan on to the next unranked one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Sounds;
using Pelravo.Levels;
using Pelravo.Game;

namespace Pelravo.GameScreens
{
    /// <summary>
    /// Run is the only per-frame entry point here: it animates, renders and handles input in one
    /// call, and Quit reports a back request to the owner.
    /// </summary>
    public class LevelSelection : IGameScreen
    {
        /// <summary>
        /// One selectable entry. GameSettingsLevel is the global index from 0 to 18 used with
        /// GameSettings and the launch switch, World and Level give its grid row and column, and
        /// Source is its picture inside the backdrop texture chosen by BackgroundTex.
        /// </summary>
        protected struct Levels
        {
            /// <summary>
            /// Level is a screen column, not the entry's position in its world's array: world 1
            /// stores its three entries at indices 0 to 2 but places them in columns 1 to 3.
            /// </summary>
            public int GameSettingsLevel, BackgroundTex, World, Level;            
            public Rectangle Source;
    
            public Levels(int setGameSettingsLevel, int setWorld, int setLevel, Rectangle setSource, int setBackgroundTex)
            {
                GameSettingsLevel = setGameSettingsLevel;
                World = setWorld;
                Level = setLevel;
                Source = setSource;
                BackgroundTex = setBackgroundTex;
            }
        }

        #region Member Variables

        /// <summary>
        /// Jagged array indexed [world][entry] whose rows hold 1, 3, 5, 5 and 5 entries, so any
        /// index stepping must use levels[w].Length rather than MaxLevels.
        /// </summary>
        protected Levels[][] levels;
        protected int ScreenWidth, ScreenHeight;
        /// <summary>
        /// Camera position in pixels: X is the focused entry's Level times ScreenWidth and Y its
        /// World times ScreenHeight, so when unzoomed the focused cell's backdrop lands at
        /// DestBackdrop. CurrentScale is recomputed from ZoomPercent every frame, and
        /// FadeInVerticalOffset is subtracted from every backdrop and badge Y.
        /// </summary>
        protected float CurrentScreenPosX, CurrentScreenPosY, CurrentScale, FadeInVerticalOffset;
        /// <summary>
        /// Start and end points of a pan; UserMove interpolates linearly from the Old values to the
        /// Desired values.
        /// </summary>
        protected float DesiredScreenPosX, DesiredScreenPosY, OldScreenPosX, OldScreenPosY;
        protected int CurrentWorldIndex, CurrentLevelIndex;
        /// <summary>
        /// ZoomTime is one millisecond timer shared by UserMove, AutoMove, ZoomIn and ZoomOut, and
        /// each of them zeroes it when it ends. ZoomPercent runs from 0, where the focused cell
        /// fills the screen, to 1, where the whole grid is drawn at ZoomScale.
        /// </summary>
        protected float ZoomScale, ZoomTime, ZoomPercent;
        /// <summary>
        /// Member order matters: comparisons against AutoMove treat Active and UserMove as the only
        /// states in which text and hints are drawn.
        /// </summary>
        protected enum ScreenInTransit
        { 
            Active,
            UserMove,
            AutoMove,
            ZoomIn,
            ZoomOut,
            InActive,
        }
        /// <summary>
        /// Starting InActive keeps input off until the intro phases have run and ZoomIn has
        /// finished.
        /// </summary>
        protected ScreenInTransit screenInTransit = ScreenInTransit.InActive;
        /// <summary>
        /// Each timed Transition phase lasts TransitionTime * 6, which is 1500 ms.
        /// </summary>
        protected float TransitionTime = 250;

        /// <summary>
        /// Pixel rectangles for a cell's backdrop and its ranking badge, computed in the
        /// constructor from the percent rectangles below.
        /// </summary>
        protected Rectangle DestBackdrop, DestRanking;

        protected readonly int ScreenMovementPerMs = 2;
        /// <summary>
        /// A full zoom lasts 1000 ms, and a pan uses half of that, 500 ms.
        /// </summary>
        protected readonly float ZoomTimeMs = 1000f;
        /// <summary>
        /// Size of one picture tile in the backdrop textures; every entry's Source is a whole
        /// multiple of it.
        /// </summary>
        protected readonly Rectangle SourceBackdrop = new Rectangle(0, 0, 880, 288);
        /// <summary>
        /// Values are percentages of the screen width and height, so on a 1280x720 screen the
        /// backdrop comes out at about 192, 43, 883 and 288 pixels.
        /// </summary>
        protected readonly Rectangle PercentBackdrop = new Rectangle(15, 6, 69, 40);
        /// <summary>
        /// One 256x256 tile of RankingsTexture; the other rank tiles are offset from it by its
        /// width and height.
        /// </summary>
        protected readonly Rectangle SourceRanking = new Rectangle(0, 0, 256, 256);
        protected readonly Rectangle PercentRanking = new Rectangle(10, 10, 20, 35);
        /// <summary>
        /// The padlock overlay takes row 0 of LevelSelectBackdrops, a row that no entry drawing
        /// from that texture uses, because worlds 0 and 1 take rows 1 to 4.
        /// </summary>
        protected readonly Rectangle SourcePadlock = new Rectangle(0, 0, 880, 288);
        /// <summary>
        /// TotalLevels must equal the number of entries built in the constructor, which is the
        /// highest GameSettingsLevel plus one, because right movement and the auto-advance both
        /// stop at TotalLevels - 1.
        /// </summary>
        protected readonly int MaxWorlds = 5, MaxLevels = 5, TotalLevels = 19;
        
        protected GameTransition transition;
        /// <summary>
        /// Assigning through this property restarts the phase timer, so each phase measures its
        /// 1500 ms from zero.
        /// </summary>
        protected GameTransition Transition
        {
            get { return transition; }
            set
            {
                transition = value;
                time = 0;
            }
        }
        /// <summary>
        /// Milliseconds spent in the current Transition phase.
        /// </summary>
        protected float time;
        /// <summary>
        /// Set when a level is launched so that the next Run call restores the title music that the
        /// launch stopped.
        /// </summary>
        protected bool onActivate;

        /// <summary>
        /// Phase of the badge pulse in radians; it grows by 0.005 per millisecond, which gives a
        /// cycle of about 1257 ms.
        /// </summary>
        protected float currentPulsateRankingTime = 0;

        #endregion

        #region Constructors

        public LevelSelection()
        {
            // Screen size is captured once here and all cell positions scale with it, while the
            // text in Run is placed on a fixed 1280x720 grid.
            ScreenWidth = BaseGame.Width;
            ScreenHeight = BaseGame.Height;

            ZoomPercent = 1f;
            // Takes the smaller of the two ratios so that five columns and five rows both fit
            // inside 80% of the screen when zoomed out; here both ratios are 0.16.
            ZoomScale = 0.8f / MaxWorlds <= 0.8f / MaxLevels ? 0.8f / MaxWorlds : 0.8f / MaxLevels;
            
            DestBackdrop = new Rectangle((int)(PercentBackdrop.X * 0.01f * ScreenWidth),
                                          (int)(PercentBackdrop.Y * 0.01f * ScreenHeight), 
                                          (int)(PercentBackdrop.Width * 0.01f * ScreenWidth),
                                          (int)(PercentBackdrop.Height * 0.01f * ScreenHeight)); 
            DestRanking = new Rectangle((int)(PercentRanking.X * 0.01f * ScreenWidth),
                                          (int)(PercentRanking.Y * 0.01f * ScreenHeight),
                                          (int)(PercentRanking.Width * 0.01f * ScreenWidth),
                                          (int)(PercentRanking.Height * 0.01f * ScreenHeight)); 


            // Starts the intro sequence of ScrollLeft, then FadeIn, then ZoomIn, which the end of
            // Run steps through; going through the property also zeroes time.
            Transition = GameTransition.ScrollLeft; 

            // This value lasts only until the first Run, where ScrollLeft resets it to about three
            // screen heights and eases it down to 0.
            FadeInVerticalOffset = ScreenHeight;
      
            levels = new Levels[MaxWorlds][];
    
            // World 0 holds the tutorial alone in column 2, the middle of five, and its picture
            // comes from row 1 of the first texture.
            levels[0] = new Levels[1];
            levels[0][0] = new Levels(0, 0, 2, new Rectangle(0, SourceBackdrop.Height, SourceBackdrop.Width, SourceBackdrop.Height), 0);
            levels[1] = new Levels[3];

            // World 1 holds GameSettingsLevel 1 to 3 in columns 1 to 3, with pictures from rows 2
            // to 4 of the first texture.
            for (int i = 0; i < 3; i++)
                levels[1][i] = new Levels(i + 1, 1, i + 1, new Rectangle(0, (i+2)*SourceBackdrop.Height, SourceBackdrop.Width, SourceBackdrop.Height), 0);
                
            levels[2] = new Levels[5];
            levels[3] = new Levels[5];
            levels[4] = new Levels[5];

            // Worlds 2 to 4 fill all five columns with GameSettingsLevel 4 to 8, 9 to 13 and 14 to
            // 18. World 2 takes column 0 and world 3 column 1 of the second texture, and world 4
            // takes column 0 of the third.
            for (int i = 0; i < 5; i++)
            {
                levels[2][i] = new Levels(i + 4, 2, i, new Rectangle(0, i*SourceBackdrop.Height, SourceBackdrop.Width, SourceBackdrop.Height), 1);
                levels[3][i] = new Levels(i + 9, 3, i, new Rectangle(1*SourceBackdrop.Width, i*SourceBackdrop.Height, SourceBackdrop.Width, SourceBackdrop.Height), 1);
                levels[4][i] = new Levels(i + 14, 4, i, new Rectangle(0, i*SourceBackdrop.Height, SourceBackdrop.Width, SourceBackdrop.Height), 2);
            }
            
            // Focus starts on the tutorial, so the camera starts at X = 2 * ScreenWidth and Y = 0.
            CurrentWorldIndex = 0;
            CurrentLevelIndex = 0;

            //Starting position
            CurrentScreenPosX = (float)(levels[CurrentWorldIndex][CurrentLevelIndex].Level * ScreenWidth);
            CurrentScreenPosY = (float)(levels[CurrentWorldIndex][CurrentLevelIndex].World * ScreenHeight);
        }

        #endregion

        #region Implementation of IGameScreen

        public string Name { get { return "LevelSelect"; } }

        /// <summary>
        /// Becomes true when B or M is pressed while Active; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool Quit { get { return quit; } }
        bool quit = false;
        #endregion

        #region Private Methods

        /// <summary>
        /// Acts only in Active and takes at most one navigation step per call. Each accepted
        /// direction moves the focus, sets the pan endpoints, switches to UserMove and returns, so
        /// select and back are checked only when no move was taken.
        /// </summary>
        private void HandleInput(YourGame game)
        {
            if (screenInTransit == ScreenInTransit.Active)
            {
                if (Input.GamePadLeftJustPressed || Input.KeyboardKeyPressed(Keys.A))
                {
                    // Left is refused only on GameSettingsLevel 0. Stepping back from entry 0 of a
                    // world lands on the last entry of the previous world, for example from world
                    // 2 entry 0 (level 4) to world 1 entry 2 (level 3).
                    if (levels[CurrentWorldIndex][CurrentLevelIndex].GameSettingsLevel > 0)
                    {   
                        screenInTransit = ScreenInTransit.UserMove;

                        CurrentLevelIndex--;
                        if (CurrentLevelIndex < 0)
                        {
                            CurrentWorldIndex--;
                            CurrentLevelIndex = levels[CurrentWorldIndex].Length - 1;      
                        }

                        // The pan starts from the current camera position, which is always the
                        // settled position because moves are accepted only in Active.
                        OldScreenPosX = CurrentScreenPosX;
                        DesiredScreenPosX = (float)(levels[CurrentWorldIndex][CurrentLevelIndex].Level * ScreenWidth);

                        OldScreenPosY = CurrentScreenPosY;
                        DesiredScreenPosY = (float)(levels[CurrentWorldIndex][CurrentLevelIndex].World * ScreenHeight);

                        Sound.Play(SoundFiles.Swish);
                        return;
                    }
                }

                if (Input.GamePadRightJustPressed || Input.KeyboardKeyPressed(Keys.D))
                {
                    // Right stops at GameSettingsLevel 18. Stepping past a world's last entry
                    // wraps to entry 0 of the next world, for example from the tutorial in column
                    // 2 to world 1 entry 0 in column 1, so the camera moves down and left at once.
                    if (levels[CurrentWorldIndex][CurrentLevelIndex].GameSettingsLevel < TotalLevels - 1)
                    {
                        screenInTransit = ScreenInTransit.UserMove;

                        CurrentLevelIndex++;
                        if (CurrentLevelIndex >= levels[CurrentWorldIndex].Length)
                        {
                            CurrentWorldIndex++;
                            CurrentLevelIndex = 0;
                        }

                        OldScreenPosX = CurrentScreenPosX;
                        DesiredScreenPosX = (float)(levels[CurrentWorldIndex][CurrentLevelIndex].Level * ScreenWidth);

                        OldScreenPosY = CurrentScreenPosY;
                        DesiredScreenPosY = (float)(levels[CurrentWorldIndex][CurrentLevelIndex].World * ScreenHeight);

                        Sound.Play(SoundFiles.Swish);
                        return;
                    }
                }

                if (Input.GamePadUpJustPressed || Input.KeyboardKeyPressed(Keys.W))
                {
                    // Up and Down always land on entry 0 of the neighbouring world whatever column
                    // was focused, for example from world 1 entry 1 (column 2) down to world 2
                    // column 0.
                    if (CurrentWorldIndex > 0)
                    {
                        screenInTransit = ScreenInTransit.UserMove;

                        CurrentWorldIndex--;
                        CurrentLevelIndex = 0;

                        OldScreenPosX = CurrentScreenPosX;
                        DesiredScreenPosX = (float)(levels[CurrentWorldIndex][CurrentLevelIndex].Level * ScreenWidth);

                        OldScreenPosY = CurrentScreenPosY;
                        DesiredScreenPosY = (float)(levels[CurrentWorldIndex][CurrentLevelIndex].World * ScreenHeight);

                        Sound.Play(SoundFiles.Swish);
                        return;
                    }
                }

                if (Input.GamePadDownJustPressed || Input.KeyboardKeyPressed(Keys.S))
                {
                    if (CurrentWorldIndex < MaxWorlds - 1)
                    {
                        screenInTransit = ScreenInTransit.UserMove;

                        CurrentWorldIndex++;
                        CurrentLevelIndex = 0;

                        OldScreenPosX = CurrentScreenPosX;
                        DesiredScreenPosX = (float)(levels[CurrentWorldIndex][CurrentLevelIndex].Level * ScreenWidth);

                        OldScreenPosY = CurrentScreenPosY;
                        DesiredScreenPosY = (float)(levels[CurrentWorldIndex][CurrentLevelIndex].World * ScreenHeight);

                        Sound.Play(SoundFiles.Swish);
                        return;
                    }
                }

                if (Input.GamePadAJustPressed || Input.KeyboardSpaceJustPressed)
                {
                    // Select on a locked world does nothing. The steps below run before the level
                    // screen is added so the return animation is already set up.
                    if (GameSettings.Default.IsWorldUnlocked(CurrentWorldIndex))
                    {
                        // onActivate restores the music on a later Run call. ZoomPercent 1 makes
                        // the AutoMove zoom start from the overview, FadeOut hands over to
                        // AutoMove after 1500 ms, and InActive blocks input until then.
                        onActivate = true;
                        Sound.StopMusic();
                        time = 0.0f; //For the below transition
                        ZoomPercent = 1f;
                        Transition = GameTransition.FadeOut;
                        screenInTransit = ScreenInTransit.InActive;

                        // Maps the global index to a level class; any value outside 0 to 18 falls
                        // to default and launches nothing.
                        switch (levels[CurrentWorldIndex][CurrentLevelIndex].GameSettingsLevel)
                        {
                            default: break;
                            case 0:
                                game.AddGameScreen(new SinglePlayerGame(new TutorialLevel()));
                                break;
                            case 1:
                                game.AddGameScreen(new SinglePlayerGame(new W1_L1_Neon()));
                                break;
                            case 2:
                                game.AddGameScreen(new SinglePlayerGame(new W1_L2_TV()));
                                break;
                            case 3:
                                game.AddGameScreen(new SinglePlayerGame(new W1_L3_Toon()));
                                break;
                            case 4:
                                game.AddGameScreen(new SinglePlayerGame(new W2_L1_Sketch()));
                                break;
                            case 5:
                                game.AddGameScreen(new SinglePlayerGame(new W2_L2_Neon()));
                                break;
                            case 6:
                                game.AddGameScreen(new SinglePlayerGame(new W2_L3_Toon()));
                                break;
                            case 7:
                                game.AddGameScreen(new SinglePlayerGame(new W2_L4_TV()));
                                break;
                            case 8:
                                game.AddGameScreen(new SinglePlayerGame(new W2_L5_Thunder()));
                                break;
                            case 9:
                                game.AddGameScreen(new SinglePlayerGame(new W3_L1_Sketch()));
                                break;
                            case 10:
                                game.AddGameScreen(new SinglePlayerGame(new W3_L2_Neon()));
                                break;
                            case 11:
                                game.AddGameScreen(new SinglePlayerGame(new W3_L3_Toon()));
                                break;
                            case 12:
                                game.AddGameScreen(new SinglePlayerGame(new W3_L4_TV()));
                                break;
                            case 13:
                                game.AddGameScreen(new SinglePlayerGame(new W3_L5_Thunder()));
                                break;
                            case 14:
                                game.AddGameScreen(new SinglePlayerGame(new W4_L1_Sketch()));
                                break;
                            case 15:
                                game.AddGameScreen(new SinglePlayerGame(new W4_L2_Neon()));
                                break;
                            case 16:
                                game.AddGameScreen(new SinglePlayerGame(new W4_L3_Toon()));
                                break;
                            case 17:
                                game.AddGameScreen(new SinglePlayerGame(new W4_L4_TV()));
                                break;
                            case 18:
                                game.AddGameScreen(new SinglePlayerGame(new W4_L5_Thunder()));
                                break;
                        }
                    }
                }
                else if (Input.GamePadBJustPressed || Input.KeyboardKeyJustPressed(Keys.M))
                {
                    quit = true;
                }
            }
        }

        /// <summary>
        /// Plays the title track only if it is not already playing, then clears the flag so this
        /// runs once per launch.
        /// </summary>
        private void OnActivate()
        {
            if (!Sound.PlayingTitleTrack)
                Sound.Play(SoundFiles.Pelravo);
            onActivate = false;
        }

        /// <summary>
        /// Each frame runs in this order: state update, drawing of all cells, hints, input, then
        /// the Transition phases. If ZoomIn or AutoMove reaches Active in the state update, input
        /// is already read in the same frame.
        /// </summary>
        public void Run(YourGame game)
        {
            if (onActivate)
                OnActivate();

            //Render backdrop
            game.GraphicsDevice.Clear(Color.White);

            switch (screenInTransit)
            {
                // Linear pan over 500 ms: moving right from column 2 to column 3, ZoomTime 250
                // gives X = 2W + 0.5W. The last frame snaps to Desired so that a long frame's
                // overshoot does not remain.
                case ScreenInTransit.UserMove:  
                    ZoomTime += BaseGame.ElapsedTimeThisFrameInMs;

                    CurrentScreenPosX = OldScreenPosX + ((ZoomTime / (ZoomTimeMs / 2)) * (DesiredScreenPosX - OldScreenPosX));
                    CurrentScreenPosY = OldScreenPosY + ((ZoomTime / (ZoomTimeMs / 2)) * (DesiredScreenPosY - OldScreenPosY));
                    if (ZoomTime >= ZoomTimeMs / 2f)
                    {
                        ZoomTime = 0;

                        CurrentScreenPosX = DesiredScreenPosX;
                        CurrentScreenPosY = DesiredScreenPosY;

                        screenInTransit = ScreenInTransit.Active;
                    }
                    break;
                // Runs after FadeOut. ZoomPercent falls from 1 to 0 over the first 1000 ms,
                // zooming from the overview onto the focused cell, and the view then holds until
                // 2000 ms before focus is decided.
                case ScreenInTransit.AutoMove:  
                    ZoomTime += BaseGame.ElapsedTimeThisFrameInMs;
                    ZoomPercent = 1f - (ZoomTime / ZoomTimeMs);
                    if (ZoomTime >= ZoomTimeMs)
                    {
                        ZoomPercent = 0f;
                        if (ZoomTime >= 2 * ZoomTimeMs)
                        {
                            //Reset zoom time
                            ZoomTime = 0;
                            
                            // The next entry is found the same way as with right input. The camera
                            // pans to it only if its world is unlocked and it has no ranking yet;
                            // otherwise focus stays put and input resumes.
                            if (levels[CurrentWorldIndex][CurrentLevelIndex].GameSettingsLevel < TotalLevels - 1)
                            {
                                int cameraWorldIndex = CurrentWorldIndex;
                                int cameraLevelIndex = CurrentLevelIndex;

                                cameraLevelIndex++;
                                if (cameraLevelIndex >= levels[cameraWorldIndex].Length)
                                {
                                    cameraWorldIndex++;
                                    cameraLevelIndex = 0;
                                }

                                //Auto redirect to next level if applicable and move back to level view
                                if (GameSettings.Default.IsWorldUnlocked(cameraWorldIndex) && GameSettings.Default.LevelRanking(levels[cameraWorldIndex][cameraLevelIndex].GameSettingsLevel) == Ranking.None)
                                {
                                    CurrentLevelIndex = cameraLevelIndex;
                                    CurrentWorldIndex = cameraWorldIndex;

                                    OldScreenPosX = CurrentScreenPosX;
                                    DesiredScreenPosX = (float)(levels[cameraWorldIndex][cameraLevelIndex].Level * ScreenWidth);

                                    OldScreenPosY = CurrentScreenPosY;
                                    DesiredScreenPosY = (float)(levels[cameraWorldIndex][cameraLevelIndex].World * ScreenHeight);

                                    Sound.Play(SoundFiles.Swish);
                                    screenInTransit = ScreenInTransit.UserMove;
                                }
                                else
                                    screenInTransit = ScreenInTransit.Active;
                            }
                            else
                                screenInTransit = ScreenInTransit.Active;
                        }
                    }
                    break;
                // ZoomPercent rises from 0 to 1 over 1000 ms, and the state ends InActive with
                // ZoomTime and ZoomPercent both set to 0.
                case ScreenInTransit.ZoomOut: 
                    ZoomTime += BaseGame.ElapsedTimeThisFrameInMs;
                    ZoomPercent = ZoomTime / ZoomTimeMs;
                    if (ZoomTime >= ZoomTimeMs)
                    {
                        ZoomTime = 0;
                        ZoomPercent = 0;

                        screenInTransit = ScreenInTransit.InActive;
                    }
                    break;
                // Last intro step: zooms from the overview onto the focused cell over 1000 ms,
                // then enables input.
                case ScreenInTransit.ZoomIn:
                    ZoomTime += BaseGame.ElapsedTimeThisFrameInMs;
                    ZoomPercent = 1f - (ZoomTime / ZoomTimeMs);
                    if (ZoomTime >= ZoomTimeMs)
                    {
                        ZoomTime = 0;
                        ZoomPercent = 0;

                        screenInTransit = ScreenInTransit.Active;
                    }
                    break;
                case ScreenInTransit.Active:
                case ScreenInTransit.InActive:
                default:
                    break;
            }

            // Linear between 1 at ZoomPercent 0 and ZoomScale at ZoomPercent 1; for example,
            // ZoomPercent 0.5 gives 1 - 0.5 * 0.84 = 0.58.
            CurrentScale = 1f - (ZoomPercent * (1f - ZoomScale));

            // Advances every frame, but RenderLevelBackground zeroes it in any state other than
            // Active, so badges hold at normal size while moving and start the pulse again once
            // settled.
            currentPulsateRankingTime += BaseGame.ElapsedTimeThisFrameInMs * 0.005f;

            foreach (Levels[] worldLevels in levels)
            {
                foreach (Levels level in worldLevels)
                {
                    RenderLevelBackground(game, level);

                    //Text
                    if (screenInTransit < ScreenInTransit.AutoMove)
                    {
                        // Text is placed on a fixed 1280x720 grid: the cell column times 1280 plus
                        // an offset, minus the camera converted to the same units. The focused
                        // name is centred at x 640, and neighbouring cells sit at ±1280 off screen
                        // until a pan slides them in.
                        TextureFont.WriteTextViaCenterPosition((int)(level.Level * 1280 + 640 - (CurrentScreenPosX / ScreenWidth * 1280)),
                                                               (int)(level.World * 720 + 340 - (CurrentScreenPosY / ScreenHeight * 720)),
                                                               GameSettings.Default.LevelName(level.GameSettingsLevel),
                                                               Color.Black);
                        // Scores and rankings are shown only for non-tutorial entries in unlocked
                        // worlds.
                        if (level.GameSettingsLevel > 0 && GameSettings.Default.IsWorldUnlocked(level.World))
                        {
                            TextureFont.WriteText((int)(level.Level * 1280 + 200 - (CurrentScreenPosX / ScreenWidth * 1280)),
                                                                    (int)(level.World * 720 + 450 - (CurrentScreenPosY / ScreenHeight * 720)),
                                                                    "Top Score:",
                                                                    Color.Black,
                                                                    0.6f);
                            TextureFont.WriteTextViaRightPosition((int)(level.Level * 1280 + 1080 - (CurrentScreenPosX / ScreenWidth * 1280)),
                                                                    (int)(level.World * 720 + 450 - (CurrentScreenPosY / ScreenHeight * 720)),
                                                                    "" + GameSettings.Default.LevelTopScore(level.GameSettingsLevel),
                                                                    Color.Black,
                                                                    0.6f);
                          
                            // Small badge beside the "Rank at" line, 30% of DestRanking's size,
                            // placed at fixed fractions of the screen; unzoomed on 1280x720, the
                            // focused one sits at about (340, 485).
                            Rectangle destRanking = new Rectangle((int)(CurrentScale * ((level.Level * ScreenWidth) + (0.265625f * BaseGame.Width)) - CurrentScreenPosX + (ZoomPercent * CurrentScreenPosX)),
                                                             (int)(CurrentScale * ((level.World * ScreenHeight) + (0.6736111f * BaseGame.Height)) - CurrentScreenPosY + (ZoomPercent * (CurrentScreenPosY + (ScreenHeight / 4)))) - (int)FadeInVerticalOffset,
                                                             (int)(CurrentScale * DestRanking.Width * 0.3f),
                                                             (int)(CurrentScale * DestRanking.Height * 0.3f));

                            // Shows the next rank to reach: each case draws the tile that
                            // RenderLevelBackground uses for one rank higher (A draws the APlus
                            // tile at the origin) and prints the score needed for that rank. APlus
                            // has no higher rank, so it shows neither.
                            switch (GameSettings.Default.LevelRanking(level.GameSettingsLevel))
                            {
                                case Ranking.None: break;
                                case Ranking.A:
                                    game.RankingsTexture.RenderOnScreen(destRanking, SourceRanking);
                                    TextureFont.WriteText((int)(level.Level * 1280 + 425 - (CurrentScreenPosX / ScreenWidth * 1280)),
                                                                  (int)(level.World * 720 + 510 - (CurrentScreenPosY / ScreenHeight * 720)),
                                                                  "Rank at " + GameSettings.Default.ScoreRequiredForRanking(level.GameSettingsLevel, Ranking.APlus) + " pts",
                                                                  Color.Black,
                                                                  0.4f);
                                    break;
                                case Ranking.B:
                                    game.RankingsTexture.RenderOnScreen(destRanking, new Rectangle(SourceRanking.Width, SourceRanking.Y, SourceRanking.Width, SourceRanking.Height));
                                    TextureFont.WriteText((int)(level.Level * 1280 + 425 - (CurrentScreenPosX / ScreenWidth * 1280)),
                                                                  (int)(level.World * 720 + 510 - (CurrentScreenPosY / ScreenHeight * 720)),
                                                                  "Rank at " + GameSettings.Default.ScoreRequiredForRanking(level.GameSettingsLevel, Ranking.A) + " pts",
                                                                  Color.Black,
                                                                  0.4f);
                                    break;
                                case Ranking.C:
                                    game.RankingsTexture.RenderOnScreen(destRanking, new Rectangle(SourceRanking.X, SourceRanking.Height, SourceRanking.Width, SourceRanking.Height));
                                    TextureFont.WriteText((int)(level.Level * 1280 + 425 - (CurrentScreenPosX / ScreenWidth * 1280)),
                                                                  (int)(level.World * 720 + 510 - (CurrentScreenPosY / ScreenHeight * 720)),
                                                                  "Rank at " + GameSettings.Default.ScoreRequiredForRanking(level.GameSettingsLevel, Ranking.B) + " pts",
                                                                  Color.Black,
                                                                  0.4f);
                                    break;
                                case Ranking.D:
                                    game.RankingsTexture.RenderOnScreen(destRanking, new Rectangle(SourceRanking.Width, SourceRanking.Height, SourceRanking.Width, SourceRanking.Height));
                                    TextureFont.WriteText((int)(level.Level * 1280 + 425 - (CurrentScreenPosX / ScreenWidth * 1280)),
                                                                  (int)(level.World * 720 + 510 - (CurrentScreenPosY / ScreenHeight * 720)),
                                                                  "Rank at " + GameSettings.Default.ScoreRequiredForRanking(level.GameSettingsLevel, Ranking.C) + " pts",
                                                                  Color.Black,
                                                                  0.4f);
                                    break;
                                case Ranking.APlus:
                                    break;
                             }
                        }
                        else if (level.GameSettingsLevel != 0) // Tutorial is never locked
                        {
                            if (BaseGame.IsTrialMode)
                                TextureFont.WriteTextViaCenterPosition((int)(level.Level * 1280 + 640 - (CurrentScreenPosX / ScreenWidth * 1280)),
                                                                        (int)(level.World * 720 + 450 - (CurrentScreenPosY / ScreenHeight * 720)),
                                                                        "Locked in trial mode",
                                                                        Color.Black,
                                                                        0.6f);
                            else
                                TextureFont.WriteTextViaCenterPosition((int)(level.Level * 1280 + 640 - (CurrentScreenPosX / ScreenWidth * 1280)),
                                                                        (int)(level.World * 720 + 450 - (CurrentScreenPosY / ScreenHeight * 720)),
                                                                        "Locked",
                                                                        Color.Black,
                                                                        0.6f);
                        }
                    }
                }
            }

            // Control hints at fixed screen positions, shown in the same states as the per-level
            // text.
            if (screenInTransit < ScreenInTransit.AutoMove)
            {
                TextureFont.WriteText(90, 550, "*", Color.White, 0.7f);
                TextureFont.WriteText(155, 570, "Navigate Levels", Color.Black, 0.3f);

                TextureFont.WriteText(90, 610, "$", Color.White, 0.7f);
                TextureFont.WriteText(150, 630, "Play", Color.Black, 0.4f);

                TextureFont.WriteText(1150, 610, "^", Color.White, 0.7f);
                TextureFont.WriteText(1010, 630, "Back", Color.Black, 0.4f);
            }

            HandleInput(game);

            // ScrollLeft eases the offset from 3H to 0 over 1500 ms, so the zoomed-out grid drops
            // in from above; at 750 ms the offset is 1.5H. FadeIn follows.
            if (Transition == GameTransition.ScrollLeft)
            {
                time += BaseGame.ElapsedTimeThisFrameInMs;
                float percent = (time / (TransitionTime * 6));
                if (percent > 1f)
                {
                    time = 0.0f;
                    percent = 1.0f;
                    Transition = GameTransition.FadeIn;
                }
                FadeInVerticalOffset = (1f - percent) * 3f * ScreenHeight;
            }
            else if (Transition == GameTransition.FadeIn)
            {
                // FadeIn only waits another 1500 ms with the grid in place, then starts ZoomIn.
                time += BaseGame.ElapsedTimeThisFrameInMs;
                float percent = (time / (TransitionTime * 6));
                if (percent > 1f)
                {
                    time = 0.0f;
                    screenInTransit = ScreenInTransit.ZoomIn;
                    Transition = GameTransition.None;
                }
            }
            else if (Transition == GameTransition.FadeOut)
            {
                // Counts 1500 ms after a launch and then starts AutoMove; since time advances only
                // inside Run, only frames in which this screen runs count.
                time += BaseGame.ElapsedTimeThisFrameInMs;
                float percent = (time / (TransitionTime * 6));
                if (percent > 1f)
                {
                    time = 0.0f;
                    screenInTransit = ScreenInTransit.AutoMove;
                    Transition = GameTransition.None;
                }
            }
        }

        /// <summary>
        /// Draws one entry's backdrop, a padlock if its world is locked, and its pulsing ranking
        /// badge, at positions blended between the focused view and the overview.
        /// </summary>
        private void RenderLevelBackground(YourGame game, Levels level)
        {
            // With ZoomPercent 0 the result is x = Level*W + DestBackdrop.X - CamX. With
            // ZoomPercent 1 the camera cancels out and x = 0.16 * (Level*W + DestBackdrop.X) +
            // W/10, so five columns span 0.8W after a 0.1W margin; column 0 on a 1280-wide screen
            // lands near 158. BackgroundTex 0, 1 and 2 pick the texture, and any other value draws
            // no backdrop.
            if (level.BackgroundTex == 0)
                game.LevelSelectBackdrops.RenderOnScreen((int)(CurrentScale * ((level.Level * ScreenWidth) + DestBackdrop.X) - CurrentScreenPosX + (ZoomPercent * (CurrentScreenPosX + (ScreenWidth / 10)))),
                                                       (int)(CurrentScale * ((level.World* ScreenHeight) + DestBackdrop.Y) - CurrentScreenPosY + (ZoomPercent * (CurrentScreenPosY + (ScreenHeight / 10)))) - (int)FadeInVerticalOffset,
                                                       (int)(CurrentScale * DestBackdrop.Width),
                                                       (int)(CurrentScale * DestBackdrop.Height),
                                                       level.Source);

            else if (level.BackgroundTex == 1)
                game.LevelSelectBackdrops2.RenderOnScreen((int)(CurrentScale * ((level.Level * ScreenWidth) + DestBackdrop.X) - CurrentScreenPosX + (ZoomPercent * (CurrentScreenPosX + (ScreenWidth / 10)))),
                                                       (int)(CurrentScale * ((level.World * ScreenHeight) + DestBackdrop.Y) - CurrentScreenPosY + (ZoomPercent * (CurrentScreenPosY + (ScreenHeight / 10)))) - (int)FadeInVerticalOffset,
                                                       (int)(CurrentScale * DestBackdrop.Width),
                                                       (int)(CurrentScale * DestBackdrop.Height),
                                                       level.Source);

            else if (level.BackgroundTex == 2)
                game.LevelSelectBackdrops3.RenderOnScreen((int)(CurrentScale * ((level.Level * ScreenWidth) + DestBackdrop.X) - CurrentScreenPosX + (ZoomPercent * (CurrentScreenPosX + (ScreenWidth / 10)))),
                                                       (int)(CurrentScale * ((level.World * ScreenHeight) + DestBackdrop.Y) - CurrentScreenPosY + (ZoomPercent * (CurrentScreenPosY + (ScreenHeight / 10)))) - (int)FadeInVerticalOffset,
                                                       (int)(CurrentScale * DestBackdrop.Width),
                                                       (int)(CurrentScale * DestBackdrop.Height),
                                                       level.Source);

            // The padlock uses the same destination rectangle as the backdrop, so it covers that
            // backdrop exactly.
            if (!GameSettings.Default.IsWorldUnlocked(level.World))
                game.LevelSelectBackdrops.RenderOnScreen((int)(CurrentScale * ((level.Level * ScreenWidth) + DestBackdrop.X) - CurrentScreenPosX + (ZoomPercent * (CurrentScreenPosX + (ScreenWidth / 10)))),
                                                       (int)(CurrentScale * ((level.World * ScreenHeight) + DestBackdrop.Y) - CurrentScreenPosY + (ZoomPercent * (CurrentScreenPosY + (ScreenHeight / 10)))) - (int)FadeInVerticalOffset,
                                                       (int)(CurrentScale * DestBackdrop.Width),
                                                       (int)(CurrentScale * DestBackdrop.Height),
                                                       SourcePadlock);

            // The tutorial gets no badge; for the other entries the large badge is drawn whether
            // or not their world is locked.
            if (level.GameSettingsLevel > 0)
            {
                if (screenInTransit != ScreenInTransit.Active)
                    currentPulsateRankingTime = 0;

                // Size grows by up to 10% with the sine, and x and y shift back by half of that
                // growth, so the badge swells about its centre. At phase π/2 a 256-wide badge is
                // about 281 wide and shifted about 13 px left.
                Rectangle destRanking = new Rectangle((int)(CurrentScale * ((level.Level * ScreenWidth) + DestRanking.X) - CurrentScreenPosX + (ZoomPercent * (CurrentScreenPosX + (ScreenWidth / 10))) - (0.05f * DestRanking.Width * (float)Math.Sin(currentPulsateRankingTime))),
                                                      (int)(CurrentScale * ((level.World * ScreenHeight) + DestRanking.Y) - CurrentScreenPosY + (ZoomPercent * (CurrentScreenPosY + (ScreenHeight / 10))) - (0.05f * DestRanking.Height * (float)Math.Sin(currentPulsateRankingTime))) - (int)FadeInVerticalOffset,
                                                      (int)(CurrentScale * (DestRanking.Width + (0.1f * DestRanking.Width * (float)(Math.Sin(currentPulsateRankingTime))))),
                                                      (int)(CurrentScale * (DestRanking.Height + (0.1f * DestRanking.Height * (float)Math.Sin(currentPulsateRankingTime)))));

                // Ranks map to 256-pixel tiles in reading order: APlus (0,0), A (256,0), B
                // (0,256), C (256,256) and D (0,512); None draws nothing.
                switch (GameSettings.Default.LevelRanking(level.GameSettingsLevel))
                {
                    case Ranking.None: break;
                    case Ranking.APlus:
                        game.RankingsTexture.RenderOnScreen(destRanking, SourceRanking);
                        break;
                    case Ranking.A:
                        game.RankingsTexture.RenderOnScreen(destRanking, new Rectangle(SourceRanking.Width, SourceRanking.Y, SourceRanking.Width, SourceRanking.Height));
                        break;
                    case Ranking.B:
                        game.RankingsTexture.RenderOnScreen(destRanking, new Rectangle(SourceRanking.X, SourceRanking.Height, SourceRanking.Width, SourceRanking.Height));
                        break;
                    case Ranking.C:
                        game.RankingsTexture.RenderOnScreen(destRanking, new Rectangle(SourceRanking.Width, SourceRanking.Height, SourceRanking.Width, SourceRanking.Height));
                        break;
                    case Ranking.D:
                        game.RankingsTexture.RenderOnScreen(destRanking, new Rectangle(SourceRanking.X, 2 * SourceRanking.Height, SourceRanking.Width, SourceRanking.Height));
                        break;
                }
            }
        }

        #endregion
    }
}
