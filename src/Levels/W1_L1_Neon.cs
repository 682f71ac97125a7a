/*
 * Sets up one level made of blocks that share a single model. The constructor fixes the level's
 * numbers and look. Initialise switches the game's music, text colour, background, sky and
 * renderer to this level's before the base class runs. Reset places the goal, the start platform,
 * the player and all 64 blocks, then hands on to the base class. Blocks 0 to 19 form a flat 600 by
 * 400 rectangle at height 0. Blocks 20 to 63 are four 11-block loops, one leaving each corner,
 * that climb 20 per block to 120 and come back down to 20 beside the rectangle.
 */
using System.IO;
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.Graphics;
using Pelravo.Shaders;
using Pelravo.Sounds;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Pelravo.Levels
{
    class W1_L1_Neon : ILevel
    {
        public W1_L1_Neon()
        {
            levelNumber = 1;
            scaleFactor = 1.5f;
            // Reset writes indices 0 to 63 (20 rectangle blocks plus four loops of 11), so this
            // count of 64 covers exactly those.
            numBlocks = 64;
            // The block mesh is loaded from the content directory, with Path.Combine joining the
            // folder and the asset name.
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Helpers.Directories.ContentDirectory, "rounded_cube"));
            PreTint = new Vector4(1, 1, 0, 0.45f);
            PostTint = new Vector4(0, 0, 0, 0);
            particleRing = new ParticleRing(100, new Vector4(1, 1, 0, 1));
        }

        public override void Initialise()
        {
            Sound.Play(SoundFiles.Twilight);
            game.textColour = Color.White;
            game.Background = new NeonBackground();            
            game.SkyCube.SkyCube = SkyCube.Neon;
            game.Renderer = YourGame.NeonRenderer;

            // Base initialisation runs last, after the game-wide settings above have been switched
            // to this level's.
            base.Initialise();
        }

        public override void Reset()
        {
            // Goal and start both lie on the centre line x = 0: start at z 300, block 0 at z 200
            // and goal at z 100, each 100 apart.
            goalInstance.Position = new Vector3(0, 0, 100);
            startInstance.Position = new Vector3(0, 0, 300);
            // The player starts 120 above the start platform. Order matters here: the player is
            // moved first, then its properties go to the camera, and only then is the camera
            // reset.
            game.Player.Position = new Vector3(0, 120, 300);
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();

            // Blocks 0 to 6 run along z = 200 from x -300 to 300 in steps of 100, forming the near
            // edge of the rectangle.
            instances[0].Position = new Vector3(0, 0, 200);
            instances[1].Position = new Vector3(-100, 0, 200);
            instances[2].Position = new Vector3(-200, 0, 200);
            instances[3].Position = new Vector3(-300, 0, 200);
            // The two ends of the near edge, where loops join, get BlockType.Two; each type is set
            // right after the position of the same index.
            BlockTypeSet(3, BlockType.Two);
            instances[4].Position = new Vector3(100, 0, 200);
            instances[5].Position = new Vector3(200, 0, 200);
            instances[6].Position = new Vector3(300, 0, 200);
            BlockTypeSet(6, BlockType.Two);
            // Blocks 7 to 13 mirror the near edge at z = -200; block 7, the centre of that edge,
            // is BlockType.Three.
            instances[7].Position = new Vector3(0, 0, -200);
            BlockTypeSet(7, BlockType.Three);
            instances[8].Position = new Vector3(-100, 0, -200);
            instances[9].Position = new Vector3(-200, 0, -200);
            instances[10].Position = new Vector3(-300, 0, -200);
            instances[11].Position = new Vector3(100, 0, -200);
            instances[12].Position = new Vector3(200, 0, -200);
            instances[13].Position = new Vector3(300, 0, -200);
            // Blocks 14 to 19 close the rectangle's sides at x = 300 and x = -300, z from 100 to
            // -100.
            instances[14].Position = new Vector3(300, 0, 100);
            instances[15].Position = new Vector3(300, 0, 0);
            instances[16].Position = new Vector3(300, 0, -100);
            instances[17].Position = new Vector3(-300, 0, 100);
            instances[18].Position = new Vector3(-300, 0, 0);
            instances[19].Position = new Vector3(-300, 0, -100);
            // Loop from the corner at block 3: out along x to -600, out along z to 500 while
            // reaching height 120, back along x to -300, then back along z to 300 at height 20,
            // beside block 3.
            instances[20].Position = new Vector3(-400, 20, 200);
            instances[21].Position = new Vector3(-500, 40, 200);
            instances[22].Position = new Vector3(-600, 60, 200);
            instances[23].Position = new Vector3(-600, 80, 300);
            instances[24].Position = new Vector3(-600, 100, 400);
            instances[25].Position = new Vector3(-600, 120, 500);
            instances[26].Position = new Vector3(-500, 100, 500);
            instances[27].Position = new Vector3(-400, 80, 500);
            instances[28].Position = new Vector3(-300, 60, 500);
            instances[29].Position = new Vector3(-300, 40, 400);
            instances[30].Position = new Vector3(-300, 20, 300);

            // The same loop mirrored to negative z, starting from the corner at block 10.
            instances[31].Position = new Vector3(-400, 20, -200);
            instances[32].Position = new Vector3(-500, 40, -200);
            instances[33].Position = new Vector3(-600, 60, -200);
            instances[34].Position = new Vector3(-600, 80, -300);
            instances[35].Position = new Vector3(-600, 100, -400);
            instances[36].Position = new Vector3(-600, 120, -500);
            instances[37].Position = new Vector3(-500, 100, -500);
            instances[38].Position = new Vector3(-400, 80, -500);
            instances[39].Position = new Vector3(-300, 60, -500);
            instances[40].Position = new Vector3(-300, 40, -400);
            instances[41].Position = new Vector3(-300, 20, -300);

            // The same loop mirrored to positive x, starting from the corner at block 13.
            instances[42].Position = new Vector3(400, 20, -200);
            instances[43].Position = new Vector3(500, 40, -200);
            instances[44].Position = new Vector3(600, 60, -200);
            instances[45].Position = new Vector3(600, 80, -300);
            instances[46].Position = new Vector3(600, 100, -400);
            instances[47].Position = new Vector3(600, 120, -500);
            instances[48].Position = new Vector3(500, 100, -500);
            instances[49].Position = new Vector3(400, 80, -500);
            instances[50].Position = new Vector3(300, 60, -500);
            instances[51].Position = new Vector3(300, 40, -400);
            instances[52].Position = new Vector3(300, 20, -300);

            // The last loop leaves the corner at block 6 and ends at index 63, the final block.
            instances[53].Position = new Vector3(400, 20, 200);
            instances[54].Position = new Vector3(500, 40, 200);
            instances[55].Position = new Vector3(600, 60, 200);
            instances[56].Position = new Vector3(600, 80, 300);
            instances[57].Position = new Vector3(600, 100, 400);
            instances[58].Position = new Vector3(600, 120, 500);
            instances[59].Position = new Vector3(500, 100, 500);
            instances[60].Position = new Vector3(400, 80, 500);
            instances[61].Position = new Vector3(300, 60, 500);
            instances[62].Position = new Vector3(300, 40, 400);
            instances[63].Position = new Vector3(300, 20, 300);
            // Base reset runs only after the start, the goal, the player and every block have
            // their positions.
            base.Reset();
        }
    }
}
