/*
 * Cross-fades between two renderers, each with its own sky cube, over 300 ms of game time. While
 * no next renderer is set, Render simply forwards to the current one. During a transition, both
 * renderers draw each frame into the back buffer, which is copied into two resolve textures, and
 * the post-process Blend technique mixes them by the elapsed fraction. Once the fraction passes 1,
 * the next renderer becomes current.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Game;
using Pelravo.Shaders;
using Pelravo.GameScreens;

namespace Pelravo.Graphics
{
    public class TransitionRenderer : Renderer
    {
        protected ResolveTexture2D currentResolved;
        protected ResolveTexture2D nextResolved;
        public SkyCube CurrentSkycube;
        public SkyCube NextSkycube;

        /// <summary>
        /// Measured in milliseconds and compared against the sum of
        /// BaseGame.ElapsedTimeThisFrameInMs.
        /// </summary>
        protected readonly float TransitionDuration = 300.0f;
        protected float elapsedTransitionTime = 0.0f;

        protected Renderer currentRenderer;
        protected Renderer nextRenderer;

            /// <summary>
            /// Assigning resets the transition clock and pushes CurrentSkycube into the game's sky,
            /// so CurrentSkycube must be set before this setter runs; a null value throws on the
            /// GameInstance line.
            /// </summary>
            public Renderer CurrentRenderer {
                set {
                    currentRenderer = value;
                    currentRenderer.GameInstance = Game;
                    YourGame.SkyCube.SkyCube = CurrentSkycube;
                    elapsedTransitionTime = 0.0f;
                }
            }

            public Renderer NextRenderer {
                set {
                    nextRenderer = value;
                    if (nextRenderer != null) {
                        nextRenderer.GameInstance = Game;
                    }
                }
            }       
        
        public TransitionRenderer(PelravoGame Game) : base(Game) 
        {
            // Sized to rTargetOne, with the back buffer's format and one level, to receive
            // ResolveBackBuffer copies.
            currentResolved = new ResolveTexture2D(BaseGame.Device, rTargetOne.Width, rTargetOne.Height, 1, BaseGame.Device.PresentationParameters.BackBufferFormat);
            nextResolved = new ResolveTexture2D(BaseGame.Device, rTargetOne.Width, rTargetOne.Height, 1, BaseGame.Device.PresentationParameters.BackBufferFormat);
        }

        public TransitionRenderer(PelravoGame Game, RenderTarget2D rOne, RenderTarget2D rTwo) : base(Game, rOne, rTwo) 
        {
            currentResolved = new ResolveTexture2D(BaseGame.Device, rTargetOne.Width, rTargetOne.Height, 1, BaseGame.Device.PresentationParameters.BackBufferFormat);
            nextResolved = new ResolveTexture2D(BaseGame.Device, rTargetOne.Width, rTargetOne.Height, 1, BaseGame.Device.PresentationParameters.BackBufferFormat);
        }

        public override void Dispose()
        {
            // Only the resolve textures are disposed here; the wrapped renderers and sky cubes are
            // not.
            base.Dispose();

            currentResolved.Dispose();
            nextResolved.Dispose();
        }

        public void SetCurrentRenderer(Renderer current, SkyCube currentSkycube)
        {
            CurrentSkycube = currentSkycube;
            CurrentRenderer = current;
            NextRenderer = null;
        }

        public void SetNextRenderer(Renderer next, SkyCube nextSkycube)
        {
            // Starting a new transition mid-fade promotes the pending renderer at once and drops
            // the rest of that fade; the CurrentRenderer setter restarts the clock from zero.
            if (nextRenderer != null)
            {
                CurrentSkycube = NextSkycube;
                CurrentRenderer = nextRenderer;
            }

            NextSkycube = nextSkycube;
            NextRenderer = next;
        }

        public override void Render()
        {
            if (nextRenderer == null)
            {
                currentRenderer.Render();
                return;
            }

            elapsedTransitionTime += BaseGame.ElapsedTimeThisFrameInMs;
            // For example, 150 ms elapsed gives 0.5; exactly 300 ms gives 1.0, which still blends,
            // and only a later frame past 300 ms switches renderers.
            float transitionPercent = elapsedTransitionTime / TransitionDuration;

            if (transitionPercent > 1.0f)
            {
                CurrentSkycube = NextSkycube;
                CurrentRenderer = nextRenderer;
                currentRenderer.Render();
                NextRenderer = null;
                return;
            }
            
            // The next scene is drawn first; each wrapped renderer must finish in the back buffer,
            // since ResolveBackBuffer copies from there.
            YourGame.SkyCube.SkyCube = NextSkycube;
            nextRenderer.Render();
            BaseGame.Device.ResolveBackBuffer(nextResolved);

            // Clearing after each resolve keeps one scene from showing through the next draw.
            BaseGame.Device.Clear(Color.Black);
            YourGame.SkyCube.SkyCube = CurrentSkycube;
            currentRenderer.Render();
            BaseGame.Device.ResolveBackBuffer(currentResolved);
            BaseGame.Device.Clear(Color.Black);

            EffectParameterCollection parameters = Game.PostProcess.Parameters;

            parameters["BlendPercent"].SetValue(transitionPercent);
            // The next image goes through the NormalDepthTexture slot, while the current image is
            // the sprite drawn below; BlendPercent carries the fade fraction.
            parameters["NormalDepthTexture"].SetValue(nextResolved);
                    
            Game.PostProcess.CurrentTechnique =
                Game.PostProcess.Techniques["Blend"];

            BaseGame.Device.SetRenderTarget(0, null);

            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
    
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
                // currentResolved is drawn as the sprite at the origin, inside the Blend pass.
                Game.DrawingBatch.Draw(currentResolved, Vector2.Zero, Color.White);
                Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
        
        }
    }
}
