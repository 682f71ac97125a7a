/*
 * Runs the game's main menu. Each frame Run aims the menu camera, draws the shared menu scene and
 * the menu text, reads input, and then advances whichever GameTransition is active. The Transition
 * property drives this state machine: setting it resets the elapsed time and records the camera's
 * current position and look-at, and each moving branch of Run interpolates away from that recorded
 * start. Moving the selection asks the TransitionRenderer to blend towards a renderer and sky for
 * that entry. Activating an entry snaps to that renderer and starts the transition that pushes the
 * next screen. Camera and menu game are static members of YourGame.
 */
using System;
using Pelravo.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pelravo.Game;
using Pelravo.Helpers;
using Pelravo.Shaders;

namespace Pelravo.GameScreens
{
    public class MainMenu : IGameScreen
    {
        /// <summary>
        /// Set back to false by the constructor. Run consumes it once: on the first Run that sees
        /// it true, it clears the flag and ends the Press Start state by setting Transition to
        /// None.
        /// </summary>
        public static bool HasSignedIn;

        /// <summary>
        /// The same object as YourGame.TransitionRenderer, cast once in the constructor so the
        /// current and next renderer can be set on it.
        /// </summary>
        protected TransitionRenderer transitionRenderer;

        // Fades

        protected float TransitionTime = 500.0f;

        // Camera stuff
        protected Vector3 MainMenuPosition = new Vector3(-50, 60, 150),
                            MainMenuLookAt = new Vector3(-50, 40, 0),
                            LevelSelectScreenPosition = new Vector3(-50, 200, 150),
                            OtherScreenPosition = new Vector3(78, 60, 150),
                            OtherScreenLookAt = new Vector3(78, 40, 0);

        // Separator
        protected Point lineStart, lineEnd, lineStart2, lineEnd2, lineStart3, lineEnd3;
        /// <summary>
        /// Source area of the notice background texture, drawn stretched into the purchase-refused
        /// box.
        /// </summary>
        protected Rectangle SourceNoticeBg = new Rectangle(0, 0, 256, 144);
        /// <summary>
        /// White with alpha 196, so the notice box lets part of the scene show through.
        /// </summary>
        protected Color NoticeBgColour = new Color((byte)255, (byte)255, (byte)255, (byte)196);

        // Understand not purchase mode
        protected bool notAbleToPurchase = false;

        // Colours
        protected Color textColour = Color.Black;
        /// <summary>
        /// Colour of the highlighted entry. Its alpha is faded together with textColour and
        /// buttonColour during transitions.
        /// </summary>
        protected Color selectedTextColour = Color.Red;
        /// <summary>
        /// Colour of the "$" button glyph beside Select and OK. It also fades with transitions.
        /// </summary>
        protected Color buttonColour = Color.White;

        // Game values
        protected int currentSelection = 0;

        // Transitions
        protected Vector3 startTransitionPosition = new Vector3();
        /// <summary>
        /// Look-at captured by the Transition setter, used as the starting point of look-at
        /// interpolation.
        /// </summary>
        protected Vector3 startTransitionLookAt = new Vector3();
        /// <summary>
        /// Backing field for Transition. It starts as ScrollLeft, which is the Press Start state
        /// shown before the menu entries.
        /// </summary>
        protected GameTransition transition = GameTransition.ScrollLeft;
        /// <summary>
        /// Any assignment, even of the same value, restarts the timer and recaptures the camera.
        /// Transitions therefore always interpolate from wherever the camera is at that moment,
        /// including a mid-way point.
        /// </summary>
        protected GameTransition Transition
        {
            get { return transition; }
            set
            {
                transition = value;
                time = 0;
                // The end of one transition sets the camera to its target before assigning
                // MoveToDefault, so the return trip starts from that target.
                startTransitionPosition = YourGame.MenuCameraPosition;
                startTransitionLookAt = YourGame.MenuCameraLookAt;                
            }
        }



        /// <summary>
        /// Milliseconds elapsed in the current transition. It is increased by frame time in Run and
        /// divided by TransitionTime, or by three times TransitionTime, to get the progress
        /// fraction.
        /// </summary>
        protected float time = 0.0f;

