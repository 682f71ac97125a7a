/*
 * Level 12 puts its 25 blocks on a circle of radius 600 that turns slowly about the vertical axis,
 * with the start and goal blocks fixed on opposite sides inside it. Reset lays out the circle at
 * angle zero and marks the block boxes dynamic. Update advances the angle with frame time,
 * recomputes every position and moves the collision boxes to follow before the base update runs.
 */
using System;
using System.IO;
using Pelravo.Game;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;

namespace Pelravo.Levels
{
    class W3_L4_TV : ILevel
    {
        protected float currentTheta = 0f; // Theta derived from speed
        /// <summary>
        /// Degrees per millisecond: a 16 ms frame turns 0.16 degrees, and a full turn takes 36
        /// seconds.
        /// </summary>
        protected float SlowSpeed = 0.01f; // Theta achieved in ms

        public W3_L4_TV()
        {
            levelNumber = 12;
            numBlocks = 25;
            scaleFactor = 1.5f;
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "rounded_cube"));
            PreTint = new Vector4(0.5f, 0.5f, 0.5f, 1f);
            PostTint = ColorHelper.ConvertColorToVector4(ColorHelper.Orange);
            particleRing = new ParticleRing(100, PostTint);
        }

        public override void Initialise()
        {
            game.AdditionalLoseText = "Dont turn away from the light";
            Sound.Play(SoundFiles.Interference);
            Sound.PlayStatic();
            game.Background = new Pelravo.Game.Backgrounds.Background();
            game.SkyCube.SkyCube = Shaders.SkyCube.Blocky;
            game.Renderer = YourGame.BlockyRenderer;
            // Game settings change before base.Initialise, which builds the blocks and calls
            // Reset.
            base.Initialise();
        }

        public override void Reset()
        {
            goalInstance.Position = new Vector3(-480, 30, 0);
            startInstance.Position = new Vector3(480, 30, 0);

            // The player starts 100 units above the start block.
            game.Player.Position = new Vector3(480, 130, 0);
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();

            currentTheta = 0f;

            float radius = 600f;
            float theta = 0f;
            float theta2 = 0f;

            // Block i sits at (i + 1) × 14.4 degrees, so the last one lands on 360. Its height is
            // 70 × sin((i + 1) × π/4), which repeats every 8 blocks: 49.5, 70, 49.5, 0, -49.5, and
            // so on.
            for (int i = 0; i < 25; i++)
            {
                theta += 360f / 25f;
                float thetaRad = theta / 360 * (2 * (float)Math.PI);

                theta2 += (float)(Math.PI) / 4f;

                instances[i].Position = new Vector3((float)Math.Cos(thetaRad) * radius, (float)Math.Sin(theta2) * 70f,
                    (float)Math.Sin(thetaRad) * radius);

                // Only the block boxes are marked dynamic, since Update moves them every frame.
                collisionInstances[i].IsDynamic = true;
            }

            // base.Reset has to come after the positioning, because it moves each box to its
            // block's position.
            base.Reset();
        }

        public override void Update()
        {
            currentTheta += SlowSpeed*BaseGame.ElapsedTimeThisFrameInMs;

            // Keeps the angle from growing without bound; cos and sin give the same positions
            // either way.
            if (currentTheta >= 360f)
            {
                currentTheta -= 360f;
            }

            float radius = 600f;
            float theta = currentTheta;
            float theta2 = 0f;

            for (int i = 0; i < 25; i++)
            {
                theta += 360f / 25f;
                float thetaRad = theta / 360 * (2 * (float)Math.PI);

                // Heights come from theta2, which does not depend on currentTheta, so each block
                // keeps its height as the ring turns.
                theta2 += (float)(Math.PI) / 4f;

                instances[i].Position = new Vector3((float)Math.Cos(thetaRad) * radius, (float)Math.Sin(theta2) * 70f,
                    (float)Math.Sin(thetaRad) * radius);
            }

            // Boxes move only after every position is set, and then base.Update refreshes the
            // shadows and the particle ring.
            for (int i = 0; i < 25; i++)
            {
                collisionInstances[i].Move(instances[i].Position);
            }

            base.Update();
        }
    }
}
