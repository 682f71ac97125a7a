using System;
using System.IO;
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;

namespace Pelravo.Levels
{
    /// <summary>
    /// Implements Block It! level number 2-4
    /// </summary>
    class W2_L4_TV : ILevel
    {
        /// <summary>
        /// Public Contructor
        /// </summary>
        public W2_L4_TV()
        {
            // numBlocks matches the 45 instances placed in Reset. The extra loop step is used for
            // the start block.
            levelNumber = 7;
            numBlocks = 45;
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "rounded_cube"));
            
            PreTint = new Vector4(0.5f, 0.5f, 0.5f, 1f);
            PostTint = ColorHelper.ConvertColorToVector4(ColorHelper.Orange);

            particleRing = new ParticleRing(100, PostTint);
        }

        /// <summary>
        /// Sets up the various public properties for the level
        /// </summary>
        public override void Initialise()
        {
            // This text and the music, static, skybox and renderer are all set before
            // base.Initialise runs.
            game.AdditionalLoseText = "Dont turn away from the light";
            Sound.Play(SoundFiles.Interference);
            Sound.PlayStatic();
            game.Background = new Background();
            game.SkyCube.SkyCube = Shaders.SkyCube.Blocky;
            game.Renderer = YourGame.BlockyRenderer;

            base.Initialise();
        }

        /// <summary>
        /// Resets the block positions and the players position and velocity.
        /// </summary>
        public override void Reset()
        {
            // The goal sits at the top, at height 900, and is stretched vertically. The blocks
            // spiral down from it.
            goalInstance.Position = new Vector3(0, 900, 0);
            goalInstance.ScaleY = 40.0f;

            // The camera takes the new player position and is then reset, so it does not ease in
            // from the last position.
            game.Player.Position = new Vector3(400, 100, 223);
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();
            float radius = 90f;
            float deg = -145;

            //same as spiral, just reversed. Also distance around the circle is kept constant this time...
            for (int i = 0; i < 46; i++)
            {
                // The angle step is 110 / radius radians, so each step covers an arc of about 110
                // units even as the radius grows by 8. At radius 98 the step is about 64 degrees, and
                // at radius 450 it is about 14 degrees.
                radius += 8; deg += (360.0f / (MathHelper.TwoPi * radius / 110));
                float angle = (deg / 360.0f) * MathHelper.TwoPi;

                // Blocks 0 to 44 drop by 20 units each, from 900 down to 20. The 46th position, at
                // y = 0, is used for the start block.
                if (i < 45)
                    instances[i].Position = new Vector3((float)Math.Cos(angle) * radius, 900 - i * 20, (float)Math.Sin(angle) * radius);
                else
                    startInstance.Position = new Vector3((float)Math.Cos(angle) * radius, 900 - i * 20, (float)Math.Sin(angle) * radius);
            }

            // Called last so the base reset sees the positions set above.
            base.Reset();
        }
    }
}