        /// <summary>
        /// Set once a level select or multiplayer screen has been pushed, so Run reattaches the
        /// transition renderer and snaps the style once on return, then clears it.
        /// </summary>
        bool onActivate;
        /// <summary>
        /// Set only when Exit Game is activated and exposed read-only through Quit.
        /// </summary>
        bool quit;
        /// <summary>
        /// Always true here, so the menu entries are hidden only by the Press Start state or by the
        /// purchase notice.
        /// </summary>
        bool RenderMenuText = true;
        #region Properties


        /// <summary>
        /// Fixed screen name reported through IGameScreen.
        /// </summary>
        public string Name { get { return "MainMenu"; } }
        public bool Quit
        {
            get { return quit; }
        }

        #endregion
        /// <summary>
        /// Builds the three-pixel-thick separator and installs the transition renderer on the
        /// shared menu game with the sketch style as the current look. It also places the camera at
        /// the main menu view and resets the static sign-in flag.
        /// </summary>
        public MainMenu()
        {
            // Separator
            lineStart = new Point((int)(0.0859375f * BaseGame.Width), (int)(0.22222222f * BaseGame.Height));
            // Fractions of the back buffer size. For example, at 1280 by 720, lineStart is (110,
            // 159) and lineEnd is (1170, 159). The 0.22222222 × 720 product falls just under 160
            // and is truncated.
            lineEnd = new Point((int)(0.9140625f * BaseGame.Width), (int)(0.22222222f * BaseGame.Height));
            // The second and third lines sit one and two pixels lower, giving a thick rule drawn
            // as three one-pixel lines.
            lineStart2 = new Point(lineStart.X, lineStart.Y + 1);
            lineEnd2 = new Point(lineEnd.X, lineEnd.Y + 1);
            lineStart3 = new Point(lineStart.X, lineStart.Y + 2);
            lineEnd3 = new Point(lineEnd.X, lineEnd.Y + 2);
            
            // GameTransition
            transition = GameTransition.ScrollLeft;

            // Setup game and renderer
            YourGame.MenuGame.Renderer = YourGame.TransitionRenderer;
            // The cast throws if YourGame.TransitionRenderer is not a TransitionRenderer.
            transitionRenderer = (TransitionRenderer)YourGame.TransitionRenderer;
            // Sets the sketch style as the current renderer immediately, matching selection 0.
            transitionRenderer.SetCurrentRenderer(YourGame.SketchRenderer, SkyCube.Sketch);
            // Starts the camera at the main menu view, so the first Transition assignment captures
            // this as its start.
            YourGame.MenuCameraPosition = MainMenuPosition;
            YourGame.MenuCameraLookAt = MainMenuLookAt;

            // Default Values
            textColour = Color.Black;
            selectedTextColour = Color.Red;
            buttonColour = Color.White;
            currentSelection = 0;
            notAbleToPurchase = false;
            // Static, so this also clears any value left over from an earlier MainMenu instance.
            HasSignedIn = false;
        }

