/*
 * Each frame, Run draws the trophy screen on top of the running menu scene. It shows a title, a
 * thick rule, a 4-by-2 grid of achievement tiles cut from one shared texture, and the name and
 * unlock condition of the highlighted tile. Run does all the drawing, then calls HandleInput, then
 * advances the fade; HandleInput acts only once the fade-in has finished. Tiles are numbered row*4
 * + column, so 0–3 is the top row and 4–7 the bottom, and selectedAchievement,
 * achievementPicsSource and the AchievementManager lookup all share that numbering. Quit turns
 * true only after the fade-out completes.
 */
using Pelravo.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pelravo.Helpers;
using Pelravo.Graphics;

namespace Pelravo.GameScreens
{
    public class AchievementsScreen : IGameScreen
    {
        // Source and destination rectangles
        protected readonly Rectangle SourceAchievementBg = new Rectangle(0, 0, 658, 458);
        /// <summary>
        /// The outline cell is 150x150, the same as an unselected tile's destination at 1280x720
        /// (0.1171875 * 1280 = 150, 0.20833333 * 720 = 150).
        /// </summary>
        protected readonly Rectangle SourceAchievementOutline = new Rectangle(660, 0, 150, 150);
        /// <summary>
        /// The tick's 139x143 size matches its destination size at 1280x720, so at that resolution
        /// it is drawn unscaled.
        /// </summary>
        protected readonly Rectangle SourceAchievementTick = new Rectangle(664, 148, 139, 143);

        // Achievement screen positions
        protected Point lineStart;
        /// <summary>
        /// The three start/end pairs describe one horizontal rule drawn three times, one pixel
        /// apart, to make it three pixels thick; they are set once in the constructor from the
        /// screen size at that moment.
        /// </summary>
        protected Point lineEnd;
        protected Point lineStart2;
        protected Point lineEnd2;
        protected Point lineStart3;
        protected Point lineEnd3;

        // Timing for fade-in and fade-out
        protected float TransitionTime = 250.0f;

        // Game screen properties
        protected Color textColour;

        // Transition property
        protected GameTransition transition;
        /// <summary>
        /// Assigning through this property also restarts the fade clock, so each phase begins at
        /// time 0.
        /// </summary>
        protected GameTransition Transition
        {
            get { return transition; }
            set { transition = value; time = 0.0f; }
        }

        // Generic screen properties
        protected float time;
        /// <summary>
        /// Index of the highlighted tile, 0 to 7; HandleInput keeps it within that range.
        /// </summary>
        protected int selectedAchievement;

        // Name
        public string Name
        {
            get { return "AchievementsScreen"; }
        }

        // Achievement textures
        protected Rectangle[] achievementPicsSource = new Rectangle[8];

        // Quit property
        private bool quit;
        /// <summary>
        /// Stays false until the fade-out has run its full TransitionTime, and stays true from then
        /// on.
        /// </summary>
        public bool Quit
        {
            get { return quit; }
        }

        // Construct loading graphics
        public AchievementsScreen()
        {
            // At 1280x720 the rule runs from x 110 to x 1170 at y 160.
            lineStart = new Point((int)(BaseGame.Width * 0.0859375f), (int)(BaseGame.Height * 0.22222222f));
            lineEnd = new Point((int)(BaseGame.Width * 0.9140625f), (int)(BaseGame.Height * 0.22222222f));

            // Make overdrawn lines
            lineStart2 = new Point(lineStart.X, lineStart.Y + 1);
            lineEnd2 = new Point(lineEnd.X, lineEnd.Y + 1);
            lineStart3 = new Point(lineStart.X, lineStart.Y + 2);
            lineEnd3 = new Point(lineEnd.X, lineEnd.Y + 2);

            // Going through the property also zeroes time. Text starts fully transparent (alpha 0)
            // and Run fades it in.
            Transition = GameTransition.FadeIn;
            textColour = new Color(0, 0, 0, 0);
            // Start on the top-left tile. The table below holds one 96x96 texture cell per tile in
            // the same row*4 + column order, matching the 96x96 picture size drawn at 1280x720.
            selectedAchievement = 0;

            // Set achievement textures
            achievementPicsSource[0] = new Rectangle(6, 460, 96, 96);
            achievementPicsSource[1] = new Rectangle(105, 460, 96, 96);
            achievementPicsSource[2] = new Rectangle(213, 461, 96, 96);
            achievementPicsSource[3] = new Rectangle(322, 461, 96, 96);
            achievementPicsSource[4] = new Rectangle(424, 461, 96, 96);
            achievementPicsSource[5] = new Rectangle(525, 461, 96, 96);
            achievementPicsSource[6] = new Rectangle(626, 461, 96, 96);
            achievementPicsSource[7] = new Rectangle(725, 461, 96, 96);
        }

