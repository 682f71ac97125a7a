/*
 * Draws the scene for every player viewport twice and then composites the result onto the back
 * buffer. The first pass renders into rTargetOne with the NormalDepth technique. The second
 * renders into rTargetTwo with the sky and Lambert shading. rTargetTwo is then drawn through the
 * post-process effect's EdgeDetectColorSketch technique, which also receives rTargetOne as
 * NormalDepthTexture, a sketch texture and a jitter offset. The jitter offset is re-rolled on a
 * timer kept across Render calls, so the sketch pattern holds still between re-rolls.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Pelravo.Game;
using Pelravo.GameScreens;
using System.IO;
using Pelravo.Helpers;

namespace Pelravo.Graphics
{
    public class SketchRenderer : Renderer
    {
        /// <summary>
        /// Loaded from content by both constructors and passed to the effect as SketchTexture each
        /// frame.
        /// </summary>
        protected Texture2D sketchTexture;
        /// <summary>
        /// Each component lies between 0 and 1; sent to the effect as SketchJitter and replaced
        /// only when timeToNextJitter runs out.
        /// </summary>
        protected Vector2 sketchJitter;
        /// <summary>
        /// Milliseconds left until the next jitter re-roll, counted down by frame time at the end
        /// of Render.
        /// </summary>
        protected float timeToNextJitter;
        /// <summary>
        /// A period in milliseconds: with 16 ms frames the jitter is re-rolled about every 5
        /// frames.
        /// </summary>
        protected readonly float SketchJitterSpeed = 75.0f;  // How often to jitter the sketch texture

        /// <summary>
        /// Black; passed to the effect as EdgeColour.
        /// </summary>
        protected Vector3 EdgeColour = new Vector3(0.0f, 0.0f, 0.0f);

        public SketchRenderer(PelravoGame Game) : base(Game) 
        {
            // Both constructors load the same asset and seed the jitter the same way, so a change
            // to one must be made in the other too.
            this.sketchTexture = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "SketchTexture2"));
            this.sketchJitter = new Vector2(RandomHelper.GetRandomFloat(0.0f, 1.0f), RandomHelper.GetRandomFloat(0.0f, 1.0f));
            this.timeToNextJitter = this.SketchJitterSpeed;
        }
        public SketchRenderer(PelravoGame Game, RenderTarget2D rOne, RenderTarget2D rTwo) : base(Game, rOne, rTwo) 
        {
            this.sketchTexture = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "SketchTexture2"));
            this.sketchJitter = new Vector2(RandomHelper.GetRandomFloat(0.0f, 1.0f), RandomHelper.GetRandomFloat(0.0f, 1.0f));
            this.timeToNextJitter = this.SketchJitterSpeed;
        }

        /// <summary>
        /// The sketch texture belongs to the content manager, which shares it with other
        /// renderers, so only the base is disposed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        
        public override void Render()
        {
            // No sky is drawn in this pass, so this target keeps the black clear wherever no
            // geometry lands.
            BaseGame.Device.SetRenderTarget(0, rTargetOne);
            // Reset with -1 before each Clear and before the final draw, since the per-player
            // loops leave the last player's viewport set.
            Game.SetPlayerViewport(-1);
            BaseGame.Device.Clear(Color.Black);

            for (int i = 0; i < Game.NumPlayers; i++)
            {
                this.Game.SetPlayerView(i);
                this.Game.SetPlayerViewport(i);

                // ActivePlayer is set to each index before Game.Player.Render, so every player is
                // drawn into viewport i; with two players viewport 0 gets two calls, and
                // ActivePlayer is left at NumPlayers - 1.
                for (int j = 0; j < Game.NumPlayers; j++)
                {
                    Game.ActivePlayer = j;
                    Game.Player.Render("NormalDepth");
                }
                this.Game.Level.RenderingTechnique = RenderingTechnique.NormalDepth;
                this.Game.Level.Render();
                this.Game.Background.RenderingTechnique = RenderingTechnique.NormalDepth;
                this.Game.Background.Render();
            }

            BaseGame.Device.SetRenderTarget(0, rTargetTwo);
            Game.SetPlayerViewport(-1);
            BaseGame.Device.Clear(Color.Black);
            for (int i = 0; i < Game.NumPlayers; i++)
            {
                this.Game.SetPlayerView(i);
                this.Game.SetPlayerViewport(i);
                // The sky is drawn first in each viewport of the colour pass, before players,
                // background and level.
                this.Game.SkyCube.RenderSky();
                for (int j = 0; j < Game.NumPlayers; j++)
                {
                    Game.ActivePlayer = j;
                    Game.Player.Render("Lambert");
                }
                this.Game.Background.RenderingTechnique = RenderingTechnique.Lambert;
                this.Game.Background.Render();

                this.Game.Level.RenderingTechnique = RenderingTechnique.Lambert;
                this.Game.Level.Render();
            }
            BaseGame.Device.SetRenderTarget(0, null);
            Game.SetPlayerViewport(-1);

            EffectParameterCollection Params = Game.PostProcess.Parameters;


            // Taken from rTargetOne, so the shader is told the size of the normal/depth target.
            Vector2 ScreenRes = new Vector2(rTargetOne.Width, rTargetOne.Height);
            // Stored in the inherited normalDepthTexture field; the colour image of rTargetTwo is
            // the sprite drawn below.
            normalDepthTexture = rTargetOne.GetTexture();

            // Edge width 1 and intensity 0.3 here; ToonRenderer uses 0.7.
            Params["EdgeWidth"].SetValue(1.0f);
            Params["EdgeIntensity"].SetValue(0.3f);
            Params["EdgeColour"].SetValue(EdgeColour);
            Params["ScreenResolution"].SetValue(ScreenRes);
            Params["NormalDepthTexture"].SetValue(normalDepthTexture);
            Params["SketchTexture"].SetValue(this.sketchTexture);
            Params["SketchJitter"].SetValue(this.sketchJitter);

            Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques["EdgeDetectColorSketch"];


            // In Immediate mode the batch sets its states at Begin and draws at once, so the effect
            // begun after it shades the quad.
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            // The whole colour target is drawn once at the origin, untinted, while the effect pass
            // is active.
            Game.DrawingBatch.Draw(rTargetTwo.GetTexture(), Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();

            // Handle jitter
            this.timeToNextJitter -= BaseGame.ElapsedTimeThisFrameInMs;
            if (timeToNextJitter <= 0.0f)
            {
                this.sketchJitter.X = RandomHelper.GetRandomFloat(0.0f, 1.0f);
                this.sketchJitter.Y = RandomHelper.GetRandomFloat(0.0f, 1.0f);
                // Adding the period instead of resetting keeps leftover time: with 16 ms frames
                // the timer goes 75, 59, 43, 27, 11, -5, re-rolls and becomes 70. After a 200 ms
                // frame it sits at -50 and re-rolls again on the next frame.
                this.timeToNextJitter += this.SketchJitterSpeed;
            }
        }
    }
}
