/*
 * A level of 28 blocks: two rings of 13 blocks each that turn about the z axis in opposite halves,
 * and two fixed blocks at the far end. Reset lays out the start, goal, player and blocks; Update
 * advances a shared angle by elapsed time, recomputes the ring positions and then moves each ring
 * block's collision shape to match.
 */
using System;
using Pelravo.Game.Backgrounds;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Shaders;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;

namespace Pelravo.Levels
{
    class W4_L1_Sketch : ILevel
    {
        /// <summary>
        /// Ring rotation in degrees, kept in the range 0 to 360.
        /// </summary>
        protected float currentTheta;
        /// <summary>
        /// Degrees per millisecond: 0.02 gives 20 degrees a second, one full turn in 18 seconds.
        /// </summary>
        protected float SlowSpeed = 0.02f;

        public W4_L1_Sketch()
            : base()
        {
            levelNumber = 14;
            scaleFactor = 1.0f;
            numBlocks = 28;

            instancedModel = Pelravo.Game.BaseGame.Content.Load<InstancedModel>(System.IO.Path.Combine(Directories.ContentDirectory, "rounded_cube"));


            PreTint = new Vector4(1.0f, 1.0f, 1.0f, 0.5f);
            PostTint = ColorHelper.ConvertColorToVector4(new Microsoft.Xna.Framework.Graphics.Color(185, 252, 255, 255));

            particleRing = new ParticleRing(100, PostTint);
        }

        public override void Initialise()
        {
            Sound.Play(SoundFiles.Breeze);

            game.Background = new SketchBackground();
            game.SkyCube.SkyCube = SkyCube.Sketch;
            game.Renderer = YourGame.SketchRenderer;

            base.Initialise();
        }

        public override void Reset()
        {
            goalInstance.Position = new Vector3(-30, 0, 780);
            startInstance.Position = new Vector3(30, 0, 780);

            game.Player.Position = new Vector3(30, 100, 780);
            game.Player.PropagatePlayerPropertiesToCamera();

            game.Player.Camera.Reset();

            // Restarting the angle at zero makes Update continue from the same layout that Reset
            // builds below.
            currentTheta = 0.0f;

            float radius = 125.0f;

            float theta = 0;
            float newTheta;
            // Block i sits at (i + 1) * 360 / 13 degrees on a radius of 125, stepping back 110
            // along z: block 0 is at about 27.7 degrees and z 660, block 12 at 360 degrees and z
            // -660.
            for (int i = 0; i < 13; i++)
            {
                theta += (360.0f / 13.0f);
                newTheta = theta / 360.0f * MathHelper.TwoPi;
                instances[i].Position = new Vector3((float)Math.Cos(newTheta) * radius,
                    (float)Math.Sin(newTheta) * radius, 660 + i * -110.0f);
                // Marked dynamic because Update moves these collision shapes every frame.
                collisionInstances[i].IsDynamic = true;
            }

            // Blocks 13 and 14 never move and are left out of the update loops.
            instances[13].Position = new Vector3(30, 0, -780);
            BlockTypeSet(13, BlockType.Two);
            instances[14].Position = new Vector3(-30, 0, -780);
            BlockTypeSet(14, BlockType.Two);

            // Starting at 180 places each block of the second ring opposite its partner in the
            // first ring at the same z, for example block 15 at about 207.7 degrees against block
            // 0.
            theta = 180;
            for (int i = 15; i < 28; i++)
            {
                theta += (360.0f / 13.0f);
                newTheta = theta / 360.0f * MathHelper.TwoPi;
                instances[i].Position = new Vector3((float)Math.Cos(newTheta) * radius,
                    (float)Math.Sin(newTheta) * radius, 660 + (i-15) * -110.0f);
                collisionInstances[i].IsDynamic = true;
            }
            
            base.Reset();
        }

        public override void Update()
        {
            currentTheta += SlowSpeed * Pelravo.Game.BaseGame.ElapsedTimeThisFrameInMs;
            // A single subtraction is enough while one frame adds less than 360 degrees.
            if (currentTheta >= 360.0f)
            {
                currentTheta -= 360.0f;
            }

            float radius = 125.0f;

            float theta = currentTheta;
            float newTheta;
            for (int i = 0; i < 13; i++)
            {
                theta += (360.0f / 13.0f);
                newTheta = theta / 360.0f * MathHelper.TwoPi;
                instances[i].Position = new Vector3((float)Math.Cos(newTheta) * radius,
                    (float)Math.Sin(newTheta) * radius, 660 + i * -110.0f);
            }

            theta = currentTheta + 180.0f;
            for (int i = 15; i < 28; i++)
            {
                theta += (360.0f / 13.0f);
                newTheta = theta / 360.0f * MathHelper.TwoPi;
                instances[i].Position = new Vector3((float)Math.Cos(newTheta) * radius,
                    (float)Math.Sin(newTheta) * radius, 660 + (i - 15) * -110.0f);
            }


            // Collision shapes follow only after every ring position is computed; blocks 13 and 14
            // are skipped.
            for (int i = 0; i < 13; i++)
            {
                collisionInstances[i].Move(instances[i].Position);
            }
            for (int i = 15; i < 28; i++)
            {
                collisionInstances[i].Move(instances[i].Position);
            }

            base.Update();
        }
    }
}
