/*
 * Draws the scene with outlines: every player's view goes once as normal and depth data into
 * rTargetOne and once with Lambert shading into rTargetTwo. The shaded image is then drawn to the
 * screen through "EdgeDetect", which uses the first image to place edges in EdgeColour. Both
 * passes loop over every player viewport and draw every player's model in each.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pelravo.Game;
using Pelravo.GameScreens;

namespace Pelravo.Graphics
{
    public class ThunderRenderer : Renderer
    {
        /// <summary>
        /// Black, written to the shader's EdgeColour before the final pass.
        /// </summary>
        protected Vector3 EdgeColour = new Vector3(0, 0, 0);//Will Be Our Transition Color
        public ThunderRenderer(PelravoGame Game) : base(Game)
        {
        }

        public ThunderRenderer(PelravoGame Game, RenderTarget2D rOne, RenderTarget2D rTwo)
            : base(Game, rOne, rTwo)
        {
        }

        public override void Render()
        {
            // rTargetOne must be complete before the final pass reads it as NormalDepthTexture, so
            // this pass runs first.
            BaseGame.Device.SetRenderTarget(0, rTargetOne);
            Game.SetPlayerViewport(-1);
            BaseGame.Device.Clear(Color.Black);
            //Render Normal Depth Values To First Target
            for (int x = 0; x < Game.NumPlayers; x++)
            {
                Game.SetPlayerView(x);
                Game.SetPlayerViewport(x);
                for (int y = 0; y < Game.NumPlayers; y++)
                {
                    Game.ActivePlayer = y;
                    Game.Player.Render("NormalDepth");
                }
                Game.Level.RenderingTechnique = RenderingTechnique.NormalDepth;
                Game.Level.Render();
                Game.Background.RenderingTechnique = RenderingTechnique.NormalDepth;
                Game.Background.Render();
            }
            //Render Primary Scene To Second Target
            BaseGame.Device.SetRenderTarget(0, rTargetTwo);
            Game.SetPlayerViewport(-1);
            // Pixels that no later draw covers keep Color.Wheat rather than black.
            BaseGame.Device.Clear(Color.Wheat);
            for (int x = 0; x < Game.NumPlayers; x++)
            {
                Game.SetPlayerView(x);
                Game.SetPlayerViewport(x);
                Game.SkyCube.RenderSky();
                for (int y = 0; y < Game.NumPlayers; y++)
                {
                    Game.ActivePlayer = y;
                    Game.Player.Render("Lambert");
                }
                Game.Background.RenderingTechnique = RenderingTechnique.Lambert;
                Game.Background.Render();
                Game.Level.RenderingTechnique = RenderingTechnique.Lambert;
                Game.Level.Render();
            }
            //Draw Wheat Pixel Shader Output To Screen
            BaseGame.Device.SetRenderTarget(0, null);
            // The final draw is one full-target sprite, so the viewport is reset to span every
            // player's area.
            Game.SetPlayerViewport(-1);
            //Render Post-Process Effects
            EffectParameterCollection parameters = Game.PostProcess.Parameters;
            // ScreenResolution comes from rTargetOne's size, the image the shader samples for
            // edges.
            Vector2 dims = new Vector2(rTargetOne.Width, rTargetOne.Height);
            normalDepthTexture = rTargetOne.GetTexture();
            // A thinner, weaker edge than the neon renderer's width 2 and intensity 1.3.
            parameters["EdgeWidth"].SetValue(1f);
            parameters["EdgeColour"].SetValue(EdgeColour);
            parameters["EdgeIntensity"].SetValue(0.3f);
            parameters["ScreenResolution"].SetValue(dims);
            parameters["NormalDepthTexture"].SetValue(normalDepthTexture);
            Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques["EdgeDetect"];
            Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            Game.PostProcess.Begin();
            Game.PostProcess.CurrentTechnique.Passes[0].Begin();
            Game.DrawingBatch.Draw(rTargetTwo.GetTexture(), Vector2.Zero, Color.White);
            Game.DrawingBatch.End();
            Game.PostProcess.CurrentTechnique.Passes[0].End();
            Game.PostProcess.End();
        }
    }
}
