/*
 * Sets up a single-player level of 30 round platforms in two tilted rings, one centred on the
 * start point and one on the goal, both turning at the same slow rate. Reset clears the shared
 * angle, tilts ring one by 30 degrees and ring two by -30 degrees about the Z axis, places every
 * platform, flags each collision instance dynamic and gives three platforms per ring the second
 * block type. Update advances the shared angle, rebuilds every position from it, and then moves
 * each collision instance to its drawn position.
 */
using System;
using System.IO;
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Shaders;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
 
namespace Pelravo.Levels
{
    internal class W4_L2_Neon : ILevel
    {
        /// <summary>
        /// Angle in degrees, kept below 360, that Update adds to every platform's base angle.
        /// </summary>
        protected float currentTheta;
        protected Matrix RingOneMatrix;
        protected Matrix RingTwoMatrix;
        /// <summary>
        /// Degrees per millisecond added to currentTheta: 0.0075 gives 7.5 degrees a second, one
        /// full turn in 48 seconds.
        /// </summary>
        protected float SlowSpeed = 0.0075f;

        public W4_L2_Neon()
        {
            levelNumber = 15;
            numBlocks = 30;
            scaleFactor = 1.35f;

            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "round_platform"));
            PreTint = new Vector4(1f, 1f, 0f, 0.45f);
            PostTint = new Vector4(0f, 0f, 0f, 0f);
            particleRing = new ParticleRing(100, new Vector4(1, 1, 0, 1));
        }

        public override void Initialise()
        {
            Sound.Play(SoundFiles.Twilight);
            game.textColour = Color.White;
            game.Background = new NeonBackground();
            game.SkyCube.SkyCube = SkyCube.Neon;
            game.Renderer = YourGame.NeonRenderer;
            base.Initialise();
        }

        public override void Reset()
        {
            goalInstance.Position = new Vector3(0, 0, -225);
            startInstance.Position = new Vector3(0, 0, 225);

            game.Player.Position = new Vector3(0, 100, 225);
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();

            // Rotation about Z lifts the +X side of ring one and lowers its -X side; the point
            // (300, 0, 0) becomes about (259.8, 150, 0) before the ring is shifted to z = 225.
            // Ring two uses the opposite tilt.
            RingOneMatrix = Matrix.CreateRotationZ(30 * MathHelper.Pi / 180);
            RingTwoMatrix = Matrix.CreateRotationZ(-30 * MathHelper.Pi / 180);

            // Starting the angle at zero makes the positions placed here the same ones Update
            // computes before its first step.
            currentTheta = 0;
            float radius = 300;
            float theta = 0;
            float rad;
            // 15 platforms at 24-degree spacing (360 / 15) on radius 300, the first at 24 degrees
            // and the last at 360.
            for (int i = 0; i < 15; i++)
            {
                theta += 24;
                rad = theta / 360f * MathHelper.TwoPi;
                Vector3 pos = new Vector3((float)Math.Cos(rad) * radius, 0, (float)Math.Sin(rad) * radius);
                instances[i].Position = Vector3.Transform(pos, RingOneMatrix) + new Vector3(0, 0, 225);
                // Every collision instance is flagged dynamic; Update moves all 30 of them each
                // frame.
                collisionInstances[i].IsDynamic = true;
            }
            // Indices 0, 5 and 10 are every fifth platform of ring one; 18, 23 and 28 are ring
            // two's local positions 3, 8 and 13.
            BlockTypeSet(0, BlockType.Two);
            BlockTypeSet(5, BlockType.Two);
            BlockTypeSet(10, BlockType.Two);

            theta = 0;
            for (int i = 0; i < 15; i++)
            {
                theta += 24;
                rad = theta / 360f * MathHelper.TwoPi;
                Vector3 pos = new Vector3((float)Math.Cos(rad) * radius, 0, (float)Math.Sin(rad) * radius);
                instances[i + 15].Position = Vector3.Transform(pos, RingTwoMatrix) + new Vector3(0, 0, -225);
                collisionInstances[i + 15].IsDynamic = true;
            }
            BlockTypeSet(18, BlockType.Two);
            BlockTypeSet(23, BlockType.Two);
            BlockTypeSet(28, BlockType.Two);
            base.Reset();
        }

        public override void Update()
        {
            currentTheta += SlowSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            // Subtracting 360 once keeps the angle below 360 as long as a single frame adds less
            // than a full turn.
            if (currentTheta >= 360)
                currentTheta -= 360;
            float radius = 300;
            // Positions are rebuilt from the base angles plus currentTheta instead of being
            // stepped, so platforms stay exactly 24 degrees apart.
            float theta = currentTheta;
            float rad;
            for (int i = 0; i < 15; i++)
            {
                theta += 24;
                rad = theta / 360f * MathHelper.TwoPi;
                Vector3 pos = new Vector3((float)Math.Cos(rad) * radius, 0, (float)Math.Sin(rad) * radius);
                instances[i].Position = Vector3.Transform(pos, RingOneMatrix) + new Vector3(0, 0, 225);
            }

            theta = currentTheta;
            for (int i = 15; i < 30; i++)
            {
                theta += 24;
                rad = theta / 360f * MathHelper.TwoPi;
                Vector3 pos = new Vector3((float)Math.Cos(rad) * radius, 0, (float)Math.Sin(rad) * radius);
                instances[i].Position = Vector3.Transform(pos, RingTwoMatrix) + new Vector3(0, 0, -225);
            }

            // Collision instances are moved in a separate pass after both rings, each to the
            // position just set on its drawn instance.
            for (int i = 0; i < 30; i++)
                collisionInstances[i].Move(instances[i].Position);

            base.Update();
        }
    }
}