        /// <summary>
        /// Called when the highlighted entry changes. It queues the style for that entry as the
        /// next renderer, so the transition renderer can move from the current one, and picks a
        /// text colour that reads on that background. Entries 2 and 6 use white text and the rest
        /// use black. Values outside 0 to 6 change nothing.
        /// </summary>
        private void AlterRendering()
        {
            switch (currentSelection)
            {
                case 0:
                    transitionRenderer.SetNextRenderer(YourGame.SketchRenderer, SkyCube.Sketch);
                    textColour = Color.Black;
                    break;
                case 1:
                    transitionRenderer.SetNextRenderer(YourGame.GrainRenderer, SkyCube.BuyCube);
                    textColour = Color.Black;
                    break;
                case 2:
                    transitionRenderer.SetNextRenderer(YourGame.NeonRenderer, SkyCube.Neon);
                    textColour = Color.White;
                    break;
                case 3:
                    transitionRenderer.SetNextRenderer(YourGame.BlockyRenderer, SkyCube.Blocky);
                    textColour = Color.Black;
                    break;
                case 4:
                    transitionRenderer.SetNextRenderer(YourGame.PencilRenderer, SkyCube.Blocky);
                    textColour = Color.Black;
                    break;
                case 5:
                    transitionRenderer.SetNextRenderer(YourGame.ToonRenderer, SkyCube.Toon);
                    textColour = Color.Black;
                    break;
                case 6:
                    transitionRenderer.SetNextRenderer(YourGame.ThunderRenderer, SkyCube.ThunderMenu);
                    textColour = Color.White;
                    break;
            }
        }
        /// <summary>
        /// Reads menu input once per frame. Navigation and activation work only while Transition is
        /// None and no purchase notice is up. The notice state accepts only the confirm press. The
        /// Press Start check runs last, whatever the earlier branches did.
        /// </summary>
        private void HandleInput()
        {
            // Guide is the XNA GamerServices system overlay. While it is shown, the menu ignores
            // all input, including the Press Start check.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible) return;
            
            if (!notAbleToPurchase)
            {
                
                // Blocks navigation during any transition, including the Press Start state, so the
                // selection cannot change while the camera is moving.
                if (Transition == GameTransition.None)
                {
                    // Change selection
                    if (Input.GamePadDownJustPressed || Input.KeyboardKeyJustPressed(Keys.S))
                    {
                        // Moves down one entry. Outside trial mode, entry 1 (Buy Full Game) is
                        // skipped. For example, from 0 the value goes to 1 and then straight to 2.
                        currentSelection++;

                        if (currentSelection == 1 && !BaseGame.IsTrialMode)
                            currentSelection++;

                        // Wraps from past the last entry back to the top: 6 becomes 7, then 0. The
                        // skip check comes first, and 7 is never 1, so it cannot interfere.
                        if (currentSelection > 6)
                            currentSelection = 0;

                        AlterRendering();
                    }
                    // Change selection
                    else if (Input.GamePadUpJustPressed || Input.KeyboardKeyJustPressed(Keys.W))
                    {
                        // Moves up one entry, skipping 1 outside trial mode. From 2 the value goes
                        // to 1 and then to 0. From 0 it goes to -1, which the next check wraps to
                        // 6.
                        currentSelection--;

                        if (currentSelection == 1 && !BaseGame.IsTrialMode)
                            currentSelection--;

                        if (currentSelection < 0)
                            currentSelection = 6;

                        // Queues the new style on the transition renderer so the scene blends to
                        // it.
                        AlterRendering();
                    }

                    // Activate selection
                    if (Input.GamePadAJustPressed || Input.KeyboardSpaceJustPressed)
                    {
                        // Makes the highlighted entry's style the current renderer before the
                        // transition starts, so the scene looks settled while the camera moves.
                        OnActivate();

                        switch (currentSelection)
                        {
                            case 0:
                                // Single Player uses the long transition (three times
                                // TransitionTime), and FadeOutToWhite is given the same 1500 ms
                                // length.
                                Transition = GameTransition.MoveToLevelSelect;
                                BaseGame.FadeOutToWhite = TransitionTime * 3;
                                break;
                            case 1:
                                // Run handles this state. It opens the marketplace or shows the
                                // refusal notice, depending on BaseGame.CheckAllowedToPurchase.
                                Transition = GameTransition.PurchasePelravo;
                                break;
                            case 2:
                                Transition = GameTransition.MoveToMultiplayer;
                                break;
                            case 3:
                                Transition = GameTransition.MoveToAchievements;
                                break;
                            case 4:
                                Transition = GameTransition.MoveToOptions;
                                break;
                            case 5:
                                Transition = GameTransition.MoveToHelpScreen;
                                break;
                            case 6:
                                // Exit only raises the flag. Reading Quit and acting on it happens
                                // outside this class.
                                quit = true;
                                break;
                        }
                    }
                }
            }
            else
            {
                // Cant buy
                if (Input.GamePadAJustPressed || Input.KeyboardSpaceJustPressed)
                {
                    // Confirm dismisses the refusal notice. Setting Transition to None here,
                    // before Run's switch, means the notice is no longer drawn on the frame it is
                    // dismissed.
                    notAbleToPurchase = false;
                    Transition = GameTransition.None;
                }
            }

            
            // Transition between "Press Start" and MainMenu
            if (Transition == GameTransition.ScrollLeft)
            {
                // Press Start state. A player who is not signed in is sent to sign-in, and the
                // menu stays in ScrollLeft until Run sees HasSignedIn. A signed-in player gets
                // game settings initialised and moves straight to the menu.
                if (Input.PollPlayer(1) || Input.KeyboardSpaceJustPressed)
                {
                    if (!BaseGame.CheckSignedInGamer(Input.PlayerOneIndex))
                    {
                        BaseGame.SignInGame();
                    }
                    else
                    {
                        BaseGame.InitialiseGameSettings();
                        Transition = GameTransition.None;
                    }
                }
            }

        }