        // Handle user input
        private void HandleInput()
        {
            // Input is ignored during both fades, so the selection cannot move and the exit cannot
            // be retriggered once fading has begun. The directions form an else-if chain, so at
            // most one move applies per frame, with left checked first.
            if (Transition == GameTransition.None)
            {
                // Move the menu selection left or right
                if ((Input.GamePadLeftJustPressed || Input.KeyboardLeftJustPressed) &&
                    selectedAchievement != 0 && selectedAchievement != 4)
                {
                    // Left stops at column 0 (indices 0 and 4) and right at column 3 (3 and 7), so
                    // the selection never wraps into the other row.
                    selectedAchievement--;
                }
                else if ((Input.GamePadRightJustPressed || Input.KeyboardRightJustPressed) &&
                    selectedAchievement != 3 && selectedAchievement != 7)
                {
                    selectedAchievement++;
                }
                else if ((Input.GamePadUpJustPressed || Input.KeyboardUpJustPressed) &&
                    selectedAchievement > 3)
                {
                    // Up works only from the bottom row, e.g. 6 becomes 2.
                    selectedAchievement -= 4;
                }
                else if ((Input.GamePadDownJustPressed || Input.KeyboardDownJustPressed) &&
                    selectedAchievement <= 3)
                {
                    // Down works only from the top row, e.g. 1 becomes 5.
                    selectedAchievement += 4;
                }

                // Exit the screen
                if (Input.GamePadBJustPressed || Input.KeyboardKeyJustPressed(Keys.Space))
                {
                    // This check is outside the movement chain, so a move and an exit can happen
                    // in the same frame.
                    Transition = GameTransition.FadeOut;
                }
            }
        }

        // Run the screen
        public void Run(YourGame game)
        {
            // Set the camera position
            BaseGame.ViewMatrix = Matrix.CreateLookAt(YourGame.MenuCameraPosition, YourGame.MenuCameraLookAt, Vector3.Up);
            // The menu scene draws after this clear, and the screen's own elements draw after the
            // menu scene so they sit on top of it.
            game.GraphicsDevice.Clear(Color.Green);

            // Run the menu game
            YourGame.MenuGame.Run(game);

            // Draw text
            TextureFont.WriteTextViaCenterPosition(640, 75, "Trophies", textColour, 1.7f);
            
            // Draw game lines
            BaseGame.DrawLine(lineStart, lineEnd, Color.Black);
            BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);
            BaseGame.DrawLine(lineStart3, lineEnd3, Color.Black);

            // Draw background
            game.AchievementTexture.RenderOnScreen(
                (int)(BaseGame.Width * 0.390625f),
                (int)(BaseGame.Height * 0.2777778f),
                (int)(BaseGame.Width * 0.5140625f),
                (int)(BaseGame.Height * 0.63611114f),
                SourceAchievementBg);

