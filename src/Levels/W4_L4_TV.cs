/*
 * Builds a descending spiral of 45 blocks below a tall start column, with the goal as the spiral's
 * final step. Reset raises the start to y 900, places the player above it and updates the camera.
 * It then walks outward and downward: each step widens the radius by 8, drops 20 units and turns
 * by an angle that keeps about 110 units of arc between neighbouring blocks.
 */
using System;
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;
using Pelravo.Shaders;

namespace Pelravo.Levels
{
    class W4_L4_TV : ILevel
    {
        #region Constructors

        public W4_L4_TV()
        {
            levelNumber = 17;
            numBlocks = 45;
            instancedModel = BaseGame.Content.Load<InstancedModel>(System.IO.Path.Combine(Directories.ContentDirectory, "rounded_cube"));
            PreTint = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
            PostTint = ColorHelper.ConvertColorToVector4(ColorHelper.Orange);
            particleRing = new ParticleRing(100, PostTint);
        }
        #endregion

        #region Public Methods

        public override void Initialise()
        {
            game.AdditionalLoseText = "Dont turn away from the light";
            Sound.Play(SoundFiles.Interference);
            Sound.PlayStatic();
            game.Background = new Background();
            game.SkyCube.SkyCube = SkyCube.Blocky;
            game.Renderer = YourGame.BlockyRenderer;
            base.Initialise();
        }

        public override void Reset()
        {
             startInstance.Position = new Vector3(0,900,0);
             startInstance.ScaleY = 20;
            game.Player.Position = new Vector3(0, 1020, 0);
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();
            float radius = 90;
            float angleDeg = -145;
            // The loop makes 46 steps, one more than numBlocks, and the last step (i = 45) places
            // the goal at y 0 and radius 458. On the first step the radius is 98 and the turn is
            // 360 / (2π·98/110) ≈ 64.3 degrees, so the angle moves from -145 to about -80.7.
            for (int i = 0; i < 46; i++)
            {
                 radius += 8;
                 angleDeg = angleDeg + 360 / (MathHelper.TwoPi * radius / 110);
                float angleRad = angleDeg / 360 * MathHelper.TwoPi;
                if (i < numBlocks)
                {
                    instances[i].Position = new Vector3((float)Math.Cos(angleRad) * radius, 900 + i * -20f, (float)Math.Sin(angleRad) * radius);
                }
                else
                {
                    goalInstance.Position = new Vector3((float)Math.Cos(angleRad) * radius, 900 + i * -20f, (float)Math.Sin(angleRad) * radius);
                }
            }
            base.Reset();
        }
        #endregion
    }
}