        /// <summary>
        /// Same mapping of entry to renderer, sky and text colour as AlterRendering. It sets the
        /// current renderer, though, so the style switches at once instead of blending.
        /// </summary>
        private void OnActivate()
        {
            // Prepare for the next game screen
            switch (currentSelection)
            {
                case 0:
                    transitionRenderer.SetCurrentRenderer(YourGame.SketchRenderer, SkyCube.Sketch);
                    textColour = Color.Black;
                    break;
                case 1:
                    transitionRenderer.SetCurrentRenderer(YourGame.GrainRenderer, SkyCube.BuyCube);
                    textColour = Color.Black;
                    break;
                case 2:
                    transitionRenderer.SetCurrentRenderer(YourGame.NeonRenderer, SkyCube.Neon);
                    textColour = Color.White;
                    break;
                case 3:
                    transitionRenderer.SetCurrentRenderer(YourGame.BlockyRenderer, SkyCube.Blocky);
                    textColour = Color.Black;
                    break;
                case 4:
                    transitionRenderer.SetCurrentRenderer(YourGame.PencilRenderer, SkyCube.Blocky);
                    textColour = Color.Black;
                    break;
                case 5:
                    transitionRenderer.SetCurrentRenderer(YourGame.ToonRenderer, SkyCube.Toon);
                    textColour = Color.Black;
                    break;
                case 6:
                    transitionRenderer.SetCurrentRenderer(YourGame.ThunderRenderer, SkyCube.ThunderMenu);
                    textColour = Color.White;
                    break;
            }

        }
        #region IGameScreen Members

