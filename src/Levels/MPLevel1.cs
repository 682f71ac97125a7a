/*
 * Sets up and animates a two-player level whose blocks sit in a square ring around a raised centre
 * block, with four more blocks orbiting the centre. The constructor loads the shared rounded-cube
 * model and the tints. Initialise sets the neon sound, background, sky and renderer before the
 * base setup runs. Reset places the goal, start, both players and every block and seeds the orbit
 * angles. Update then advances those angles each frame and moves the matching collision instances
 * with the drawn blocks.
 */
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Shaders;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.IO;

namespace Pelravo.Levels
{
   internal class MPLevel1 : MultiPlayerLevel
   {
      //User defined constants
      protected float RevolutionSpeed;
      /// <summary>
      /// Current angle in degrees of each orbiting block (instances 21–24); it keeps growing and is
      /// never wrapped.
      /// </summary>
      protected float[] InnerRing;
      /// <summary>
      /// One full turn every 20 seconds.
      /// </summary>
      protected readonly float RevolutionsPerSecond = 0.05f;

      public MPLevel1()
      {
         //Define which level we are using
         this.numBlocks = 25;
         this.scaleFactor = 1.5f;
         this.instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "rounded_cube"));

         this.PreTint = new Vector4(1.0f, 1.0f, 0.0f, 0.45f);
         this.PostTint = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
         this.PostTintTwo = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
         this.particleRing = new ParticleRing(100, this.PostTint);
         this.particleRing2 = new ParticleRing(100, this.PostTintTwo);
         // Degrees per millisecond: 360 * 0.05 / 1000 = 0.018, so a 16 ms frame turns the blocks
         // about 0.29 degrees.
         this.RevolutionSpeed = (360 * RevolutionsPerSecond) / 1000;
         this.InnerRing = new float[4];
      }

      public override void Initialise()
      {
         // These settings come before base.Initialise, so they are already in place when the base
         // setup runs.
         Sound.Play(SoundFiles.Twilight);
         game.textColour = Color.White;
         game.Background = new NeonBackground();
         game.SkyCube.SkyCube = SkyCube.Neon;
         game.Renderer = YourGame.NeonRenderer;

         base.Initialise();
      }

      public override void Reset()
      {
         // Goal and start sit at opposite ends of the z axis. Player two starts at the goal end,
         // turned by pi around Y to face player one.
         this.goalInstance.Position = new Vector3(0.0f, 0.0f, -400.0f);
         this.startInstance.Position = new Vector3(0.0f, 0.0f, 400.0f);
         ((MultiPlayerGame)this.game).player.Position = new Vector3(0.0f, 120.0f, 400.0f);
         ((MultiPlayerGame)this.game).player.resetPosition = new Vector3(0.0f, 120.0f, 400.0f);
         ((MultiPlayerGame)this.game).player.PropagatePlayerPropertiesToCamera();
         ((MultiPlayerGame)this.game).player.Camera.Reset();
         ((MultiPlayerGame)this.game).player2.Position = new Vector3(0.0f, 120.0f, -400.0f);
         ((MultiPlayerGame)this.game).player2.resetPosition = new Vector3(0.0f, 120.0f, -400.0f);
         ((MultiPlayerGame)this.game).player2.rotation.Y = MathHelper.Pi;
         ((MultiPlayerGame)this.game).player2.resetRotation.Y = MathHelper.Pi;
         ((MultiPlayerGame)this.game).player2.PropagatePlayerPropertiesToCamera();
         ((MultiPlayerGame)this.game).player2.Camera.Reset();
         // Blocks 0–19 form four rows of five at distance 300 from the centre, one row per side,
         // leaving the corners empty; block 20 is the raised centre piece.
         this.instances[0].Position = new Vector3(200.0f, 0.0f, -300.0f);
         this.instances[1].Position = new Vector3(100.0f, 0.0f, -300.0f);
         this.instances[2].Position = new Vector3(0.0f, 0.0f, -300.0f);
         this.instances[3].Position = new Vector3(-100.0f, 0.0f, -300.0f);
         this.instances[4].Position = new Vector3(-200.0f, 0.0f, -300.0f);

         this.instances[5].Position = new Vector3(300.0f, 0.0f, -200.0f);
         this.instances[6].Position = new Vector3(300.0f, 0.0f, -100.0f);
         this.instances[7].Position = new Vector3(300.0f, 0.0f, 0.0f);
         this.instances[8].Position = new Vector3(300.0f, 0.0f, 100.0f);
         this.instances[9].Position = new Vector3(300.0f, 0.0f, 200.0f);

         this.instances[10].Position = new Vector3(-300.0f, 0.0f, -200.0f);
         this.instances[11].Position = new Vector3(-300.0f, 0.0f, -100.0f);
         this.instances[12].Position = new Vector3(-300.0f, 0.0f, 0.0f);
         this.instances[13].Position = new Vector3(-300.0f, 0.0f, 100.0f);
         this.instances[14].Position = new Vector3(-300.0f, 0.0f, 200.0f);

         this.instances[15].Position = new Vector3(200.0f, 0.0f, 300.0f);
         this.instances[16].Position = new Vector3(100.0f, 0.0f, 300.0f);
         this.instances[17].Position = new Vector3(0.0f, 0.0f, 300.0f);
         this.instances[18].Position = new Vector3(-100.0f, 0.0f, 300.0f);
         this.instances[19].Position = new Vector3(-200.0f, 0.0f, 300.0f);

         this.instances[20].Position = new Vector3(0.0f, 50.0f, 0.0f);

         // Blocks 21–24 start on a circle of radius 100 at y -20. degrees is incremented before
         // use, so the starting angles are 90, 180, 270 and 360; at 90 degrees, block 21 lands at
         // about (0, -20, 100).
         float buttonOffset = 100.0f;
         float degrees = 0.0f;

         for (int a = 0; a < 4; a++)
         {
            degrees += 90;
            InnerRing[a] = degrees;
            float radians = (degrees / 360) * MathHelper.TwoPi;
            this.instances[a + 21].Position = new Vector3((float)Math.Cos(radians) * buttonOffset, -20.0f, (float)Math.Sin(radians) * buttonOffset);
         }
         // The base reset runs last, after every position here has been set.
         base.Reset();
      }

      public override void Update()
      {
         float buttonOffset = 100.0f;
         Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
         float radians;

         for (int a = 0; a < 4; a++)
         {
            // The angle grows with elapsed time, so the orbit speed does not depend on frame rate.
            // The collision instance moves to the same position, so collisions follow the drawn
            // block.
            InnerRing[a] += RevolutionSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            radians = (InnerRing[a] / 360) * MathHelper.TwoPi;
            position = new Vector3((float)Math.Cos(radians) * buttonOffset, -20.0f, (float)Math.Sin(radians) * buttonOffset);
            this.instances[a + 21].Position = position;
            this.collisionInstances[a + 21].Move(position);
         }

         base.Update();
      }
   }
}
