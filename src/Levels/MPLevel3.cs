/*
 * Sets up a two-player level of 30 rounded blocks laid out in two arched paths between a start
 * block and a goal block. The constructor fixes the scale, block count, model, tints and one
 * particle ring per player colour. Initialise starts the level's sounds and switches the game to
 * the blocky sky and renderer before the base setup runs. Reset places the goal, the start, both
 * players and every block, then hands over to the base reset.
 */
using System.IO;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.GameScreens;
using Pelravo.Sounds;
using Pelravo.Shaders;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pelravo.Levels
{
    class MPLevel3 : MultiPlayerLevel
    {
        public MPLevel3() : base()
        {            
            scaleFactor = 1.5f;
            
            // This must match the 30 positions that Reset assigns, at indices 0 to 29.
            numBlocks = 30;

            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "rounded_cube"));

            PreTint = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
            PostTint = new Vector4(0.6f, 0.85f, 0.91f, 1.0f);
            PostTintTwo = new Vector4(1.0f, 0.5f, 0.75f, 1.0f);

            // Each ring takes one of the two post tints, so the two players' effects differ in
            // colour.
            particleRing = new ParticleRing(100, PostTint);
            particleRing2 = new ParticleRing(100, PostTintTwo);
        }

        public override void Initialise()
        {                   
            Sound.Play(SoundFiles.Interference);
            Sound.PlayStatic();

            // A plain Background is set here in place of an animated one.
            game.Background = new Background();
            game.SkyCube.SkyCube = SkyCube.Blocky;
            game.Renderer = YourGame.BlockyRenderer;

            // The base setup runs last, after the game's background, sky and renderer have been
            // chosen.
            base.Initialise();
        }

        public override void Reset()
        {
            // The start and goal lie 1120 apart along x, at the same height and at z 70. The
            // players are placed 120 above them: player one over the start and player two over the
            // goal, so they begin at opposite ends.
            goalInstance.Position = new Vector3(1050.0f, 120.0f, 70.0f);
            startInstance.Position = new Vector3(-70.0f, 120.0f, 70.0f);
            
            (game as MultiPlayerGame).player.Position = new Vector3(-70.0f, 240.0f, 70.0f);
            (game as MultiPlayerGame).player.resetPosition = new Vector3(-70.0f, 240.0f, 70.0f);
            (game as MultiPlayerGame).player.PropagatePlayerPropertiesToCamera();
            (game as MultiPlayerGame).player.Camera.Reset();
            (game as MultiPlayerGame).player.PropagatePlayerPropertiesToCamera();
            (game as MultiPlayerGame).player.Camera.Reset();

            (game as MultiPlayerGame).player2.Position = new Vector3(1050.0f, 240.0f, 70.0f);
            (game as MultiPlayerGame).player2.resetPosition = new Vector3(1050.0f, 240.0f, 70.0f);
            (game as MultiPlayerGame).player2.PropagatePlayerPropertiesToCamera();
            (game as MultiPlayerGame).player2.Camera.Reset();            

            // Blocks 0 to 13 form an arc on the negative z side, from near the start to near the
            // goal. Heights drop from 120 in steps of 40 to 0, with a raised block at x 490, z
            // -490. Neighbouring blocks differ by 70 in both x and z.
            instances[0].Position = new Vector3(70.0f, 120.0f, -70.0f);            
            instances[1].Position = new Vector3(140.0f, 80.0f, -140.0f);
            instances[2].Position = new Vector3(210.0f, 40.0f, -210.0f);
            instances[3].Position = new Vector3(280.0f, 0.0f, -280.0f);
            instances[4].Position = new Vector3(350.0f, 0.0f, -350.0f);
            instances[5].Position = new Vector3(420.0f, 0.0f, -420.0f);
            instances[6].Position = new Vector3(490.0f, 40.0f, -490.0f);
            instances[7].Position = new Vector3(560.0f, 0.0f, -420.0f);
            instances[8].Position = new Vector3(630.0f, 0.0f, -350.0f);
            instances[9].Position = new Vector3(700.0f, 0.0f, -280.0f);
            instances[10].Position = new Vector3(770.0f, 0.0f, -210.0f);
            instances[11].Position = new Vector3(840.0f, 40.0f, -140.0f);
            instances[12].Position = new Vector3(910.0f, 80.0f, -70.0f);
            instances[13].Position = new Vector3(980.0f, 120.0f, 0.0f);
            // Blocks 14 and 29 flank the start at z 0 and z 140. Blocks 13 and 15 flank the goal
            // in the same way.
            instances[14].Position = new Vector3(0.0f, 120.0f, 0.0f);
            // Blocks 15 to 28 mirror the first arc across the plane z = 70; for example, block 0
            // at z -70 pairs with block 28 at z 210. That plane is where the start, the goal and
            // both players sit.
            instances[15].Position = new Vector3(980.0f, 120.0f, 140.0f);
            instances[16].Position = new Vector3(910.0f, 80.0f, 210.0f);
            instances[17].Position = new Vector3(840.0f, 40.0f, 280.0f);
            instances[18].Position = new Vector3(770.0f, 0.0f, 350.0f);
            instances[19].Position = new Vector3(700.0f, 0.0f, 420.0f);
            instances[20].Position = new Vector3(630.0f, 0.0f, 490.0f);
            instances[21].Position = new Vector3(560.0f, 0.0f, 560.0f);
            instances[22].Position = new Vector3(490.0f, 40.0f, 630.0f);
            instances[23].Position = new Vector3(420.0f, 0.0f, 560.0f);
            instances[24].Position = new Vector3(350.0f, 0.0f, 490.0f);
            instances[25].Position = new Vector3(280.0f, 0.0f, 420.0f);
            instances[26].Position = new Vector3(210.0f, 40.0f, 350.0f);
            instances[27].Position = new Vector3(140.0f, 80.0f, 280.0f);
            instances[28].Position = new Vector3(70.0f, 120.0f, 210.0f);
            instances[29].Position = new Vector3(0.0f, 120.0f, 140.0f);

            // The base reset runs only after every position has been set.
            base.Reset();
        }
    }
}
