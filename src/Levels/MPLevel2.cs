/*
 * Builds a two-player level of 20 round platforms in two rings that turn in opposite directions
 * around the origin. The constructor loads the model and allocates one angle slot per platform.
 * Reset places both players over opposite corners, then places every platform and records its
 * starting angle in degrees. Update then advances those stored angles by elapsed time and moves
 * each drawn instance and its collision instance to the new point, so Reset has to run before
 * Update.
 */
using System;
using System.IO;
using Pelravo.Game;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Pelravo.Game.Backgrounds;
using Pelravo.Helpers;
using Pelravo.Shaders;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
 
namespace Pelravo.Levels
{
    internal class MPLevel2 : MultiPlayerLevel
    {
        protected float RevolutionSpeed;
        /// <summary>
        /// Current angle in degrees for instances 14 to 19, indexed from zero; OuterRing does the
        /// same for instances 0 to 13.
        /// </summary>
        protected float[] InnerRing;
        protected float[] OuterRing;

        protected readonly float RevolutionsPerSecond = 0.05f;

        public MPLevel2()
        {
            numBlocks = 20;
            scaleFactor = 1.5f;

            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "round_platform"));
            PreTint = new Vector4(0.5f, 0.5f, 0.5f, 1f);
            PostTint = new Vector4(0.6f, 0.85f, 0.91f, 1f);
            PostTintTwo = new Vector4(1f, 0.5f, 0.75f, 1f);
            particleRing = new ParticleRing(100, PostTint);
            particleRing2 = new ParticleRing(100, PostTintTwo);

            // Degrees per millisecond: 360 × 0.05 / 1000 = 0.018, so each ring completes a full
            // turn in 20 seconds.
            RevolutionSpeed = 360f * RevolutionsPerSecond / 1000f;
            InnerRing = new float[6];
            OuterRing = new float[14];
        }

        public override void Initialise()
        {
            Sound.Play(SoundFiles.Metropolis);
            game.Background = new MultiplayerToonBackground();
            game.SkyCube.SkyCube = SkyCube.Toon;
            game.Renderer = YourGame.ToonRenderer;
            base.Initialise();
        }

        public override void Reset()
        {
            // Goal and start sit over opposite corners at height 170, level with the inner ring,
            // and each player is placed 120 units above one of them.
            goalInstance.Position = new Vector3(-190, 170, -190);
            startInstance.Position = new Vector3(190, 170, 190);

            ((MultiPlayerGame)game).player.Position = new Vector3(190, 290, 190);
            ((MultiPlayerGame)game).player.resetPosition = new Vector3(190, 290, 190);
            ((MultiPlayerGame)game).player.rotation.Y = 1;
            ((MultiPlayerGame)game).player.resetRotation.Y = 1;
            ((MultiPlayerGame)game).player.PropagatePlayerPropertiesToCamera();
            ((MultiPlayerGame)game).player.Camera.Reset();

            ((MultiPlayerGame)game).player2.Position = new Vector3(-190, 290, -190);
            ((MultiPlayerGame)game).player2.resetPosition = new Vector3(-190, 290, -190);
            ((MultiPlayerGame)game).player2.rotation.Y = 4.141593f;
            ((MultiPlayerGame)game).player2.resetRotation.Y = 4.141593f;
            ((MultiPlayerGame)game).player2.PropagatePlayerPropertiesToCamera();
            ((MultiPlayerGame)game).player2.Camera.Reset();

            // Outer ring: 14 platforms at radius 320 and height 20, spaced 25.714285 degrees (360
            // / 14), so the first sits at about 25.7 degrees and the last at 360. Angles are kept
            // in degrees and converted to radians only to compute a position.
            float radius = 320;
            float theta = 0;
            float rad;
            for (int i = 0; i < 14; i++)
            {
                theta += 25.714285f;
                rad = theta / 360f * MathHelper.TwoPi;
                instances[i].Position = new Vector3((float)Math.Cos(rad) * radius, 20, (float)Math.Sin(rad) * radius);
                OuterRing[i] = theta;
            }

            // Inner ring: 6 platforms at radius 180 and height 170, 60 degrees apart, in instances
            // 14 to 19, so the two rings together fill all 20 blocks.
            radius = 180;
            theta = 0;
            for (int i = 14; i < 20; i++)
            {
                theta += 60;
                rad = theta / 360f * MathHelper.TwoPi;
                instances[i].Position = new Vector3((float)Math.Cos(rad) * radius, 170, (float)Math.Sin(rad) * radius);
                InnerRing[i - 14] = theta;
            }
            base.Reset();
        }

        public override void Update()
        {
            // Inner angles grow and outer angles shrink by the same step, so the rings turn
            // opposite ways; at 16 ms per frame each moves 0.288 degrees.
            float radius = 180;
            for (int i = 14; i < 20; i++)
            {
                InnerRing[i - 14] += RevolutionSpeed * BaseGame.ElapsedTimeThisFrameInMs;
                float rad = InnerRing[i - 14] / 360f * MathHelper.TwoPi;
                Vector3 pos = new Vector3((float)Math.Cos(rad) * radius, 170, (float)Math.Sin(rad) * radius);
                instances[i].Position = pos;
                // Moving the collision instance to the same point keeps what players stand on in
                // step with what is drawn.
                collisionInstances[i].Move(pos);
            }
            radius = 320;
            for (int i = 0; i < 14; i++)
            {
                OuterRing[i] -= RevolutionSpeed * BaseGame.ElapsedTimeThisFrameInMs;
                float rad = OuterRing[i] / 360f * MathHelper.TwoPi;
                Vector3 pos = new Vector3((float)Math.Cos(rad) * radius, 20, (float)Math.Sin(rad) * radius);
                instances[i].Position = pos;
                collisionInstances[i].Move(pos);
            }
            base.Update();
        }
    }
}
