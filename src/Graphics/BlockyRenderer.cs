/*
 * Draws each player's view of the scene with Lambert shading into rTargetTwo, then copies each
 * player's region to the screen through the post-process "Tiles" technique. That technique's
 * TileDistortionOffset is advanced every frame according to which way that player faces.
 * Per-player distortion state lives in three two-slot arrays indexed by player, so it covers
 * players 0 and 1. Offsets written after a player's draw feed the next frame's draw, and the
 * larger of the two distortion percents drives the sound crossfade.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pelravo.Game;
using Pelravo.GameScreens;
using Pelravo.Sounds;
using Pelravo.Levels;

namespace Pelravo.Graphics
{
    public class BlockyRenderer : Renderer
    {
        #region Fields Only For This Type Of Renderer
        /// <summary>
        /// Offset gained per millisecond at full distortion; at a percent of 1.0 and a 16 ms frame
        /// the offset grows by 0.012, so it wraps after about 84 frames.
        /// </summary>
        protected const float MaxDistortionVelocity = 0.00075f;
        //Tiles Fields
        protected float[] DistortionVelocity = new float[2];
        protected float[] DistortionOffset = new float[2];
        protected float[] distortionPercent = new float[2];
        #endregion
        /// <summary>
        /// Every player's distortion starts at rest, so the first frame draws with zero offset and
        /// a zero crossfade.
        /// </summary>
        public BlockyRenderer(PelravoGame Game) : base(Game)
        {
            for(int x = 0; x < 2; x++)
            {
                DistortionOffset[x] = 0.0f;
                DistortionVelocity[x] = 0.0f;
                distortionPercent[x] = 0.0f;
            }
        }

        public BlockyRenderer(PelravoGame Game, RenderTarget2D rOne, RenderTarget2D rTwo)
            : base(Game, rOne, rTwo)
        {
            for (int x = 0; x < 2; x++)
            {
                DistortionOffset[x] = 0.0f;
                DistortionVelocity[x] = 0.0f;
                distortionPercent[x] = 0.0f;
            }
        }
        public override void Render()
        {
            //Render Primary Scene To Second Target
            BaseGame.Device.SetRenderTarget(0, rTargetTwo);
            Game.SetPlayerViewport(-1);
            BaseGame.Device.Clear(Color.Black);
            for (int x = 0; x < Game.NumPlayers; x++)
            {
                Game.SetPlayerView(x);
                Game.SetPlayerViewport(x);
                Game.SkyCube.RenderSky();
                // ActivePlayer is switched before each Game.Player call, so every player's model
                // appears in every viewport.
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
            //Draw Pixel Shader Output To Screen
            BaseGame.Device.SetRenderTarget(0, null);
            Game.SetPlayerViewport(-1);
            BaseGame.Device.Clear(Color.Black);
            //Render Post-Process Effects
            for (int x = 0; x < Game.NumPlayers; x++)
            {
                Game.SetPlayerView(x);
                Game.SetPlayerViewport(x);

                //Basic Distortion
                Game.PostProcess.Parameters["TileDistortionOffset"].SetValue(DistortionOffset[x]);
                Game.PostProcess.CurrentTechnique = Game.PostProcess.Techniques["Tiles"];
                
                Game.DrawingBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
                Game.PostProcess.Begin();
                Game.PostProcess.CurrentTechnique.Passes[0].Begin();
                // The source rectangle picks this player's region of rTargetTwo, matching the
                // viewport just set.
                Game.DrawingBatch.Draw(rTargetTwo.GetTexture(), Vector2.Zero, 
                                       Game.RetrievePlayerRectangle(x), Color.White);
                Game.DrawingBatch.End();
                Game.PostProcess.CurrentTechnique.Passes[0].End();
                Game.PostProcess.End();

                #region Calculate Distortion Variables If Necessary
                if (Game.IsGame)
                {
                    // This is the negated dot with Vector3.Forward (0,0,-1). A ForwardPlane of
                    // (0,0,1) gives 1 and a sideways one gives 0. Anything leaning along Forward
                    // goes negative and is clamped below.
                    distortionPercent[x] = -(Vector3.Dot(Game.Player.ForwardPlane, Vector3.Forward));
                    if (distortionPercent[x] < 0.0f)
                    {
                        distortionPercent[x] = 0.0f;
                        // Facing away also resets the offset, so distortion restarts from zero
                        // when the player turns back.
                        DistortionOffset[x] = 0;
                    }
                    DistortionVelocity[x] = MaxDistortionVelocity * distortionPercent[x];
                    DistortionOffset[x] += DistortionVelocity[x] * BaseGame.ElapsedTimeThisFrameInMs;

                    // A single subtraction keeps the offset cycling within 0..1 as long as one
                    // frame adds less than 1.
                    if (DistortionOffset[x] > 1.0f)
                        DistortionOffset[x]--;
                }
                else
                {
                    // Outside gameplay only the offset is zeroed; distortionPercent keeps its last
                    // value, which still reaches the crossfade.
                    DistortionOffset[x] = 0;
                }
                #endregion
            }
            // Both slots are read whatever NumPlayers is; a slot no player updates keeps its last
            // value, zero from construction.
            Sound.Crossfade(Math.Max(distortionPercent[0], distortionPercent[1]));
            // Restores the full-screen viewport for whatever draws after this renderer.
            Game.SetPlayerViewport(-1);

        }
    }
}
