/*
 * Builds a neon look: the lit scene is drawn first, then blocks and player objects are redrawn as
 * normal-depth images, and the "EdgeDetect" technique paints their edges over the scene in fixed
 * colours. The result is then blurred and recombined as bloom. Two render targets are swapped back
 * and forth. compositedSceneTexture carries the image built so far from stage to stage, and
 * resolvedTexture holds a copy of the back buffer for bloom. Render picks the single-player path
 * for one player and the two-viewport path otherwise. Parameters set on Game.PostProcess persist,
 * so later passes rely on values set by earlier ones.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pelravo.Levels;
using Pelravo.Game;
using Pelravo.GameScreens;

namespace Pelravo.Graphics
{
    public class NeonRenderer : Renderer
    {
        #region Fields Only For This Type Of Renderer
        /// <summary>
        /// Texture of the image assembled so far, fetched from rTargetTwo before each next stage
        /// draws over rTargetOne.
        /// </summary>
        protected Texture2D compositedSceneTexture;
        /// <summary>
        /// Receives a copy of the back buffer before bloom; it takes rTargetOne's size and the
        /// back-buffer format so the resolve fits.
        /// </summary>
        protected ResolveTexture2D resolvedTexture;
        #endregion
        #region Fields to Tweak
        /// <summary>
        /// RGB edge colours in 0..1. In single player, blocks use BlockEdgeColour and player
        /// objects use ArtEdgeColour. In multiplayer, each player's blocks and objects share that
        /// player's colour.
        /// </summary>
        protected Vector3 BlockEdgeColour = new Vector3(1, 1, 0.2f);
        protected Vector3 ArtEdgeColour = new Vector3(0, 0.72f, 1);
        protected Vector3 PlayerOneEdgeColour = new Vector3(0, 0.72f, 1);
        protected Vector3 PlayerTwoEdgeColour = new Vector3(0.92f, 0.11f, 0.14f);
        #endregion
        public NeonRenderer(PelravoGame Game) : base(Game)
        {
            // Reads rTargetOne's size, so the base constructor must already have set that target
            // up.
            resolvedTexture = new ResolveTexture2D(BaseGame.Device, 
                rTargetOne.Width, rTargetOne.Height, 1, 
                BaseGame.Device.PresentationParameters.BackBufferFormat);
        }
        public NeonRenderer(PelravoGame Game, RenderTarget2D rOne, RenderTarget2D rTwo) : base(Game, rOne, rTwo)
        {
            resolvedTexture = new ResolveTexture2D(BaseGame.Device, 
                rTargetOne.Width, rTargetOne.Height, 1, 
                BaseGame.Device.PresentationParameters.BackBufferFormat);
        }
        public override void Render()
        {
            // Any count other than one takes the multiplayer path, which always draws exactly two
            // views.
            if (Game.NumPlayers == 1)
                RenderSinglePlayer();
            else
                RenderMultiplayer();
        }
        private void RenderSinglePlayer()
        {
            #region Render Primary Scene
            BaseGame.Device.SetRenderTarget(0, rTargetTwo);
            // The ring's IsActive flag is cleared while the lit scene is drawn and then restored,
            // so the flag is unchanged once this block ends.
            bool ringWasActive = Game.Level.particleRing.IsActive;
            Game.Level.particleRing.IsActive = false;
            Game.SetPlayerViewport(-1);
            BaseGame.Device.Clear(Color.Black);
            Game.SetPlayerView(0);
            Game.SkyCube.RenderSky();
            Game.Background.Render();
            Game.Level.RenderingTechnique = RenderingTechnique.Lambert;
            // Only the NotJumpedOn selection gets a lit pass; the PlayerOnes selection is drawn
            // only in normal-depth form for edge detection.
            Game.Level.RenderSelected(BlocksToRender.NotJumpedOn);
            Game.Level.particleRing.IsActive = ringWasActive;
            #endregion
            
            // Switching away from rTargetTwo before GetTexture lets its contents be read as a
            // texture while rTargetOne is drawn.
            BaseGame.Device.SetRenderTarget(0, rTargetOne);
            compositedSceneTexture = rTargetTwo.GetTexture();
            BaseGame.Device.Clear(Color.Black);
            EffectParameterCollection parameters = Game.PostProcess.Parameters;
            Vector2 dims = new Vector2(rTargetTwo.Width, rTargetTwo.Height);
            // ScreenResolution is set once here and shared by every later pass in this frame.
            parameters["ScreenResolution"].SetValue(dims);

            #region Perform Edge Detection On Blocks
            String effectType = "EdgeDetect";
            Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques[effectType];
            ringWasActive = Game.Level.particleRing.IsActive;
            Game.Level.particleRing.IsActive = false;
            // Blocks go into rTargetOne as normal and depth data, the image EdgeDetect reads to
            // find edges.
            Game.Level.RenderingTechnique = RenderingTechnique.NormalDepth;
            Game.Level.RenderingTechniqueStartAndEnd = RenderingTechnique.Lambert;
            Game.Level.RenderSelected(BlocksToRender.PlayerOnes);
            Game.Level.particleRing.IsActive = ringWasActive;
            // The edge pass draws the lit scene through EdgeDetect into rTargetTwo, outlining the
            // blocks over it.
            BaseGame.Device.SetRenderTarget(0, rTargetTwo);
            BaseGame.Device.Clear(Color.Black);
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            normalDepthTexture = rTargetOne.GetTexture();
            parameters["NormalDepthTexture"].SetValue(normalDepthTexture);
            parameters["EdgeColour"].SetValue(BlockEdgeColour);
            // Width and intensity are set only here; the art-object edge pass below reuses them.
            parameters["EdgeWidth"].SetValue(2f);
            parameters["EdgeIntensity"].SetValue(1.3f);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(compositedSceneTexture, Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
            #endregion

            #region Render Art Objects
            BaseGame.Device.SetRenderTarget(0, rTargetOne);
            // compositedSceneTexture now holds the scene with block edges, the base for the next
            // edge pass.
            compositedSceneTexture = rTargetTwo.GetTexture();
            BaseGame.Device.Clear(Color.Black);
            // Player and particle ring go into a fresh normal-depth image so their edges can take
            // their own colour.
            Game.Player.Render("NormalDepth");
            Game.Level.particleRing.Render();
            #endregion

            #region Perform Edge Detection On Art Objects
            // The last edge pass writes straight to the back buffer, still with EdgeDetect, now
            // using ArtEdgeColour.
            BaseGame.Device.SetRenderTarget(0, null);
            BaseGame.Device.Clear(Color.Black);
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            normalDepthTexture = rTargetOne.GetTexture();
            parameters["NormalDepthTexture"].SetValue(normalDepthTexture);
            parameters["EdgeColour"].SetValue(ArtEdgeColour);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(compositedSceneTexture, Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
            #endregion

            #region Perform Bloom Operations
            // Copies the image just drawn on screen into resolvedTexture so the blur can sample
            // it.
            BaseGame.Device.ResolveBackBuffer(resolvedTexture);
            BaseGame.Device.SetRenderTarget(0, rTargetOne);
            BaseGame.Device.Clear(Color.Black);
            /*Perform Gaussian Blur*/
            effectType = "GaussianBlur";
            Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques[effectType];
            // Horizontal pass: a step of one texel in x, e.g. 1/1280 for a 1280-wide target, and
            // zero in y.
            SetBlurEffectParameters(1.0f / rTargetOne.Width, 0);
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(resolvedTexture, Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
            // The vertical pass reads the horizontally blurred rTargetOne and writes rTargetTwo,
            // which completes the separable blur.
            SetBlurEffectParameters(0, 1.0f / rTargetOne.Height);
            BaseGame.Device.SetRenderTarget(0, rTargetTwo);
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(rTargetOne.GetTexture(), Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
            /*Blend our Edge Detected Image with Blurred Scene for Bloom Effect*/
            effectType = "BloomCombine";
            Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques[effectType];
            BaseGame.Device.SetRenderTarget(0, null);
            // NormalDepthTexture is reused to hand BloomCombine the unblurred resolved frame. The
            // drawn sprite, compositedSceneTexture, was fetched from rTargetTwo, the target the
            // vertical pass just wrote.
            parameters["NormalDepthTexture"].SetValue(resolvedTexture);
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(compositedSceneTexture, Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
            #endregion
        }
        private void RenderMultiplayer()
        {
            #region Render Primary Scene
            BaseGame.Device.SetRenderTarget(0, rTargetTwo);
            Game.SetPlayerViewport(-1);
            BaseGame.Device.Clear(Color.Black);
            // Loops a fixed two players, each drawn into its own viewport of the shared target.
            for (int x = 0; x < 2; x++)
            {
                Game.SetPlayerView(x);
                Game.SetPlayerViewport(x);
                Game.SkyCube.RenderSky();
                Game.Background.Render();
                Game.Level.RenderingTechnique = RenderingTechnique.Lambert;
                Game.Level.RenderSelected(BlocksToRender.NotJumpedOn);
            }
            #endregion

            BaseGame.Device.SetRenderTarget(0, rTargetOne);
            // The viewport is reset to full size before the full-target clear and draws.
            Game.SetPlayerViewport(-1);
            compositedSceneTexture = rTargetTwo.GetTexture();
            BaseGame.Device.Clear(Color.Black);
            EffectParameterCollection parameters = Game.PostProcess.Parameters;
            Vector2 dims = new Vector2(rTargetTwo.Width, rTargetTwo.Height);
            parameters["ScreenResolution"].SetValue(dims);

            #region Perform Edge Detection On Blocks
            String effectType = "EdgeDetect";
            Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques[effectType];
            // Player one's blocks, model and particle ring are written as normal-depth into
            // rTargetOne in both viewports, so both players see player one's outlines.
            for (int x = 0; x < 2; x++)
            {
                Game.SetPlayerView(x);
                Game.SetPlayerViewport(x);
                Game.Level.RenderingTechnique = RenderingTechnique.NormalDepth;
                Game.Level.RenderSelected(BlocksToRender.PlayerOnes);
                // ActivePlayer is set before the Game.Player call; 0 pairs player one's model with
                // the PlayerOnes blocks.
                Game.ActivePlayer = 0;
                Game.Player.Render("NormalDepth");
                Game.Level.particleRing.RenderingTechnique = RenderingTechnique.NormalDepth;
                Game.Level.RenderingTechniqueStartAndEnd = RenderingTechnique.Lambert;
                Game.Level.particleRing.Render();
            }
            BaseGame.Device.SetRenderTarget(0, rTargetTwo);
            BaseGame.Device.Clear(Color.Black);
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            normalDepthTexture = rTargetOne.GetTexture();
            parameters["NormalDepthTexture"].SetValue(normalDepthTexture);
            // Everything drawn in the loop above is outlined in PlayerOneEdgeColour.
            parameters["EdgeColour"].SetValue(PlayerOneEdgeColour);
            parameters["EdgeWidth"].SetValue(2f);
            parameters["EdgeIntensity"].SetValue(1.3f);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(compositedSceneTexture, Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
            #endregion

            #region Render Art Objects
            BaseGame.Device.SetRenderTarget(0, rTargetOne);
            compositedSceneTexture = rTargetTwo.GetTexture();
            BaseGame.Device.Clear(Color.Black);
            // The same per-viewport loop covers player two's blocks, model and second ring.
            for (int x = 0; x < 2; x++)
            {
                Game.SetPlayerView(x);
                Game.SetPlayerViewport(x);
                Game.Level.RenderingTechnique = RenderingTechnique.NormalDepth;
                Game.Level.RenderingTechniqueStartAndEnd = RenderingTechnique.Lambert;
                Game.Level.RenderSelected(BlocksToRender.PlayerTwos);
                // ActivePlayer 1 selects player two's model. The cast that follows means
                // Game.Level must be a MultiPlayerLevel on this path, or an InvalidCastException
                // is thrown.
                Game.ActivePlayer = 1;
                Game.Player.Render("NormalDepth");

                ((MultiPlayerLevel)Game.Level).particleRing2.RenderingTechnique 
                    = RenderingTechnique.NormalDepth;
                ((MultiPlayerLevel)Game.Level).particleRing2.Render();
            }
            #endregion

            #region Perform Edge Detection On Art Objects
            BaseGame.Device.SetRenderTarget(0, null);
            BaseGame.Device.Clear(Color.Black);
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            normalDepthTexture = rTargetOne.GetTexture();
            parameters["NormalDepthTexture"].SetValue(normalDepthTexture);
            // Player two's objects get PlayerTwoEdgeColour, with width and intensity carried over
            // from the first edge pass.
            parameters["EdgeColour"].SetValue(PlayerTwoEdgeColour);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(compositedSceneTexture, Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
            #endregion

            #region Perform Bloom Operations
            BaseGame.Device.ResolveBackBuffer(resolvedTexture);
            BaseGame.Device.SetRenderTarget(0, rTargetOne);
            // Full viewport so the blur and combine passes cover both players' halves of the
            // frame, as in the single-player path.
            Game.SetPlayerViewport(-1);
            BaseGame.Device.Clear(Color.Black);
            /*Perform Gaussian Blur*/
            effectType = "GaussianBlur";
            Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques[effectType];
            SetBlurEffectParameters(1.0f / rTargetOne.Width, 0);
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(resolvedTexture, Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
            SetBlurEffectParameters(0, 1.0f / rTargetOne.Height);
            BaseGame.Device.SetRenderTarget(0, rTargetTwo);
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(rTargetOne.GetTexture(), Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
            /*Blend our Edge Detected Image with Blurred Scene for Bloom Effect*/
            effectType = "BloomCombine";
            Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques[effectType];
            BaseGame.Device.SetRenderTarget(0, null);
            parameters["NormalDepthTexture"].SetValue(resolvedTexture);
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(compositedSceneTexture, Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
            #endregion
        }
        /// <summary>
        /// Fills the shader's SampleWeights and SampleOffsets arrays for a one-dimensional Gaussian
        /// along (dx, dy). Tap 0 sits at the centre, and the remaining taps come in pairs at +delta
        /// and -delta with equal weights. The element count comes from the effect, so the arrays
        /// follow the shader's size. With 15 elements, i runs 0..6 and fills indices 1..14 with
        /// offsets of 1.5, 3.5 ... 13.5 steps.
        /// </summary>
        void SetBlurEffectParameters(float dx, float dy)
        {
            // Look up the sample weight and offset effect parameters.
            EffectParameter weightsParameter, offsetsParameter;

            weightsParameter = Game.PostProcess.Parameters["SampleWeights"];
            offsetsParameter = Game.PostProcess.Parameters["SampleOffsets"];

            // Look up how many samples our gaussian blur effect supports.
            int sampleCount = weightsParameter.Elements.Count;

            // Create temporary arrays for computing our filter settings.
            float[] sampleWeights = new float[sampleCount];
            Vector2[] sampleOffsets = new Vector2[sampleCount];

            // The first sample always has a zero offset.
            sampleWeights[0] = ComputeGaussian(0);
            sampleOffsets[0] = new Vector2(0);

            // Maintain a sum of all the weighting values.
            float totalWeights = sampleWeights[0];

            // Add pairs of additional sample taps, positioned
            // along a line in both directions.
            for (int i = 0; i < sampleCount / 2; i++)
            {
                // Store weights for the positive and negative taps.
                float weight = ComputeGaussian(i + 1);

                // Each pair is weighted by G(i+1), so weights fall off with the tap index rather
                // than with the 1.5, 3.5 ... distance.
                sampleWeights[i * 2 + 1] = weight;
                sampleWeights[i * 2 + 2] = weight;

                totalWeights += weight * 2;

                // To get the maximum amount of blurring from a limited number of
                // pixel shader samples, we take advantage of the bilinear filtering
                // hardware inside the texture fetch unit. If we position our texture
                // coordinates exactly halfway between two texels, the filtering unit
                // will average them for us, giving two samples for the price of one.
                // This allows us to step in units of two texels per sample, rather
                // than just one at a time. The 1.5 offset kicks things off by
                // positioning us nicely in between two texels.
                float sampleOffset = i * 2 + 1.5f;

                // For dx = 1/1280, dy = 0 and i = 0, delta is about (0.00117, 0) in texture
                // coordinates.
                Vector2 delta = new Vector2(dx, dy) * sampleOffset;

                // Store texture coordinate offsets for the positive and negative taps.
                sampleOffsets[i * 2 + 1] = delta;
                sampleOffsets[i * 2 + 2] = -delta;
            }

            // Normalize the list of sample weightings, so they will always sum to one.
            for (int i = 0; i < sampleWeights.Length; i++)
            {
                // Dividing by the total cancels the Gaussian's constant factor, so only its
                // exponential shape shapes the blur.
                sampleWeights[i] /= totalWeights;
            }

            // Tell the effect about our new filter settings.
            weightsParameter.SetValue(sampleWeights);
            offsetsParameter.SetValue(sampleOffsets);
        }
        /// <summary>
        /// Gaussian with theta 4 as the spread: G(0) = 1/sqrt(8π) ≈ 0.1995, and G(1) ≈ 0.1995 ×
        /// exp(-1/32) ≈ 0.1933.
        /// </summary>
        float ComputeGaussian(float n)
        {
            float theta = 4f;
            return (float)((1.0 / Math.Sqrt(2 * Math.PI * theta)) *
                           Math.Exp(-(n * n) / (2 * theta * theta)));
        }
    }
}