        /// <summary>
        /// One frame of the menu. It restores the renderer after returning from a pushed screen,
        /// consumes the sign-in flag, sets the view and draws the scene, separator and text. Only
        /// then does it handle input and step the active transition. Because input comes after
        /// drawing, a selection change is first drawn on the next frame. A transition started this
        /// frame advances by one frame's time at once, since the setter zeroes time before the
        /// switch adds elapsed time.
        /// </summary>
        public void Run(YourGame game)
        {
            // Game just started up or just came back to main menu
            if (onActivate)
            {
                // Points the menu game back at the transition renderer and reapplies the
                // highlighted style when coming back from level select or multiplayer.
                YourGame.MenuGame.Renderer = transitionRenderer;
                OnActivate();
                onActivate = false;
            }

            if (HasSignedIn)
            {
                HasSignedIn = false;
                Transition = GameTransition.None;
            }

            // Prepare render
            BaseGame.ViewMatrix = Matrix.CreateLookAt(YourGame.MenuCameraPosition, YourGame.MenuCameraLookAt, Vector3.Up);
            game.GraphicsDevice.Clear(Color.Black);

            // Draws the shared menu scene with the view matrix just set.
            YourGame.MenuGame.Run(game);

            // Pelravo text
            TextureFont.WriteText(150, 60, "Pelravo", textColour, 2.0f);

            // Draw the horizontal lines
            BaseGame.DrawLine(lineStart, lineEnd, textColour);
            BaseGame.DrawLine(lineStart2, lineEnd2, textColour);
            BaseGame.DrawLine(lineStart3, lineEnd3, textColour);

            // While in ScrollLeft only the title, separator and Press Start are drawn. Otherwise
            // the entries are drawn unless the purchase notice is up.
            if (Transition != GameTransition.ScrollLeft)
            {
                if(!notAbleToPurchase && RenderMenuText)
                {
                    if(BaseGame.IsTrialMode)
                    {
                        // The highlighted entry is drawn in selectedTextColour at scale 0.75, and
                        // every other entry in textColour at 0.5. The trial layout has seven
                        // entries 70 pixels apart, except for an 80-pixel gap before Help &
                        // Credits.
                        TextureFont.WriteText(110, 200, "Single Player", currentSelection == 0 ? selectedTextColour : textColour, currentSelection == 0 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 270, "Buy Full Game", currentSelection == 1 ? selectedTextColour : textColour, currentSelection == 1 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 340, "Multiplayer", currentSelection == 2 ? selectedTextColour : textColour, currentSelection == 2 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 410, "Trophies", currentSelection == 3 ? selectedTextColour : textColour, currentSelection == 3 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 480, "Options", currentSelection == 4 ? selectedTextColour : textColour, currentSelection == 4 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 560, "Help & Credits", currentSelection == 5 ? selectedTextColour : textColour, currentSelection == 5 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 630, "Exit Game", currentSelection == 6 ? selectedTextColour : textColour, currentSelection == 6 ? 0.75f : 0.5f);
                    }
                    else
                    {
                        // Outside trial mode, entry 1 is not shown. If the selection sits on 1
                        // there, it is moved to 0 and the sketch style is queued.
                        if (currentSelection == 1)
                        {
                            currentSelection = 0;
                            AlterRendering();
                        }

                        // The full-game layout has six entries 80 pixels apart and keeps the
                        // selection numbers unchanged, so Multiplayer is still index 2.
                        TextureFont.WriteText(110, 200, "Single Player", currentSelection == 0 ? selectedTextColour : textColour, currentSelection == 0 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 280, "Multiplayer", currentSelection == 2 ? selectedTextColour : textColour, currentSelection == 2 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 360, "Trophies", currentSelection == 3 ? selectedTextColour : textColour, currentSelection == 3 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 440, "Options", currentSelection == 4 ? selectedTextColour : textColour, currentSelection == 4 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 520, "Help & Credits", currentSelection == 5 ? selectedTextColour : textColour, currentSelection == 5 ? 0.75f : 0.5f);
                        TextureFont.WriteText(110, 600, "Exit Game", currentSelection == 6 ? selectedTextColour : textColour, currentSelection == 6 ? 0.75f : 0.5f);
                    }

                    // The "$" glyph and Select label are drawn in the lower right with the
                    // entries.
                    TextureFont.WriteText(1150, 620, "$", buttonColour, 0.7f); 
                    TextureFont.WriteText(940, 640, "Select", textColour, 0.4f);
                }
            }
            else
            {
                TextureFont.WriteText(110, 400, "Press Start", textColour, 0.7f);
            }
            HandleInput();

            // Steps the active transition. Each moving branch turns elapsed time into a fraction,
            // fades the alpha of the three text colours, and interpolates camera position and
            // look-at from the values captured by the Transition setter. Once the fraction passes
            // 1 it snaps everything to the end values and moves to the next state.
            switch (Transition)
            {
                case GameTransition.PurchasePelravo:
                    {
                        // When purchase is refused, the notice is redrawn every frame while
                        // PurchasePelravo stays set. notAbleToPurchase blocks menu input until the
                        // player confirms.
                        if (BaseGame.CheckAllowedToPurchase())
                        {
                            // After the marketplace is requested the menu returns to idle at once.
                            // Input stays blocked while the Guide is visible.
                            BaseGame.ShowMarketplace();

                            Transition = GameTransition.None;
                        }
                        else
                        {
                            notAbleToPurchase = true;
                            // The rectangle is given as position and size, so it covers 20% to 80%
                            // of the width and 25% to 80% of the height.
                            game.NoticeBgTexture.RenderOnScreen(new Rectangle((int)(0.2f * BaseGame.Width), (int)(0.25f * BaseGame.Height),
                                (int)(0.6f * BaseGame.Width), (int)(0.55f * BaseGame.Height)), SourceNoticeBg, NoticeBgColour);
                            TextureFont.WriteTextJustified(350, 250, 580, "Your gamer profile", Color.Black, 0.4f);
                            TextureFont.WriteTextJustified(350, 300, 580, "is not allowed to", Color.Black, 0.4f);
                            TextureFont.WriteText(350, 350, "purchase content.", Color.Black, 0.4f);
                            // These two lines are centred on x = 640. The three lines above them
                            // use left or justified placement.
                            TextureFont.WriteTextViaCenterPosition(640, 430, "Please use a different", Color.Black, 0.4f);
                            TextureFont.WriteTextViaCenterPosition(640, 470, "gamer profile.", Color.Black, 0.4f);
                            TextureFont.WriteText(950, 500, "$", buttonColour, 0.7f);
                            TextureFont.WriteText(890, 520, "OK", Color.Black, 0.3f);
                        }
                    }
                    break;
                // Return trip to the main menu over TransitionTime (500 ms). The text fades in as
                // the camera moves back. For example, at 250 ms the fraction is 0.5, the alpha is
                // (byte)127.5, which is 127, and the camera is halfway home.
                case GameTransition.MoveToDefault:
                    {
                        time += BaseGame.ElapsedTimeThisFrameInMs;
                        float percent = time / TransitionTime;

                        textColour = new Color(textColour.R, textColour.G, textColour.B, (byte)(255.0f * percent));
                        selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, (byte)(255.0f * percent));
                        buttonColour = new Color(buttonColour.R, buttonColour.G, buttonColour.B, (byte)(255.0f * percent));

                        YourGame.MenuCameraPosition = startTransitionPosition + (MainMenuPosition - startTransitionPosition) * percent;
                        YourGame.MenuCameraLookAt = startTransitionLookAt + (MainMenuLookAt - startTransitionLookAt) * percent;

                        // Once past the end, the camera is placed exactly on the menu view and the
                        // alpha is forced to 255, replacing the values computed above for this
                        // frame.
                        if (percent > 1.0f)
                        {
                            YourGame.MenuCameraPosition = MainMenuPosition;
                            YourGame.MenuCameraLookAt = MainMenuLookAt;
                            textColour = new Color(textColour.R, textColour.G, textColour.B, 255);
                            selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, 255);
                            buttonColour = new Color(buttonColour.R, buttonColour.G, buttonColour.B, 255);

                            // Back to idle, which lets HandleInput accept navigation again.
                            Transition = GameTransition.None;
                            
                        }
                    }
                    break;
                // Single Player transition over three times TransitionTime (1500 ms). The text
                // fades out while the camera rises towards LevelSelectScreenPosition. For example,
                // at 750 ms the fraction is 0.5 and the alpha is 127.
                case GameTransition.MoveToLevelSelect:
                    {
                        time += BaseGame.ElapsedTimeThisFrameInMs;
                        float percent = time / (TransitionTime * 3);
                        textColour = new Color(textColour.R, textColour.G, textColour.B, (byte)(255.0f * (1 - percent)));
                        selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, (byte)(255.0f * (1 - percent)));
                        buttonColour = new Color(buttonColour.R, buttonColour.G, buttonColour.B, (byte)(255.0f * (1 - percent)));

