/*
 * Builds two spiral staircases of round platforms, one around (315, -315) and a copy mirrored
 * through the origin. The start pad ends the first staircase and the goal pad ends the second.
 * Initialise picks the toon music, backdrop, sky and renderer, and Reset places the player and all
 * 44 platforms.
 */
using System;
using Pelravo.Graphics;
using Pelravo.Game.Backgrounds;
using Pelravo.Shaders;
using Microsoft.Xna.Framework;
using Pelravo.Sounds;
using Pelravo.Game;
using Pelravo.Helpers;

namespace Pelravo.Levels
{
    class W2_L3_Toon : ILevel
    {
        public W2_L3_Toon()
        {
            levelNumber = 6;
            numBlocks = 44;
            instancedModel = BaseGame.Content.Load<InstancedModel>(System.IO.Path.Combine(Directories.ContentDirectory, "round_platform"));
            PreTint = new Vector4(0.5f, 0.5f, .5f, 1f);
            PostTint = ColorHelper.ConvertColorToVector4(ColorHelper.Orange);
            particleRing = new ParticleRing(100, PostTint);
        }

        public override void Initialise()
        {
            Sound.Play(SoundFiles.Metropolis);

            game.Background = new ToonBackground();
            game.SkyCube.SkyCube = SkyCube.Toon;
            game.Renderer = YourGame.ToonRenderer;

            base.Initialise();
        }

        public override void Reset()
        {
            // This spot is 100 units above the start pad, whose final angle is 314 + 23 × 15.6 =
            // 672.8°, giving x = 315 + 0.68 × 370 ≈ 566 and z = -315 - 0.73 × 370 ≈ -586.
            game.Player.Position = new Vector3(566, 300, -586);
            game.Player.rotation.Y = 2.5f;
            game.Player.resetRotation.Y = 2.5f;
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();

            float radius = 370;
            float angle = 314;

            float radians;

            for (int i = 0; i < 23; i++)
            {
                angle += 15.6f;
                radians = angle / 360 * 2 * (float)Math.PI;

                // Skipping zero keeps the heights symmetric: passes 0–10 run from 185 down to 35,
                // passes 11–21 run from 35 back up to 185, and pass 22 would give 12 × 15 + 20 =
                // 200, the pad's fixed height.
                int blockNumber = i - 10;
                if (blockNumber <= 0)
                    blockNumber--;

                if (i < 22)
                    instances[i].Position = new Vector3(315 + (float)Math.Cos(radians) * radius, Math.Abs(blockNumber) * 15 + 20, -315 + (float)Math.Sin(radians) * radius);
                else
                    startInstance.Position = new Vector3(315 + (float)Math.Cos(radians) * radius, 200, -315 + (float)Math.Sin(radians) * radius);

            }

            // 134 is 314 − 180 and the centre is negated, so each point here is the first ring's
            // point with x and z negated.
            angle = 134;

            for (int i = 0; i < 23; i++)
            {
                angle += 15.6f;
                radians = angle / 360 * 2 * (float)Math.PI;

                int blockNumber = i - 10;
                if (blockNumber <= 0)
                    blockNumber--;

                if (i < 22)
                    instances[i + 22].Position = new Vector3(-315 + (float)Math.Cos(radians) * radius, Math.Abs(blockNumber) * 15 + 20, 315 + (float)Math.Sin(radians) * radius);
                else
                    goalInstance.Position = new Vector3(-315 + (float)Math.Cos(radians) * radius, 200, 315 + (float)Math.Sin(radians) * radius);
            }

            base.Reset();
        }
    }
}
