/*
 * Lays out 61 blocks on four concentric rings around the origin: 6, 12, 18 and 25 blocks at radii
 * 100, 200, 300 and 400. The second and third rings turn in opposite directions every frame. Reset
 * places every block and records the starting angles of the two moving rings, in degrees, in
 * InnerRing and OuterRing. Update advances those angles by elapsed time and moves both the drawn
 * instance and its collision instance to the new point. The goal sits off to one side at z -500.
 */
using System;
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Shaders;

namespace Pelravo.Levels
{
    class W2_L2_Neon : ILevel
    {
        protected float RevolutionSpeed;
        /// <summary>
        /// Current angles in degrees for blocks 6..17 and 18..35, indexed by block index minus the
        /// ring's first index.
        /// </summary>
        protected float[] InnerRing;
        protected float[] OuterRing;

        protected readonly float RevolutionsPerSecond = 0.05f;

        #region Constructors
        public W2_L2_Neon()
        {
            levelNumber = 5;
            numBlocks = 61;
            instancedModel = BaseGame.Content.Load<InstancedModel>(System.IO.Path.Combine(Directories.ContentDirectory, "rounded_cube"));
            PreTint = new Vector4(1, 1, 0, 0.45f);
            PostTint = new Vector4(0, 0, 0, 0);
            particleRing = new ParticleRing(100, new Vector4(1, 1, 0, 1));
            // Degrees per millisecond: 360 * 0.05 / 1000 = 0.018, which is one full turn every 20
            // seconds.
            RevolutionSpeed = 360 * RevolutionsPerSecond / 1000;
            InnerRing = new float[12];
            OuterRing = new float[18];
        }
        #endregion

        #region Public Methods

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
            goalInstance.Position = new Vector3(0, 0, -500);
            float ringRadius = 100;
            float angleDegrees = 0;
            float angleRadians;
            // Each ring steps its angle before placing a block, so the first block sits one step
            // past 0 degrees and the last at 360. The innermost ring uses 60-degree steps.
            for (int i = 0; i < 6; i++)
            {
                angleDegrees += 360 / 6;
                angleRadians = angleDegrees / 360 * MathHelper.TwoPi;
                instances[i].Position = new Vector3((float)Math.Cos(angleRadians) * ringRadius, 0, (float)Math.Sin(angleRadians) * ringRadius);
            }
            angleDegrees = 0;
            ringRadius = 200;
            for (int i = 6; i < 18; i++)
            {
                angleDegrees += 360f / 12;

                angleRadians = angleDegrees / 360 * MathHelper.TwoPi;
                instances[i].Position = new Vector3((float)Math.Cos(angleRadians) * ringRadius, 0, (float)Math.Sin(angleRadians) * ringRadius);
                InnerRing[i - 6] = angleDegrees;

            }
            angleDegrees = 0;
            ringRadius = 300;
            for (int i = 18; i < 36; i++)
            {
                angleDegrees += 360 / 18;

                angleRadians = angleDegrees / 360 * MathHelper.TwoPi;
                instances[i].Position = new Vector3((float)Math.Cos(angleRadians) * ringRadius, 0, (float)Math.Sin(angleRadians) * ringRadius);
                OuterRing[i - 18] = angleDegrees;

            }
            angleDegrees = 0;
            ringRadius = 400;
            for (int i = 36; i < 61; i++)
            {
                angleDegrees += 360f / 25;

                angleRadians = angleDegrees / 360 * MathHelper.TwoPi;
                instances[i].Position = new Vector3((float)Math.Cos(angleRadians) * ringRadius, 0, (float)Math.Sin(angleRadians) * ringRadius);
            }


            base.Reset();
        }

        public override void Update()
        {
            float ringRadius = 200;
            float angleRadians;
            for (int i = 6; i < 18; i++)
            {
                InnerRing[i - 6] += RevolutionSpeed * BaseGame.ElapsedTimeThisFrameInMs;
                angleRadians = InnerRing[i - 6] / 360 * MathHelper.TwoPi;
                Vector3 newPosition = new Vector3((float)Math.Cos(angleRadians) * ringRadius, 0, (float)Math.Sin(angleRadians) * ringRadius);
                instances[i].Position = newPosition;
                // Moves the collision volume with the block so hits register where the block is
                // drawn.
                collisionInstances[i].Move(newPosition);
            }
            ringRadius = 300;
            for (int i = 18; i < 36; i++)
            {
                // Subtracting turns this ring the opposite way to the inner moving ring, at the
                // same angular speed.
                OuterRing[i - 18] -= RevolutionSpeed * BaseGame.ElapsedTimeThisFrameInMs;

                angleRadians = OuterRing[i - 18] / 360 * MathHelper.TwoPi;
                Vector3 newPosition = new Vector3((float)Math.Cos(angleRadians) * ringRadius, 0, (float)Math.Sin(angleRadians) * ringRadius);
                instances[i].Position = newPosition;
                collisionInstances[i].Move(newPosition);
            }
            base.Update();
        }
        #endregion
    }
}
