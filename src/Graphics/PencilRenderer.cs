/*
 * Draws the game as a pencil sketch in three steps each frame. First, every player's view is drawn
 * with a normal-depth technique into the first render target. Next, each view is drawn again with
 * Lambert shading and the sky into the second target. Finally, the post-process effect runs an
 * edge-detect sketch technique over the second image, reading normals and depth from the first and
 * using the sketch texture as a pattern. Both targets are supplied by the base Renderer.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Game;
using Pelravo.GameScreens;
using Pelravo.Shaders;
using Pelravo.Helpers;

namespace Pelravo.Graphics
{
    public class PencilRenderer : Renderer
    {
        protected readonly float SketchJitterSpeed;

        protected Texture2D sketchTexture;
        /// <summary>
        /// Passed to the shader as SketchJitter; it starts at zero and nothing in this class
        /// changes it.
        /// </summary>
        protected Vector2 sketchJitter;
        /// <summary>
        /// Black edges by default; subclasses can change the field before Render.
        /// </summary>
        protected Vector3 EdgeColour = new Vector3(0.0f, 0.0f, 0.0f);

        public PencilRenderer(PelravoGame Game) : base(Game) 
        {
            // Both constructors load the same sketch texture. The content manager keeps it and
            // hands the same copy to every renderer that loads it.
            sketchTexture = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "SketchTexture2"));
            sketchJitter = Vector2.Zero;
        }

        public PencilRenderer(PelravoGame Game, RenderTarget2D rOne, RenderTarget2D rTwo) : base(Game, rOne, rTwo) 
        {
            sketchTexture = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "SketchTexture2"));
            sketchJitter = Vector2.Zero;
        }

        /// <summary>
        /// Only the base is disposed: the sketch texture belongs to the content manager, which
        /// shares it with other renderers.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Render()
        {
            // Normal depth render ----------------------------------------------
                BaseGame.Device.SetRenderTarget(0, rTargetOne);  

                // Set to -1 before clearing; each player's view and viewport are then set inside
                // the loop, so each player's scene lands in its own region of the target.
                Game.SetPlayerViewport(-1);

                BaseGame.Device.Clear(Color.Black);

                for (int i = 0 ; i < Game.NumPlayers ; i++)
                {
                    Game.SetPlayerView(i);
                    Game.SetPlayerViewport(i);

                    // Every player's model is drawn into every player's view, so players see each
                    // other; ActivePlayer is left at the last player after the loop.
                    for (int j = 0 ; j < Game.NumPlayers ; j++)
                    {
                        Game.ActivePlayer = j;
                        Game.Player.Render("NormalDepth");
                    }

                    // The technique is set on the level and background before each Render, because
                    // the Lambert pass below switches them to Lambert.
                    Game.Level.RenderingTechnique = RenderingTechnique.NormalDepth;
                    Game.Level.Render();

                    Game.Background.RenderingTechnique = RenderingTechnique.NormalDepth;
                    Game.Background.Render();
                }
            
            // Cartoon render ----------------------------------------------
                BaseGame.Device.SetRenderTarget(0, rTargetTwo);                

                Game.SetPlayerViewport(-1);

                BaseGame.Device.Clear(Color.Black);

                for (int i = 0 ; i < Game.NumPlayers ; i++)
                {
                    Game.SetPlayerView(i);
                    Game.SetPlayerViewport(i);

                    // The sky is drawn first in each view, so players, background and level are
                    // drawn over it.
                    Game.SkyCube.RenderSky();

                    for (int j = 0 ; j < Game.NumPlayers ; j++)
                    {
                        Game.ActivePlayer = j;
                        Game.Player.Render("Lambert");
                    }

                    Game.Background.RenderingTechnique = RenderingTechnique.Lambert;
                    Game.Background.Render();
                    
                    Game.Level.RenderingTechnique = RenderingTechnique.Lambert;
                    Game.Level.Render();
                }

            // Final Post Process ---------------------------------------------
                BaseGame.Device.SetRenderTarget(0, null);

                // With the back buffer bound again, rTargetOne is no longer the active target,
                // which GetTexture needs before it can read the target.
                Game.SetPlayerViewport(-1);

                normalDepthTexture = rTargetOne.GetTexture();

                EffectParameterCollection parameters = Game.PostProcess.Parameters;

   
                // Taken from rTargetOne, the normal-depth image that the edge shader samples.
                Vector2 screenResolution =
                    new Vector2(rTargetOne.Width,
                                rTargetOne.Height);
                
                // Inline quality parameters:
                    parameters["EdgeWidth"].SetValue(1.5f);
                    // Edge settings are written every frame because the same Game.PostProcess
                    // effect is also used by other renderers, such as the transition blend, which
                    // set their own parameters on it.
                    parameters["EdgeIntensity"].SetValue(0.50f);
                    parameters["EdgeColour"].SetValue(EdgeColour);

                // Global:
                    parameters["ScreenResolution"].SetValue(screenResolution);
                    parameters["NormalDepthTexture"].SetValue(normalDepthTexture);
                    parameters["SketchTexture"].SetValue(sketchTexture);
                    parameters["SketchJitter"].SetValue(sketchJitter);
                        
                // Chosen by name each frame for the same reason: another renderer may have left a
                // different technique current.
                Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques["EdgeDetectMonoSketch"];

                // Quad drawing
                Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
    
                // The sprite batch is begun in Immediate mode, with SaveStateMode.None and before
                // the effect, so the effect's pass overrides the sprite pixel shader for the quad.
                Game.PostProcess.Begin();
                Game.PostProcess.CurrentTechnique.Passes[0].Begin();
                    // The colour image is drawn unscaled at the origin with white, so its colours
                    // reach the shader unmodulated.
                    Game.DrawingBatch.Draw(rTargetTwo.GetTexture(), Vector2.Zero, Color.White);
                    // The batch is ended inside the pass, before the effect ends.
                    Game.DrawingBatch.End();
                Game.PostProcess.CurrentTechnique.Passes[0].End();
                Game.PostProcess.End();
        }
    }
}
