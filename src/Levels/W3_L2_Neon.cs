/*
 * A level of 24 blocks in 8 rows of three that move along the z axis between z 300 and z -420. In
 * each row the two outer blocks drift toward positive z and the middle block the other way, and
 * each block jumps to the far end once it passes an end. Reset builds the starting grid, and
 * Update moves the blocks and then their collision shapes.
 */
using Pelravo.Game.Backgrounds;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Shaders;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pelravo.Levels
{
    class W3_L2_Neon : ILevel
    {
        /// <summary>
        /// Units per millisecond: 0.1 is 100 units a second, so a block crosses the 720-unit lane
        /// in 7.2 seconds.
        /// </summary>
        protected float SlowSpeed = 0.1f;


        #region Constructor
        public W3_L2_Neon()
            : base()
        {
            levelNumber = 10;
            scaleFactor = 1.5f;
            numBlocks = 24;

            instancedModel = Pelravo.Game.BaseGame.Content.Load<InstancedModel>(System.IO.Path.Combine(Directories.ContentDirectory, "rounded_cube"));


            PreTint = new Vector4(1.0f, 1.0f, 0f, 0.45f);
            PostTint = new Vector4(0f, 0f, 0f, 0f);

            particleRing = new ParticleRing(100, new Vector4(1f, 1f, 0.0f, 1.0f));
        }
        #endregion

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
            // The start sits at the lane's positive end and the goal at its negative end; the
            // player begins 100 units above the start.
            goalInstance.Position = new Vector3(0, 45, -420);
            startInstance.Position = new Vector3(0, 45, 300);

            game.Player.Position = new Vector3(0, 145, 300);
            game.Player.PropagatePlayerPropertiesToCamera();

            game.Player.Camera.Reset();

            // Row i lies at z 300 - 90i, from 300 down to -330. Even rows use x -225, -45 and 135,
            // odd rows are shifted 90 to -135, 45 and 225, so neighbouring rows are staggered.
            for (int i = 0; i < 8; i++)
            {
                if (i % 2 == 0)
                {
                    instances[i * 3].Position = new Vector3(-225, 0, 300 + i * -90.0f);
                    instances[i * 3 + 1].Position = new Vector3(-45, 0, 300 + i * -90.0f);
                    instances[i * 3 + 2].Position = new Vector3(135, 0, 300 + i * -90.0f);
                }
                else
                {
                    instances[i * 3].Position = new Vector3(-135, 0, 300 + i * -90.0f);
                    instances[i * 3 + 1].Position = new Vector3(45, 0, 300 + i * -90.0f);
                    instances[i * 3 + 2].Position = new Vector3(225, 0, 300 + i * -90.0f);
                }
            }

            base.Reset();
        }

        public override void Update()
        {
            for (int i = 0; i < 8; i++)
            {
                // Indices i * 3 and i * 3 + 2 are the outer blocks of row i.
                instances[i * 3].PositionZ += (SlowSpeed * Pelravo.Game.BaseGame.ElapsedTimeThisFrameInMs);
                instances[i * 3 + 2].PositionZ += (SlowSpeed * Pelravo.Game.BaseGame.ElapsedTimeThisFrameInMs);

                // The block is set to -420 exactly, so any distance past 300 in that frame is
                // dropped.
                if (instances[i * 3].PositionZ > 300)
                    instances[i * 3].PositionZ = -420;
                if (instances[i * 3 + 2].PositionZ > 300)
                    instances[i * 3 + 2].PositionZ = -420;
            }

            for (int i = 0; i < 8; i++)
            {
                // The middle block of each row runs the opposite way and wraps from -420 back to
                // 300.
                instances[i * 3 + 1].PositionZ -= (SlowSpeed * Pelravo.Game.BaseGame.ElapsedTimeThisFrameInMs);
                if (instances[i * 3 + 1].PositionZ < -420)
                    instances[i * 3 + 1].PositionZ = 300;
            }

            // Collision shapes are moved only after all rendered positions are final.
            for (int i = 0; i < 24; i++)
                collisionInstances[i].Move(instances[i].Position);

            base.Update();
        }
    }
}