                        YourGame.MenuCameraPosition = startTransitionPosition + (LevelSelectScreenPosition - startTransitionPosition) * percent;
                        // The look-at is interpolated towards LevelSelectScreenPosition, the same
                        // target as the position.
                        YourGame.MenuCameraLookAt = startTransitionLookAt + (LevelSelectScreenPosition - startTransitionLookAt) * percent;

                        // On the frame the fraction passes 1, the camera is snapped, the alpha is
                        // forced to 0 and the next screen is added.
                        if (percent > 1.0f)
                        {
                            YourGame.MenuCameraPosition = LevelSelectScreenPosition;
                            YourGame.MenuCameraLookAt = LevelSelectScreenPosition;
                            textColour = new Color(textColour.R, textColour.G, textColour.B, 0);
                            selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, 0);
                            buttonColour = new Color(buttonColour.R, buttonColour.G, buttonColour.B, 0);

                            // Inside this branch Transition is MoveToLevelSelect, so only the
                            // first case runs.
                            switch (Transition)
                            {
                                case GameTransition.MoveToLevelSelect:
                                    game.AddGameScreen(new LevelSelection());
                                    break;
                                case GameTransition.MoveToMultiplayer:
                                    game.AddGameScreen(new MultiplayerLevelSelection());
                                    break;
                            }
                            // Marks that a screen was pushed, so the next Run restores the
                            // renderer and style. MoveToDefault then starts the return trip from
                            // the snapped camera.
                            onActivate = true;
                            Transition = GameTransition.MoveToDefault;

                        }
                    }
                    break;
                // Same timing, fade and camera path as MoveToLevelSelect, but it ends by adding
                // the multiplayer level selection screen.
                case GameTransition.MoveToMultiplayer:
                    {
                        time += BaseGame.ElapsedTimeThisFrameInMs;
                        float percent = time / (TransitionTime * 3);

                        textColour = new Color(textColour.R, textColour.G, textColour.B, (byte)(255.0f * (1 - percent)));
                        selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, (byte)(255.0f * (1 - percent)));
                        buttonColour = new Color(buttonColour.R, buttonColour.G, buttonColour.B, (byte)(255.0f * (1 - percent)));

                        YourGame.MenuCameraPosition = startTransitionPosition + (LevelSelectScreenPosition - startTransitionPosition) * percent;
                        YourGame.MenuCameraLookAt = startTransitionLookAt + (LevelSelectScreenPosition - startTransitionLookAt) * percent;

                        if (percent > 1.0f)
                        {
                            YourGame.MenuCameraPosition = LevelSelectScreenPosition;
                            YourGame.MenuCameraLookAt = LevelSelectScreenPosition;
                            textColour = new Color(textColour.R, textColour.G, textColour.B, 0);
                            selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, 0);
                            buttonColour = new Color(buttonColour.R, buttonColour.G, buttonColour.B, 0);

                            // Inside this branch Transition is MoveToMultiplayer, so only the
                            // second case runs.
                            switch (Transition)
                            {
                                case GameTransition.MoveToLevelSelect:
                                    game.AddGameScreen(new LevelSelection());
                                    break;
                                case GameTransition.MoveToMultiplayer:
                                    game.AddGameScreen(new MultiplayerLevelSelection());
                                    break;
                            }
                            onActivate = true;
                            Transition = GameTransition.MoveToDefault;
                        }
                    }
                    break;
                // Trophies, Options and Help & Credits share the short 500 ms transition. The
                // camera slides sideways towards OtherScreenPosition while the text fades out.
                case GameTransition.MoveToHelpScreen:
                case GameTransition.MoveToAchievements:
                case GameTransition.MoveToOptions:
                    {
                        time += BaseGame.ElapsedTimeThisFrameInMs;
                        float percent = time / TransitionTime;

                        textColour = new Color(textColour.R, textColour.G, textColour.B, (byte)(255.0f * (1 - percent)));
                        selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, (byte)(255.0f * (1 - percent)));
                        buttonColour = new Color(buttonColour.R, buttonColour.G, buttonColour.B, (byte)(255.0f * (1 - percent)));

                        YourGame.MenuCameraPosition = startTransitionPosition + (OtherScreenPosition - startTransitionPosition) * percent;
                        YourGame.MenuCameraLookAt = startTransitionLookAt + (OtherScreenLookAt - startTransitionLookAt) * percent;

                        if (percent > 1.0f)
                        {
                            YourGame.MenuCameraPosition = OtherScreenPosition;
                            YourGame.MenuCameraLookAt = OtherScreenLookAt;
                            textColour = new Color(textColour.R, textColour.G, textColour.B, 0);
                            selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, 0);
                            buttonColour = new Color(buttonColour.R, buttonColour.G, buttonColour.B, 0);

                            // The inner switch picks which screen to add from the state that
                            // started this branch.
                            switch (Transition)
                            {
                                case GameTransition.MoveToHelpScreen:
                                    game.AddGameScreen(new HelpScreen());
                                    break;
                                case GameTransition.MoveToAchievements:
                                    game.AddGameScreen(new AchievementsScreen());
                                    break;
                                case GameTransition.MoveToOptions:
                                    game.AddGameScreen(new OptionScreen());
                                    break;
                            }
                            // Unlike the two long transitions, this does not set onActivate, so
                            // Run does not reattach the renderer or reapply the style after these
                            // screens.
                            Transition = GameTransition.MoveToDefault;
                        }
                    }
                    break;
            }
        }

        #endregion





    }
}