            // Draw achievement outlines and graphics
            for (int x = 0; x < 4; x++)
            {
                // Positions use a 1280x720 layout and are scaled. Column x starts at 514 + 160x
                // and row y at 215 + 150y; each is divided by 1280 or 720 and multiplied by the
                // real size. For x = 2, y = 1 at 1280x720, the tile sits at (834, 365).
                for (int y = 0; y < 2; y++)
                {
                    // Only the outline changes with selection. The picture and tick use the same
                    // position and size for every tile; the picture sits 27 pixels inside the
                    // unselected outline (541 vs 514, 242 vs 215) and is 96x96 at 1280x720.
                    Rectangle target;
                    Color outlineColour;

                    // If the player has this achievement selected, draw it larger than the others
                    if ((y * 4) + x == selectedAchievement)
                    {
                        // The highlighted outline is 170x170 instead of 150x150 at 1280x720, its
                        // corner moves 5 pixels up and left, and it is tinted yellow instead of
                        // white.
                        target = new Rectangle(
                            (int)(((514.0f + (x * 160.0f)) / 1280.0f) * BaseGame.Width) - 5,
                            (int)(((215.0f + (y * 150.0f)) / 720.0f) * BaseGame.Height) - 5,
                            (int)(BaseGame.Width * 0.1328125f),
                            (int)(BaseGame.Height * 0.2361111f));
                        outlineColour = Color.Yellow;
                    }
                    else
                    {
                        target = new Rectangle(
                            (int)(((514.0f + (x * 160.0f)) / 1280.0f) * BaseGame.Width),
                            (int)(((215.0f + (y * 150.0f)) / 720.0f) * BaseGame.Height),
                            (int)(BaseGame.Width * 0.1171875f),
                            (int)(BaseGame.Height * 0.20833333f));
                        outlineColour = Color.White;
                    }

                    // Draw outline
                    game.AchievementTexture.RenderOnScreen(
                        target,
                        SourceAchievementOutline,
                        outlineColour);

                    // Draw picture
                    game.AchievementTexture.RenderOnScreen(
                        (int)(((541.0f + (x * 160.0f)) / 1280.0f) * BaseGame.Width),
                        (int)(((242.0f + (y * 150.0f)) / 720.0f) * BaseGame.Height),
                        (int)(BaseGame.Width * 0.075f),
                        (int)(BaseGame.Height * 0.13333334f),
                        achievementPicsSource[(y * 4) + x]);

                    // Draw tick if this achievement is unlocked
                    if (AchievementManager.Default.AchievementUnlocked((y * 4) + x))
                    {
                        // The tick is drawn last so it overlays the picture; its layout corner
                        // (530, 205) is 16 pixels right of and 10 pixels above the outline's
                        // corner.
                        game.AchievementTexture.RenderOnScreen(
                            new Rectangle(
                                (int)(((530.0f + (x * 160.0f)) / 1280.0f) * BaseGame.Width),
                                (int)(((205.0f + (y * 150.0f)) / 720.0f) * BaseGame.Height),
                                (int)(BaseGame.Width * 0.10859375f),
                                (int)(BaseGame.Height * 0.19861111f)),
                            SourceAchievementTick,
                            Color.White);
                    }
                }
            }

            // Draw info for currently selected achievement
            switch (selectedAchievement)
            {
                // The name and condition text use fixed layout coordinates, not scaled by
                // BaseGame.Width/Height like the grid, and fade with textColour.
                case 0: TextureFont.WriteTextViaCenterPosition(829, 530, "The Adventure Begins", textColour, 0.4f); break;
                case 1: TextureFont.WriteTextViaCenterPosition(829, 530, "Leonardo Da Vinci", textColour, 0.4f); break;
                case 2: TextureFont.WriteTextViaCenterPosition(829, 530, "Picasso", textColour, 0.4f); break;
                case 3: TextureFont.WriteTextViaCenterPosition(829, 530, "Trapeze", textColour, 0.4f); break;
                case 4: TextureFont.WriteTextViaCenterPosition(829, 530, "Mummy is proud!", textColour, 0.4f); break;
                case 5: TextureFont.WriteTextViaCenterPosition(829, 530, "Amateur", textColour, 0.4f); break;
                case 6: TextureFont.WriteTextViaCenterPosition(829, 530, "Artist", textColour, 0.4f); break;
                case 7: TextureFont.WriteTextViaCenterPosition(829, 530, "Savant", textColour, 0.4f); break;
            }

