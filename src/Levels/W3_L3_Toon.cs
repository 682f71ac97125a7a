/*
 * Drives one level whose 25 rounded-cube blocks form five diagonal rows of five that drift along
 * +X and +Z and wrap back behind the last row. Initialise installs the toon background, sky and
 * renderer. Reset places the pads, the player and the blocks. Update moves the blocks each frame
 * and then moves the collision boxes to match. Every method assumes block k of row j is
 * instances[j * 5 + k].
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

using Pelravo.Game;
using Pelravo.Graphics;
using Pelravo.Sounds;
using Pelravo.Helpers;
using Pelravo.Game.Backgrounds;
using Pelravo.Shaders;
using System.IO;

namespace Pelravo.Levels
{
    class W3_L3_Toon : ILevel
    {
        #region Fields

        /// <summary>
        /// Update multiplies this by 0.5 and by frame time in ms, so 0.1 gives 0.05 units per ms,
        /// or 50 per second, on both X and Z.
        /// </summary>
        protected float SlowSpeed = 0.1f;

        #endregion
        public W3_L3_Toon()
        {
            //set level properties
            levelNumber = 11;
            scaleFactor = 1.5f;
            // Must stay 25 to match the five-by-five indexing used in Reset and Update.
            numBlocks = 25;

            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "rounded_cube"));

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
            goalInstance.Position = new Vector3(-450, 175, -450);
            startInstance.Position = new Vector3(225, 175, 225);
            // The player starts 100 units above the start pad facing pi/4 about Y, and
            // resetRotation gets the same value so later player resets keep that heading.
            game.Player.Position = new Vector3(225, 275, 225);
            game.Player.rotation.Y = (float)Math.PI / 4;
            game.Player.resetRotation.Y = (float)Math.PI / 4;
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();

            // Rows step by -150 on X and Z; e.g. for j = 2, block 0 lands at (160 - 300, 130, 440
            // - 300) = (-140, 130, 140).
            for (int j = 0; j < 5; j++)
            {
                // Even and odd rows swap heights 130 and 100, giving a high/low checkerboard.
                if (j % 2 == 0)
                {
                    instances[j * 5].Position = new Vector3(160 + j * -150, 130, 440 + j * -150);
                    instances[j * 5 + 1].Position = new Vector3(210 + j * -150, 100, 350 + j * -150);
                    instances[j * 5 + 2].Position = new Vector3(300 + j * -150, 130, 300 + j * -150);
                    instances[j * 5 + 3].Position = new Vector3(350 + j * -150, 100, 210 + j * -150);
                    instances[j * 5 + 4].Position = new Vector3(440 + j * -150, 130, 160 + j * -150);
                }
                else
                {
                    instances[j * 5].Position = new Vector3(160 + j * -150, 100, 440 + j * -150);
                    instances[j * 5 + 1].Position = new Vector3(210 + j * -150, 130, 350 + j * -150);
                    instances[j * 5 + 2].Position = new Vector3(300 + j * -150, 100, 300 + j * -150);
                    instances[j * 5 + 3].Position = new Vector3(350 + j * -150, 130, 210 + j * -150);
                    instances[j * 5 + 4].Position = new Vector3(440 + j * -150, 100, 160 + j * -150);
                }
            }


            base.Reset();
        }

        public override void Update()
        {
            for (int i = 0; i < 5; i++)
            {
                // Equal steps on X and Z keep each block on its own diagonal line, since its X
                // minus Z stays fixed.
                instances[i * 5].PositionZ += SlowSpeed * 0.5f * BaseGame.ElapsedTimeThisFrameInMs;
                instances[i * 5 + 1].PositionZ += SlowSpeed * 0.5f * BaseGame.ElapsedTimeThisFrameInMs;
                instances[i * 5 + 2].PositionZ += SlowSpeed * 0.5f * BaseGame.ElapsedTimeThisFrameInMs;
                instances[i * 5 + 3].PositionZ += SlowSpeed * 0.5f * BaseGame.ElapsedTimeThisFrameInMs;
                instances[i * 5 + 4].PositionZ += SlowSpeed * 0.5f * BaseGame.ElapsedTimeThisFrameInMs;

                instances[i * 5].PositionX += SlowSpeed * 0.5f * BaseGame.ElapsedTimeThisFrameInMs;
                instances[i * 5 + 1].PositionX += SlowSpeed * 0.5f * BaseGame.ElapsedTimeThisFrameInMs;
                instances[i * 5 + 2].PositionX += SlowSpeed * 0.5f * BaseGame.ElapsedTimeThisFrameInMs;
                instances[i * 5 + 3].PositionX += SlowSpeed * 0.5f * BaseGame.ElapsedTimeThisFrameInMs;
                instances[i * 5 + 4].PositionX += SlowSpeed * 0.5f * BaseGame.ElapsedTimeThisFrameInMs;

                // Each threshold is that block's row-0 start X; past it, the block jumps 750 back
                // on X and Z (five rows at 150), one spacing behind row 4, e.g. 160 - 750 = -590
                // and 440 - 750 = -310, while Y is kept.
                if (instances[i * 5].PositionX > 160)
                {
                    instances[i * 5].PositionX = -590;
                    instances[i * 5].PositionZ = -310;
                }
                if (instances[i * 5 + 1].PositionX > 210)
                {
                    instances[i * 5 + 1].PositionX = -540;
                    instances[i * 5 + 1].PositionZ = -400;
                }
                if (instances[i * 5 + 2].PositionX > 300)
                {
                    // The middle block re-enters at the goal pad's X and Z.
                    instances[i * 5 + 2].PositionX = -450;
                    instances[i * 5 + 2].PositionZ = -450;
                }
                if (instances[i * 5 + 3].PositionX > 350)
                {
                    instances[i * 5 + 3].PositionX = -400;
                    instances[i * 5 + 3].PositionZ = -540;
                }
                if (instances[i * 5 + 4].PositionX > 440)
                {
                    instances[i * 5 + 4].PositionX = -310;
                    instances[i * 5 + 4].PositionZ = -590;
                }
            }


            // Runs after the moves so the collision boxes match this frame's block positions.
            for (int i = 0; i < 25; i++)
            {
                collisionInstances[i].Move(instances[i].Position);
            }

            base.Update();
        }
    }
}
