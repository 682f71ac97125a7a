/*
 * Sets up level 9: a straight line of 12 fixed platforms flanked by two lanes of six moving ones.
 * Update slides the left lane toward -Z and the right lane toward +Z, wrapping each between -1215
 * and 45. It then moves their collision shapes to match before the shared update runs.
 */
using System.IO;
using Pelravo.Game;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Shaders;
using Pelravo.Game.Backgrounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Sounds;

namespace Pelravo.Levels
{
    class W3_L1_Sketch : ILevel
    {
        /// <summary>
        /// Units moved per millisecond. At 0.1 that is 100 units a second, so one pass over the
        /// 1260-unit loop takes 12.6 seconds.
        /// </summary>
        protected float SlowSpeed = 0.1f;

        public W3_L1_Sketch()
            : base()
        {
            levelNumber = 9;
            scaleFactor = 1.5f;
            numBlocks = 24;
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "rounded_cube"));

            PreTint = new Vector4(1f, 1f, 1f, 0.5f);
            PostTint = ColorHelper.ConvertColorToVector4(new Color(185, 252, 255));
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
            goalInstance.Position = new Vector3(0, 10, -1170);
            startInstance.Position = new Vector3(0, 10, 0);
            for (int i = 0; i < 12; i++)
                instances[i].Position = new Vector3(0, -10, -90 + i * -90);
            BlockTypeSet(5, BlockType.Three);
            for (int i = 0; i < 6; i++)
                instances[i + 12].Position = new Vector3(-120, 0, 10 + i * -210);
            BlockTypeSet(12, BlockType.Two);
            for (int i = 0; i < 6; i++)
                instances[i + 18].Position = new Vector3(120, 0, 10 + i * -210);
            BlockTypeSet(23, BlockType.Two);
            base.Reset();
        }

        public override void Update()
        {
            for (int i = 12; i < 18; i++)
            {
                instances[i].PositionZ -= SlowSpeed * BaseGame.ElapsedTimeThisFrameInMs;
                if (instances[i].PositionZ < -1215)
                    instances[i].PositionZ = 45;
            }
            for (int i = 18; i < 24; i++)
            {
                instances[i].PositionZ += SlowSpeed * BaseGame.ElapsedTimeThisFrameInMs;
                if (instances[i].PositionZ > 45)
                    instances[i].PositionZ = -1215;
            }
            // Collision copies of the moving blocks are moved to their final positions each frame,
            // including any wrap.
            for (int i = 12; i < 24; i++)
                collisionInstances[i].Move(instances[i].Position);


            base.Update();
        }
    }
}
