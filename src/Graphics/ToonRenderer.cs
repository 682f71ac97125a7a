/*
 * Draws each player viewport twice, first into rTargetOne with NormalDepth. The second pass goes
 * into rTargetTwo with the sky, Toon-shaded players and level, and a Lambert-shaded background. It
 * then draws rTargetTwo onto the back buffer through the post-process EdgeDetect technique, with
 * rTargetOne supplied as NormalDepthTexture. Apart from the black edge colour it keeps no state of
 * its own, and it has no timer or textures.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Pelravo.Game;
using Pelravo.GameScreens;

namespace Pelravo.Graphics
{
    public class ToonRenderer : Renderer
    {
        protected Vector3 EdgeColour = new Vector3(0.0f, 0.0f, 0.0f);

        /// <summary>
        /// Both constructors only pass through to Renderer, and no texture is created here, so
        /// there is no Dispose override.
        /// </summary>
        public ToonRenderer(PelravoGame Game) : base(Game) { }
        public ToonRenderer(PelravoGame Game, RenderTarget2D rOne, RenderTarget2D rTwo) : base(Game, rOne, rTwo) { }

        public override void Render()
        {
            BaseGame.Device.SetRenderTarget(0, rTargetOne);
            // Reset with -1 before the clear, as the per-player loops leave the last player's
            // viewport set.
            Game.SetPlayerViewport(-1);
            BaseGame.Device.Clear(Color.Black);

            for (int i = 0; i < Game.NumPlayers; i++)
            {
                this.Game.SetPlayerView(i);
                this.Game.SetPlayerViewport(i);

                for (int j = 0; j < Game.NumPlayers; j++)
                {
                    // Every player is drawn into viewport i through ActivePlayer, which is left at
                    // NumPlayers - 1 after the loop.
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
                    Game.Player.Render("Toon");
                }
                // Only players and level use Toon shading in the colour pass; the background stays
                // Lambert.
                this.Game.Level.RenderingTechnique = RenderingTechnique.Toon;
                this.Game.Level.Render();
                this.Game.Background.RenderingTechnique = RenderingTechnique.Lambert;
                this.Game.Background.Render();
            }

            BaseGame.Device.SetRenderTarget(0, null);
            Game.SetPlayerViewport(-1);

            EffectParameterCollection Params = Game.PostProcess.Parameters;
        

            Vector2 ScreenRes = new Vector2(rTargetOne.Width, rTargetOne.Height);
            // rTargetOne gives the resolution and the normal/depth image; rTargetTwo's colour
            // image is drawn below.
            normalDepthTexture = rTargetOne.GetTexture();

            Params["EdgeWidth"].SetValue(1.0f);
            // Intensity 0.7 against 0.3 in the sketch renderers. No SketchTexture or SketchJitter
            // is set here, so those parameters on the shared effect keep whatever values they last
            // received.
            Params["EdgeIntensity"].SetValue(0.7f);
            Params["EdgeColour"].SetValue(EdgeColour);
            Params["ScreenResolution"].SetValue(ScreenRes);
            Params["NormalDepthTexture"].SetValue(normalDepthTexture);
            
            Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques["EdgeDetect"];


            // In Immediate mode the batch sets its states at Begin and draws at once, so the effect
            // begun after it shades the quad.
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            // The full colour target is drawn once at the origin, untinted, while the EdgeDetect
            // pass is active.
            Game.DrawingBatch.Draw(rTargetTwo.GetTexture(), Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
        }
    }
}
