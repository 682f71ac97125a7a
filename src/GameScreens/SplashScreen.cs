/*
 * Shows the logo over black: it fades in over one second, holds, then fades out over one second
 * before queuing the main menu and raising Quit. Run is called each frame. The Transition setter
 * resets the shared time counter, so each phase measures its own elapsed milliseconds.
 */
using Pelravo.Game;
using Pelravo.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pelravo.GameScreens
{
    public class SplashScreen : IGameScreen
    {
        private bool quit;
        protected readonly float TransitionTime = 1000.0f;
        protected readonly Rectangle SourceLogo = new Rectangle(0, 0, 800, 600);
        protected Color textureColour;

        public string Name
        {
            get { return "SplashScreen"; }
        }

        public bool Quit
        {
            get { return quit; }
        }

        protected GameTransition transition;
        protected GameTransition Transition
        {
            get
            {
                return transition;
            }
            set
            {
                transition = value;
                // Resetting time here is what lets each phase start counting from zero.
                time = 0.0f;
            }
        }

        protected float time;

        public SplashScreen()
        {
            Transition = GameTransition.FadeIn;
            textureColour = new Color(255, 255, 255, 0);
        }

        public void Run(YourGame game)
        {
            float alpha;

            game.GraphicsDevice.Clear(Color.Black);
            // The logo box scales with the screen; at 800 × 600 it is at x 150, y 60, 500 wide and
            // 498 high. It is drawn with the colour set on the previous frame.
            game.LogoTexture.RenderOnScreen(new Rectangle((int)(0.1875f * BaseGame.Width), (int)(0.1f * BaseGame.Height), (int)(0.625f * BaseGame.Width), (int)(0.83f * BaseGame.Height)), SourceLogo, textureColour);

            switch (Transition)
            {
                default:
                    break;

                case GameTransition.FadeIn:
                    time += BaseGame.ElapsedTimeThisFrameInMs;

                    // At 500 ms alpha is 0.5, which gives an alpha byte of 127.
                    alpha = time / TransitionTime;
                    textureColour = new Color(255, 255, 255, (byte)(255 * alpha));

                    if (alpha > 1.0f)
                    {
                        // Once alpha passes 1 the byte cast above would wrap, so full opacity is
                        // set directly here.
                        textureColour = new Color(255, 255, 255, 255);
                        // This passes 1 only when time exceeds 4000 ms, so the logo stays fully
                        // opaque for about three seconds after the fade in.
                        float holdProgress = (time - (3.0f * TransitionTime)) / TransitionTime;

                        if (holdProgress > 1.0f)
                        {
                            Transition = GameTransition.FadeOut;
                        }
                    }

                    break;

                case GameTransition.FadeOut:
                    time += BaseGame.ElapsedTimeThisFrameInMs;

                    // With time restarted, the fade starts at once and lasts 1000 ms.
                    alpha = time / TransitionTime;

                    if (alpha > 0.0f)
                    {
                        textureColour = new Color(255, 255, 255, (byte)(255 * (1.0f - alpha)));
                    }

                    if (alpha > 1.0f)
                    {
                        // Past the end, 1 - alpha is negative, so the colour computed above is
                        // replaced with fully clear.
                        textureColour = new Color(255, 255, 255, 0);
                        game.AddGameScreen(new MainMenu());
                        quit = true;
                    }

                    break;
            }
        }
    }
}
