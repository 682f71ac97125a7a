/*
 * Sets up level 3. Reset arranges its 38 platforms into two rising spirals of 19, centred 282
 * units off the origin on opposite diagonals. Initialise installs the cube-column background, sky
 * and renderer before the shared setup. Reset places the player, start and goal before the shared
 * reset runs.
 */
using System;
using System.IO;
using Pelravo.Game.Backgrounds;
using Pelravo.Helpers;
using Pelravo.Game;
using Pelravo.Graphics;
using Microsoft.Xna.Framework;
using Pelravo.Sounds;
using Pelravo.Shaders;

namespace Pelravo.Levels
{
    class W1_L3_Toon : ILevel
    {
        public W1_L3_Toon()
        {
            levelNumber = 3;
            scaleFactor = 1.5f;
            // Must cover indices 0 to 37, which the two spiral loops in Reset use.
            numBlocks = 38;
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "round_platform"));
            PreTint = new Vector4(0.5f, 0.5f, 0.5f, 1);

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
            goalInstance.Position = new Vector3(0, 10, 0);
            startInstance.Position = new Vector3(0, 229, 0);
            // The player starts at y 310, above the start marker at 229. The goal sits at the
            // bottom at y 10.
            game.Player.Position = new Vector3(0, 10 * 31, 0);
            // PiOver2 / 1.5 is a 60 degree turn.
            game.Player.rotation.Y = MathHelper.PiOver2 / 1.5f;
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();


            // Radius of both spirals. angleDegrees is treated as an angle in degrees, so each
            // block turns 18 degrees further round; 19 blocks cover 342 degrees.
            float radius = 400;
            // The first spiral begins at 134 degrees, so its blocks run from 152 to 476 degrees,
            // which is round to 116.
            float angleDegrees = 10*13.4f;

            float angle;
            for (int i = 0; i < 19; i++)
            {
                angleDegrees += 18;
                angle = (angleDegrees / 360f) * MathHelper.TwoPi;

                // Height climbs 11 per block, from 20 up to 218 over the 19 blocks.
                instances[i].Position = new Vector3(94f * 3f + (float)Math.Cos(angle) * radius,
                                                    10 * 2 + i * 11,
                                                 -94f * 3f + (float)Math.Sin(angle) * radius);

            }
            // The second spiral begins at 314 degrees, so its first block sits at 332.
            angleDegrees = 31.4f*10;
            for (int i = 0; i < 19; i++)
            {
                angleDegrees += 18;
                angle = (angleDegrees / 360f) * MathHelper.TwoPi;

                instances[i + 19].Position = new Vector3(-94f * 3f + (float)Math.Cos(angle) * radius,
                                                         10 * 2 + i * 11,
                                                          94f * 3f + (float)Math.Sin(angle) * radius);
            }

            base.Reset();
        }
    }
}
