/*
 * Follows the same two-pass draw and composite as SketchRenderer, but uses the Painter technique
 * and the SketchTexture asset. In the second pass it also draws the background and level a second
 * time in each viewport. That extra draw uses the Black technique with clockwise faces culled in
 * place of counterclockwise ones. It also gives both objects a shared 16 by 16 single-channel
 * float texture of random values and a vertexOffset. vertexOffset and the sketch jitter are
 * re-rolled together on a 100 ms timer kept across Render calls.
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
    public class SketchRenderer2 : Renderer
    {
        protected Texture2D sketchTexture;
        /// <summary>
        /// Created by the constructor and released in Dispose; it holds the same 256 random values
        /// for the renderer's lifetime.
        /// </summary>
        protected Texture2D randTexture;
        /// <summary>
        /// Starts at 0 from the field default, so the first 100 ms of Black draws use offset 0;
        /// after that it lies between 0 and 1.
        /// </summary>
        protected float vertexOffset;
        protected Vector2 sketchJitter;
        protected float timeToNextJitter;
        /// <summary>
        /// With 16 ms frames the timer reads 100, 84, 68, 52, 36, 20, 4, then -12 and re-rolls, so
        /// about every seventh frame.
        /// </summary>
        protected readonly float SketchJitterSpeed = 100.0f;    // How often to jitter the vertex offset
        /// <summary>
        /// Width and height of randTexture; the array filled below has 16 * 16 = 256 entries.
        /// </summary>
        protected readonly int RandDataSize = 16;

        protected Vector3 EdgeColour = new Vector3(0.0f, 0.0f, 0.0f);

        public SketchRenderer2(PelravoGame Game) : base(Game) 
        {
            this.sketchTexture = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "SketchTexture"));
            this.sketchJitter = new Vector2(RandomHelper.GetRandomFloat(0.0f, 1.0f), RandomHelper.GetRandomFloat(0.0f, 1.0f));
            this.timeToNextJitter = this.SketchJitterSpeed;

            // One mip level in SurfaceFormat.Single, so each texel is one 32-bit float and
            // SetData<float> takes exactly RandDataSize * RandDataSize values.
            this.randTexture = new Texture2D(BaseGame.Device, RandDataSize, RandDataSize, 1, TextureUsage.None, SurfaceFormat.Single);
            float[] RandData = new float[RandDataSize * RandDataSize];
            for (int i = 0; i < RandDataSize * RandDataSize; i++)
            {
                // Centred on zero, between -0.5 and 0.5, unlike the jitter values, which lie
                // between 0 and 1.
                RandData[i] = RandomHelper.GetRandomFloat(-0.5f, 0.5f);
            }
            this.randTexture.SetData<float>(RandData);
        }
        /// <summary>
        /// Repeats the other constructor's setup, including building a fresh random texture; both
        /// must be kept in step.
        /// </summary>
        public SketchRenderer2(PelravoGame Game, RenderTarget2D rOne, RenderTarget2D rTwo) : base(Game, rOne, rTwo) 
        {
            this.sketchTexture = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "SketchTexture"));
            this.sketchJitter = new Vector2(RandomHelper.GetRandomFloat(0.0f, 1.0f), RandomHelper.GetRandomFloat(0.0f, 1.0f));
            this.timeToNextJitter = this.SketchJitterSpeed;

            this.randTexture = new Texture2D(BaseGame.Device, RandDataSize, RandDataSize, 1, TextureUsage.None, SurfaceFormat.Single);
            float[] RandData = new float[RandDataSize * RandDataSize];
            for (int i = 0; i < RandDataSize * RandDataSize; i++)
            {
                RandData[i] = RandomHelper.GetRandomFloat(-0.5f, 0.5f);
            }
            this.randTexture.SetData<float>(RandData);
        }

        /// <summary>
        /// Releases the random texture this renderer made; the sketch texture belongs to the
        /// content manager, which shares it with other renderers.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.randTexture.Dispose();
        }

        
        public override void Render()
        {
            // Normal/depth pass, identical to SketchRenderer's; the extra Black draw happens only
            // in the colour pass.
            BaseGame.Device.SetRenderTarget(0, rTargetOne);
            Game.SetPlayerViewport(-1);
            BaseGame.Device.Clear(Color.Black);

            for (int i = 0; i < Game.NumPlayers; i++)
            {
                this.Game.SetPlayerView(i);
                this.Game.SetPlayerViewport(i);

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

                // The extra draw runs with alpha testing off and clockwise faces culled, the
                // reverse of the CullCounterClockwiseFace set back at the end of each viewport.
                BaseGame.Device.RenderState.AlphaTestEnable = false;
                BaseGame.Device.RenderState.CullMode = CullMode.CullClockwiseFace;

                // Background and level receive the same offset and random texture, so both shift
                // together in a given frame.
                this.Game.Background.VertexOffset = this.vertexOffset;
                this.Game.Background.RandomTexture = this.randTexture;
                this.Game.Background.RenderingTechnique = RenderingTechnique.Black;
                this.Game.Background.Render();

                this.Game.Level.VertexOffset = this.vertexOffset;
                this.Game.Level.RandomTexture = this.randTexture;
                // The level takes Black through RenderingTechniqueAll and is set back to Lambert
                // right after; the background's technique is instead set again before each of its
                // draws.
                this.Game.Level.RenderingTechniqueAll = RenderingTechnique.Black;
                this.Game.Level.Render();
                this.Game.Level.RenderingTechniqueAll = RenderingTechnique.Lambert;

                // Restores counterclockwise culling before the next viewport's Lambert draws and
                // before the post-process sprite draw.
                BaseGame.Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            }
            BaseGame.Device.SetRenderTarget(0, null);
            Game.SetPlayerViewport(-1);

            EffectParameterCollection Params = Game.PostProcess.Parameters;


            Vector2 ScreenRes = new Vector2(rTargetOne.Width, rTargetOne.Height);
            // rTargetOne supplies both the resolution and the normal/depth image; rTargetTwo,
            // which now includes the Black draws, is the sprite.
            normalDepthTexture = rTargetOne.GetTexture();

            Params["EdgeWidth"].SetValue(1.0f);
            Params["EdgeIntensity"].SetValue(0.3f);
            Params["EdgeColour"].SetValue(EdgeColour);
            Params["ScreenResolution"].SetValue(ScreenRes);
            Params["NormalDepthTexture"].SetValue(normalDepthTexture);
            Params["SketchTexture"].SetValue(this.sketchTexture);
            Params["SketchJitter"].SetValue(this.sketchJitter);

            // Same parameter set as SketchRenderer, but the Painter technique is selected.
            Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques["Painter"];


            // In Immediate mode the batch sets its states at Begin and draws at once, so the effect
            // begun after it shades the quad.
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(rTargetTwo.GetTexture(), Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();

            // Handle jitter
            this.timeToNextJitter -= BaseGame.ElapsedTimeThisFrameInMs;
            if (timeToNextJitter <= 0.0f)
            {
                // vertexOffset shares the jitter timer, so the geometry offset and the sketch
                // offset change in the same frame.
                this.vertexOffset = RandomHelper.GetRandomFloat(0.0f, 1.0f);
                this.sketchJitter.X = RandomHelper.GetRandomFloat(0.0f, 1.0f);
                this.sketchJitter.Y = RandomHelper.GetRandomFloat(0.0f, 1.0f);
                // Leftover time carries over: after the seventh 16 ms frame the timer is -12 + 100
                // = 88.
                this.timeToNextJitter += this.SketchJitterSpeed;
            }
        }
    }
}