            // Inform the user that they cannot obtain achievements while in trial mode
            if (BaseGame.IsTrialMode)
            {
                // In trial mode this two-line notice replaces the unlock condition for every tile.
                TextureFont.WriteTextViaCenterPosition(829, 580, "Trophies not available", textColour, 0.25f);
                TextureFont.WriteTextViaCenterPosition(829, 600, "in trial mode.", textColour, 0.25f);
            }
            else
            {
                // Else show the requirements to unlock the achievement
                switch (selectedAchievement)
                {
                    case 0: TextureFont.WriteTextViaCenterPosition(829, 600, "Art completes his first level", textColour, 0.25f); break;
                    case 1: TextureFont.WriteTextViaCenterPosition(829, 600, "Art has coloured 1000 blocks", textColour, 0.25f); break;
                    case 2: TextureFont.WriteTextViaCenterPosition(829, 600, "Colour 100% of a level", textColour, 0.25f); break;
                    case 3: TextureFont.WriteTextViaCenterPosition(829, 600, "Art has died 50 times", textColour, 0.25f); break;
                    case 4: TextureFont.WriteTextViaCenterPosition(829, 600, "Art achieves his first A+ rank", textColour, 0.25f); break;
                    case 5: TextureFont.WriteTextViaCenterPosition(829, 600, "Achieve 5 C ranks", textColour, 0.25f); break;
                    case 6: TextureFont.WriteTextViaCenterPosition(829, 600, "Achieve 10 B ranks", textColour, 0.25f); break;
                    case 7: TextureFont.WriteTextViaCenterPosition(829, 600, "Achieve all A ranks", textColour, 0.25f); break;
                }
            }

            // Back indicator
            TextureFont.WriteText(90, 610, "^", Color.White, 0.7f);
            // The back hint uses fixed colours instead of textColour, so it does not fade with the
            // rest of the text.
            TextureFont.WriteText(150, 630, "Back", Color.Black, 0.4f);

            // Handle user input
            HandleInput();


            // This runs after HandleInput, so a FadeOut set this frame already adds this frame's
            // elapsed time.
            switch (Transition)
            {
                // Fade in
                case GameTransition.FadeIn:
                    time += BaseGame.ElapsedTimeThisFrameInMs;
                    // Example: 125 ms into the fade, progress is 0.5 and alpha is (byte)127.5 =
                    // 127.
                    float progress = time / TransitionTime;
                    this.textColour = new Color(textColour.R, textColour.G, textColour.B, (byte)(255 * progress));

                    // On the frame progress passes 1, 255 * progress exceeds 255, so alpha is
                    // overwritten with 255 before any text uses it; switching to None also resets
                    // time.
                    if (progress > 1.0f)
                    {
                        this.textColour = new Color(textColour.R, textColour.G, textColour.B, 255);
                        Transition = GameTransition.None;
                    }
                    break;

                // Fade out
                case GameTransition.FadeOut:
                    // Same clock as the fade-in, now counting alpha down from 255 to 0 over
                    // TransitionTime.
                    time += BaseGame.ElapsedTimeThisFrameInMs;
                    progress = time / TransitionTime;
                    this.textColour = new Color(textColour.R, textColour.G, textColour.B, (byte)(255 * (1.0f - progress)));

                    // Transition stays FadeOut afterwards, so this branch keeps running each frame
                    // with alpha forced back to 0 and quit left true.
                    if (progress > 1.0f)
                    {
                        this.textColour = new Color(textColour.R, textColour.G, textColour.B, 0);
                        this.quit = true;
                    }
                    break;
            }
        }
    }
}
