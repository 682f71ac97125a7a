/*
 * Draws a seven-page help screen over the running menu background, slides between pages
 * horizontally, and fades the body text in on entry and out on exit. Run is called once per frame.
 * It draws every page at an offset from CurrentScreenPosX, then the fixed rule, page counter and
 * hints, then reads input, then advances the active transition. Transition, time, CurrentPage and
 * CurrentScreenPosX are the shared state. Input is accepted only while Transition is None, so a
 * fade or scroll must finish before another can start. Quit becomes true once the fade-out has run
 * its full course.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Microsoft.Xna.Framework.Input;

namespace Pelravo.GameScreens
{
    /// <summary>
    /// Run does both the drawing and the state update in one call, so the drawing and the updates
    /// cannot get out of step.
    /// </summary>
    public class HelpScreen : IGameScreen
    {
        /// <summary>
        /// Three one-pixel lines, each a pixel below the one before, make a rule three pixels thick
        /// below the title row. The constructor derives them from the screen size. At 1280 wide the
        /// rule runs from x 110 to 1170, and its Y is about 160 on a 720-high screen.
        /// </summary>
        protected Point lineStart;
        protected Point lineEnd;
        protected Point lineStart2;
        protected Point lineEnd2;
        protected Point lineStart3;
        protected Point lineEnd3;
        /// <summary>
        /// Shared by all body text on every page. RGB stays 0, so only the alpha changes during the
        /// fades. It starts fully transparent, so on the first frame only the fixed-colour items
        /// are visible.
        /// </summary>
        protected Color textColour;

        protected GameTransition transition;
        /// <summary>
        /// Every assignment through this property resets time to 0, even when the value is
        /// unchanged. The fade cases rely on this to measure from the moment they began; the scroll
        /// cases ignore time.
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
        /// Milliseconds spent in the current fade, accumulated from the frame time. Dividing by
        /// TransitionTime (250 ms) gives a fraction from 0 to 1.
        /// </summary>
        protected float time;
        protected float TransitionTime = 250;

        /// <summary>
        /// Scroll speed in real pixels per millisecond. It does not scale with width: one page
        /// takes 640 ms at 1280 wide and 960 ms at 1920 wide.
        /// </summary>
        protected float ScreenScrollPerMs = 2.0f;

        protected int ScreenWidth;
        protected int ScreenHeight;

        /// <summary>
        /// Scroll offset in real screen pixels. At rest it equals CurrentPage * ScreenWidth.
        /// CurrentScreenPosY is subtracted from every text Y in the same scaled way.
        /// </summary>
        protected float CurrentScreenPosX;
        protected float CurrentScreenPosY;

        /// <summary>
        /// CurrentPage runs from 0 to NumberOfPages - 1. It changes as soon as an arrow is
        /// accepted, before the scroll moves. During a scroll the counter therefore shows the
        /// target page while CurrentScreenPosX is still catching up.
        /// </summary>
        protected int NumberOfPages = 7;
        protected int CurrentPage;

        /// <summary>
        /// The Source rectangles are in texture pixels. The Percent rectangles hold X, Y, width and
        /// height as percentages of the real screen, which the render methods apply with a 0.01
        /// factor.
        /// </summary>
        protected readonly Rectangle SourceController = new Rectangle(0, 0, 512, 512);
        protected readonly Rectangle PercentController = new Rectangle(40, 13, 50, 88);

        protected readonly Rectangle SourceFlloyd = new Rectangle(0, 0, 512, 384);
        protected readonly Rectangle PercentFlloyd = new Rectangle(70, 64, 20, 27);

        public HelpScreen()
        {
            // The screen size is read once here. The scroll targets, the rule and the texture
            // placement all use the size at construction time.
            ScreenWidth = Game.BaseGame.Width;
            ScreenHeight = Game.BaseGame.Height;

            CurrentScreenPosX = 0;
            CurrentScreenPosY = 0;
            CurrentPage = 0;

            lineStart = new Point((int)(0.0859375f * Game.BaseGame.Width), (int)(0.22222222f * Game.BaseGame.Height));
            lineEnd = new Point((int)(0.9140625f * Game.BaseGame.Width), (int)(0.22222222f * Game.BaseGame.Height));

            // The second and third lines copy the first with Y raised by 1 and by 2.
            lineStart2 = new Point(lineStart.X, lineStart.Y + 1);
            lineEnd2 = new Point(lineEnd.X, lineEnd.Y + 1);

            lineStart3 = new Point(lineStart.X, lineStart.Y + 2);
            lineEnd3 = new Point(lineEnd.X, lineEnd.Y + 2);

            // Going through the property also zeroes time, so the fade-in starts from alpha 0 on
            // the first Run.
            Transition = GameTransition.FadeIn;

            textColour = new Color(0, 0, 0, 0);
        }

        /// <summary>
        /// Set only when the fade-out completes and never cleared. A screen that has quit stays
        /// quit; a new instance starts with it false.
        /// </summary>
        private bool quit;
        public bool Quit
        {
            get { return quit; }
        }

        public string Name
        {
            get { return "HelpScreen"; }
        }

        private void HandleInput()
        {
            if (Transition == GameTransition.None)
            {
                // Left is tested first and right sits in the else branch, so left wins when both
                // are pressed. Left on page 0 falls through to the right test, and right on the
                // last page does nothing.
                if ((Input.GamePadLeftJustPressed || Input.KeyboardLeftJustPressed) && CurrentPage > 0)
                {
                    Transition = GameTransition.ScrollLeft;
                    CurrentPage--;
                }
                else if (Input.GamePadRightJustPressed || Input.KeyboardRightJustPressed)
                {
                    if (CurrentPage < NumberOfPages - 1)
                    {
                        Transition = GameTransition.ScrollRight;
                        CurrentPage++;
                    }
                }

                // Checked after the arrows. A press in the same frame as an accepted arrow
                // replaces the new scroll with the fade-out, with CurrentPage already moved.
                if (Input.GamePadBJustPressed || Input.KeyboardKeyJustPressed(Keys.Space))
                {
                    Transition = GameTransition.FadeOut;
                }
            }
        }

        /// <summary>
        /// Draws first, then updates. The pages are placed with this frame's starting
        /// CurrentScreenPosX and textColour, and HandleInput and the switch then change those
        /// values for the next frame. The view matrix is set before the menu game runs so the
        /// background uses the menu camera. The green clear comes first so everything after it
        /// draws on top.
        /// </summary>
        public void Run(YourGame game)
        {
            Game.BaseGame.ViewMatrix = Matrix.CreateLookAt(YourGame.MenuCameraPosition, YourGame.MenuCameraLookAt, Vector3.Up);
            game.GraphicsDevice.Clear(Color.Green);

            YourGame.MenuGame.Run(game);

            // All seven pages are drawn every frame. Each page is placed at page * 1280 minus the
            // scroll, so pages other than the current one fall off screen, and a neighbour slides
            // in during a scroll.
            RenderStory(0, game);
            RenderControls(1, game);
            RenderScoringHigh(2, game);
            RenderExpertTips(3, game);
            RenderMultiplayer(4, game);
            RenderCredits(5, game);
            RenderSpecialThanks(6, game);

            // The rule, page counter and hints use fixed colours, not textColour, so they stay
            // fully visible through both fades.
            Game.BaseGame.DrawLine(lineStart, lineEnd, Color.Black);
            Game.BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);
            Game.BaseGame.DrawLine(lineStart3, lineEnd3, Color.Black);

            // A one-based counter, right-aligned at x 1150. For example, it reads "3/7" when
            // CurrentPage is 2.
            TextureFont.WriteTextViaRightPosition(1150, 625, (CurrentPage + 1) + "/" + NumberOfPages, Color.Black, 0.5f);

            // Each hint pairs a glyph drawn white at scale 0.7 with a black label beside it. Each
            // label sits 20 px lower than its glyph (610 and 630, 550 and 570).
            TextureFont.WriteText(90, 610, "*", Color.White, 0.7f);
            TextureFont.WriteText(155, 630, "Navigate help", Color.Black, 0.3f);

            TextureFont.WriteText(90, 550, "^", Color.White, 0.7f);
            TextureFont.WriteText(150, 570, "Back", Color.Black, 0.4f);

            HandleInput();

            switch (Transition)
            {
                case GameTransition.FadeIn:
                    // Alpha is 255 * time / 250. After 125 ms the fraction is 0.5 and alpha is
                    // 127.
                    time += Game.BaseGame.ElapsedTimeThisFrameInMs;
                    float lerpValue = time / TransitionTime;

                    textColour = new Color(textColour.R, textColour.G, textColour.B, (byte)(255 * lerpValue));

                    // Once the fraction passes 1, the byte computed above is out of range. It is
                    // replaced by 255, and the transition ends, which reopens input.
                    if (lerpValue > 1)
                    {
                        textColour = new Color(textColour.R, textColour.G, textColour.B, 255);
                        Transition = GameTransition.None;
                    }
                    break;
                case GameTransition.FadeOut:
                    // Mirrors the fade-in with alpha 255 * (1 - fraction). At 200 ms the fraction
                    // is 0.8 and alpha is 51.
                    time += Game.BaseGame.ElapsedTimeThisFrameInMs;
                    lerpValue = time / TransitionTime;

                    textColour = new Color(textColour.R, textColour.G, textColour.B, (byte)(255 * (1 - lerpValue)));

                    // After 250 ms, alpha is pinned to 0 and quit is set. Transition stays
                    // FadeOut, so on any later call time keeps growing and input stays blocked.
                    if (lerpValue > 1)
                    {
                        textColour = new Color(textColour.R, textColour.G, textColour.B, 0);
                        quit = true;
                    }

                    break;
                case GameTransition.ScrollRight:
                    // CurrentPage was already raised, so the target is CurrentPage * ScreenWidth.
                    // Example at 1280 wide with 16 ms frames: 32 px per frame, reaching 1280 on
                    // the 40th frame. The position is then snapped to the target so it never
                    // overshoots.
                    CurrentScreenPosX += ScreenScrollPerMs * Game.BaseGame.ElapsedTimeThisFrameInMs;

                    if (CurrentScreenPosX >= CurrentPage * ScreenWidth)
                    {
                        CurrentScreenPosX = CurrentPage * ScreenWidth;
                        Transition = GameTransition.None;
                    }

                    break;
                case GameTransition.ScrollLeft:
                    // Moves back by the same step. The test is a strict <, unlike the >= used when
                    // scrolling right. If a step lands exactly on the target, the scroll carries
                    // on until the next step goes below it, and is then snapped back.
                    CurrentScreenPosX -= ScreenScrollPerMs * Game.BaseGame.ElapsedTimeThisFrameInMs;

                    if (CurrentScreenPosX < CurrentPage * ScreenWidth)
                    {
                        CurrentScreenPosX = CurrentPage * ScreenWidth;
                        Transition = GameTransition.None;
                    }

                    break;
            }
        }

        /// <summary>
        /// Text coordinates are in a 1280-by-720 layout. X is page * 1280 plus the offset on the
        /// page, minus the scroll converted from real pixels (CurrentScreenPosX / ScreenWidth *
        /// 1280). Example: with ScreenWidth 1920 and CurrentScreenPosX 960, halfway to page 1, this
        /// title lands at 640 - 640 = 0 and the next page's title at 1280.
        /// </summary>
        private void RenderStory(int page, YourGame game)
        {
            TextureFont.WriteTextViaCenterPosition
                (
                    (int)(page * 1280 + 640 - CurrentScreenPosX / ScreenWidth * 1280), 
                    (int)(60 - CurrentScreenPosY / ScreenHeight * 720), 
                    "Story", 
                    textColour,
                    2
                );

            // Body lines start at a left margin of 280 and are spaced 40 px apart.
            TextureFont.WriteText
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(240 - CurrentScreenPosY / ScreenHeight * 720),
                    "Art is a bouncing blob!",
                    textColour,
                    0.4f
                );

            // WriteTextJustified takes a width of 870 here, so the line ends at 280 + 870 = 1150.
            // That is the same right edge the counter and the credits use.
            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(280 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "He has no princess in another",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(320 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "castle. No planet to save. Art",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(360 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "simply likes to colour the",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(400 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "world in, one bounce at a time!",
                    textColour,
                    0.4f
                );

            // The second block is indented to 420 with width 730, which again ends at 1150.
            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(500 - CurrentScreenPosY / ScreenHeight * 720),
                    730,
                    "Help guide Art on his",
                    textColour,
                    0.4f
                );

            // This line, like most of the block-ending lines in these pages, uses WriteText and
            // takes no width.
            TextureFont.WriteText
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(540 - CurrentScreenPosY / ScreenHeight * 720),
                    "colourful adventures!",
                    textColour,
                    0.4f
                );
        }

        /// <summary>
        /// Only the title here is text. It uses the 1280 layout, while the texture below uses real
        /// pixels. Both move by the same fraction of a page, so they scroll together.
        /// </summary>
        private void RenderControls(int page, YourGame game)
        {
            TextureFont.WriteTextViaCenterPosition
                (
                    (int)(page * 1280 + 640 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(60 - CurrentScreenPosY / ScreenHeight * 720),
                    "Control",
                    textColour,
                    2
                );

            // The texture's X follows the scroll in real pixels, and its Y and size come only from
            // percentages of the real screen. Example at 1280x720: X 40% = 512, Y 13% = 93, width
            // 50% = 640, height 88% = 633.
            game.ControllerTexture.RenderOnScreen
                (
                    (int)(page * ScreenWidth - CurrentScreenPosX + PercentController.X * .01f * ScreenWidth),
                    (int)(PercentController.Y * .01f * ScreenHeight), 
                    (int)(PercentController.Width * .01f * ScreenWidth), 
                    (int)(PercentController.Height * .01f * ScreenHeight),
                    SourceController
                );
        }

        /// <summary>
        /// Same margins as the story page, but the first block starts higher, at y 200. Row 280 is
        /// left empty to separate the two sentences of that block.
        /// </summary>
        private void RenderScoringHigh(int page, YourGame game)
        {
            TextureFont.WriteTextViaCenterPosition
                (
                    (int)(page * 1280 + 640 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(60 - CurrentScreenPosY / ScreenHeight * 720),
                    "Scoring",
                    textColour,
                    2
                );

            TextureFont.WriteText
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(200 - CurrentScreenPosY / ScreenHeight * 720),
                    "The key to those elusive high",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(240 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "scores is maintaining a combo.",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(320 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "Constantly bouncing on new",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(360 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "blocks builds your combo and",
                    textColour,
                    0.4f
                );

            TextureFont.WriteText
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(400 - CurrentScreenPosY / ScreenHeight * 720),
                    "eventually your multiplier.",
                    textColour,
                    0.4f
                );

            // The second block, at the 420 indent, runs from y 480 to 600 in 40 px steps.
            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(480 - CurrentScreenPosY / ScreenHeight * 720),
                    730,
                    "Bouncing on an already",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(520 - CurrentScreenPosY / ScreenHeight * 720),
                    730,
                    "coloured block breaks",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(560 - CurrentScreenPosY / ScreenHeight * 720),
                    730,
                    "your combo and halves",
                    textColour,
                    0.4f
                );

            TextureFont.WriteText
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(600 - CurrentScreenPosY / ScreenHeight * 720),
                    "your multiplier!",
                    textColour,
                    0.4f
                );
        }

        /// <summary>
        /// Two lines start with spaces, and a small black glyph at scale 0.2 is drawn at the same
        /// position to sit in that gap. A run of spaces inside the second of those lines holds a
        /// larger white glyph.
        /// </summary>
        private void RenderExpertTips(int page, YourGame game)
        {
            TextureFont.WriteTextViaCenterPosition
                (
                    (int)(page * 1280 + 640 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(60 - CurrentScreenPosY / ScreenHeight * 720),
                    "Tips",
                    textColour,
                    2
                );

            TextureFont.WriteText
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(200 - CurrentScreenPosY / ScreenHeight * 720),
                    "  Plan your route carefully to",
                    textColour,
                    0.4f
                );

            // Drawn in fixed Color.Black, not textColour, so this glyph does not fade with the
            // text.
            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(200 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "\"",
                    Color.Black,
                    0.2f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(240 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "constantly colour new blocks",
                    textColour,
                    0.4f
                );

            TextureFont.WriteText
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(280 - CurrentScreenPosY / ScreenHeight * 720),
                    "and increase your multiplier.",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(360 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "  The      button allows Art to",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(360 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "\"",
                    Color.Black,
                    0.2f
                );

            // Drawn at x 455, inside the run of spaces after the line's first word, and at y 340,
            // 20 px above its line at 360.
            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 455 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(340 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "\"",
                    Color.White,
                    0.7f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(400 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "bounce quickly and stylishly,",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(440 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "and can earn him an extra",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(480 - CurrentScreenPosY / ScreenHeight * 720),
                    730,
                    "multiplier if used before",
                    textColour,
                    0.4f
                );

            TextureFont.WriteText
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(520 - CurrentScreenPosY / ScreenHeight * 720),
                    "the peak of his bounce.",
                    textColour,
                    0.4f
                );
        }

        private void RenderMultiplayer(int page, YourGame game)
        {
            // This title is smaller (scale 1.5) and lower (y 85) than the titles on the other
            // pages, which use scale 2 and y 60.
            TextureFont.WriteTextViaCenterPosition
                (
                    (int)(page * 1280 + 640 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(85 - CurrentScreenPosY / ScreenHeight * 720),
                    "2 Player",
                    textColour,
                    1.5f
                );

            TextureFont.WriteText
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(200 - CurrentScreenPosY / ScreenHeight * 720),
                    "Challenge your friends to a",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(240 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "bouncematch to the death!",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(320 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "Over the course of 100 secs,",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(360 - CurrentScreenPosY / ScreenHeight * 720),
                    870,
                    "compete to colour blocks",
                    textColour,
                    0.4f
                );

            TextureFont.WriteText
                (
                    (int)(page * 1280 + 280 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(400 - CurrentScreenPosY / ScreenHeight * 720),
                    "until a victor emerges.",
                    textColour,
                    0.4f
                );

            // The indented block starts 80 px below the first block's last line and runs down to y
            // 600.
            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(480 - CurrentScreenPosY / ScreenHeight * 720),
                    730,
                    "build up your multiplier",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(520 - CurrentScreenPosY / ScreenHeight * 720),
                    730,
                    "to make your blocks more",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(560 - CurrentScreenPosY / ScreenHeight * 720),
                    730,
                    "resistant from your",
                    textColour,
                    0.4f
                );

            TextureFont.WriteText
                (
                    (int)(page * 1280 + 420 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(600 - CurrentScreenPosY / ScreenHeight * 720),
                    "opponents attacks!",
                    textColour,
                    0.4f
                );
        }

        /// <summary>
        /// Role and name rows are right-aligned on x 1150, with each name 40 px below its role.
        /// </summary>
        private void RenderCredits(int page, YourGame game)
        {
            TextureFont.WriteTextViaCenterPosition
                (
                    (int)(page * 1280 + 640 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(60 - CurrentScreenPosY / ScreenHeight * 720),
                    "Credits",
                    textColour,
                    2
                );

            TextureFont.WriteTextViaRightPosition
                (
                    (int)(page * 1280 + 1150 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(240 - CurrentScreenPosY / ScreenHeight * 720),
                    "Programming & Visual Design",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextViaRightPosition
                (
                    (int)(page * 1280 + 1150 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(280 - CurrentScreenPosY / ScreenHeight * 720),
                    "Sam Taylor",
                    textColour,
                    0.7f
                );

            TextureFont.WriteTextViaRightPosition
                (
                    (int)(page * 1280 + 1150 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(370 - CurrentScreenPosY / ScreenHeight * 720),
                    "Music & Sound Design",
                    textColour,
                    0.4f
                );

            TextureFont.WriteTextViaRightPosition
                (
                    (int)(page * 1280 + 1150 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(410 - CurrentScreenPosY / ScreenHeight * 720),
                    "Chris Jordan Lee",
                    textColour,
                    0.5f
                );
            // The two ".." strings at y 385, at x 580 and 835, are plain text in textColour and
            // fade with the rest of the page.
            TextureFont.WriteText
                (
                    (int)(page * 1280 + 580 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(385 - CurrentScreenPosY / ScreenHeight * 720),
                    "..",
                    textColour,
                    0.5f
                );

            TextureFont.WriteText
                (
                    (int)(page * 1280 + 835 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(385 - CurrentScreenPosY / ScreenHeight * 720),
                    "..",
                    textColour,
                    0.5f
                );
        }

        /// <summary>
        /// Draws the same title text as the credits page, then right-aligned names, each with a
        /// short justified note beneath it.
        /// </summary>
        private void RenderSpecialThanks(int page, YourGame game)
        {
            TextureFont.WriteTextViaCenterPosition
                (
                    (int)(page * 1280 + 640 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(60 - CurrentScreenPosY / ScreenHeight * 720),
                    "Credits",
                    textColour,
                    2
                );

            TextureFont.WriteTextViaCenterPosition
                (
                    (int)(page * 1280 + 640 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(180 - CurrentScreenPosY / ScreenHeight * 720),
                    "Special Thanks to",
                    textColour,
                    0.55f
                );

            TextureFont.WriteTextViaRightPosition
                (
                    (int)(page * 1280 + 1150 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(240 - CurrentScreenPosY / ScreenHeight * 720),
                    "Jamie, Robin & Casey",
                    textColour,
                    0.5f
                );

            // This note and the later one both end at x 1150, since 590 + 560 = 1150 and 700 + 450
            // = 1150. Their rows are 25 px apart, closer than the 40 px used on other pages.
            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 590 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(280 - CurrentScreenPosY / ScreenHeight * 720),
                    560,
                    "Putting up with me and my",
                    textColour,
                    0.3f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 590 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(305 - CurrentScreenPosY / ScreenHeight * 720),
                    560,
                    "mess for weeks on end...",
                    textColour,
                    0.3f
                );

            TextureFont.WriteTextViaRightPosition
                (
                    (int)(page * 1280 + 1150 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(370 - CurrentScreenPosY / ScreenHeight * 720),
                    "Flloyd",
                    textColour,
                    0.55f
                );

            // At 1280x720 the picture drawn after this spans x 896 to 1152 and y 460 to 654, from
            // 70% across, 64% down, 20% wide and 27% high. So it sits below this note, against the
            // same right edge.
            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 700 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(410 - CurrentScreenPosY / ScreenHeight * 720),
                    450,
                    "Keeping my lap warm",
                    textColour,
                    0.3f
                );

            TextureFont.WriteTextJustified
                (
                    (int)(page * 1280 + 700 - CurrentScreenPosX / ScreenWidth * 1280),
                    (int)(435 - CurrentScreenPosY / ScreenHeight * 720),
                    450,
                    "and my beer cold!",
                    textColour,
                    0.3f
                );

            // As on the controls page, only X follows the scroll, in real pixels. The picture stays
            // at its percentage Y and size.
            game.FlloydTexture.RenderOnScreen
                (
                    (int)(page * ScreenWidth - CurrentScreenPosX + PercentFlloyd.X * .01f * ScreenWidth),
                    (int)(PercentFlloyd.Y * .01f * ScreenHeight),
                    (int)(PercentFlloyd.Width * .01f * ScreenWidth),
                    (int)(PercentFlloyd.Height * .01f * ScreenHeight),
                    SourceFlloyd
                );
        }
    }
}
