/*
 * Sets up level 4 as a three-lane grid of 17 platforms. Initialise installs the sketch background,
 * sky and renderer before the shared setup. Reset lays out the blocks and marks some with another
 * BlockType before the shared reset runs.
 */
using System.IO;
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.Helpers;
using Pelravo.Graphics;
using Pelravo.Sounds;
using Pelravo.Shaders;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pelravo.Levels
{
    class W2_L1_Sketch : ILevel
    {
        public W2_L1_Sketch()
        {
            levelNumber = 4;
            scaleFactor = 1.5f;
            // Matches instance indices 0 to 16, which Reset sets.
            numBlocks = 17;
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
            goalInstance.Position = new Vector3(0, -10, -630);
            startInstance.Position = new Vector3(0, -10, 0);

            // Lanes sit at X -90, 0 and 90, with rows every 90 along -Z from -90 to -450. The row
            // at -270 has only the two side blocks.
            instances[0].Position = new Vector3(-90, -10, -90);
            instances[1].Position = new Vector3(0, -10, -90);
            instances[2].Position = new Vector3(90, -10, -90);
            instances[3].Position = new Vector3(-90, -10, -180);
            instances[4].Position = new Vector3(0, -10, -180);
            // The centre blocks of rows -180 and -450 are the ones marked Three.
            BlockTypeSet(4, BlockType.Three);
            instances[5].Position = new Vector3(90, -10, -180);
            instances[6].Position = new Vector3(-90, -10, -270);
            instances[7].Position = new Vector3(90, -10, -270);
            instances[8].Position = new Vector3(-90, -10, -360);
            instances[9].Position = new Vector3(0, -10, -360);
            instances[10].Position = new Vector3(90, -10, -360);
            instances[11].Position = new Vector3(-90, -10, -450);
            instances[12].Position = new Vector3(0, -10, -450);
            BlockTypeSet(12, BlockType.Three);
            instances[13].Position = new Vector3(90, -10, -450);
            // The last row jumps to -720, leaving a 270 gap after -450. The goal at -630 lies
            // inside this gap, 90 short of this row.
            instances[14].Position = new Vector3(-90, -10, -720);
            // In this back row the two side blocks are Two and the centre block is Three.
            BlockTypeSet(14, BlockType.Two);
            instances[15].Position = new Vector3(0, -10, -720);
            BlockTypeSet(15, BlockType.Three);
            instances[16].Position = new Vector3(90, -10, -720);
            BlockTypeSet(16, BlockType.Two);

            base.Reset();
        }
    }
}
