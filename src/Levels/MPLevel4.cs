/*
 * Lays out a two-player arena that is mirrored front to back. Player one and the start pad sit at
 * z = 450, and player two and the goal pad sit at z = -450. A centre block and two mirrored
 * clusters of eleven blocks fill the space between them. Initialise picks the sketch music,
 * backdrop, sky and renderer before the base initialisation runs, and Reset places everything
 * before calling the base Reset.
 */
using System;
using Microsoft.Xna.Framework;
using Pelravo.Graphics; using Pelravo.Game; using Pelravo.Game.Backgrounds; using Pelravo.Sounds; using Pelravo.Shaders; using Pelravo.GameScreens;

namespace Pelravo.Levels
{
    class MPLevel4 : MultiPlayerLevel
    {
        public MPLevel4()
        {
            // There are 23 blocks: the centre block at index 0 and eleven per half at indices 1–11
            // and 12–22, all placed in Reset.
            numBlocks = 23;
            scaleFactor = 1.5f;
            instancedModel = BaseGame.Content.Load<InstancedModel>(System.IO.Path.Combine(Helpers.Directories.ContentDirectory, "rounded_cube"));
            PreTint = new Vector4(1f, 1f, 1f, 0.5f);
            PostTint = new Vector4(.6f, .85f, 0.91f, 0.75f);
            PostTintTwo = new Vector4(1f, .5f, 0.75f, 0.75f);
            // Each ring gets its own post tint, so the two rings draw in different colours.
            particleRing = new ParticleRing(100, PostTint);
            particleRing2 = new ParticleRing(100, PostTintTwo);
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
            goalInstance.Position = new Vector3(0, 10, -450);
            startInstance.Position = new Vector3(0, 10, 450);

            ((MultiPlayerGame)game).player.Position = new Vector3(0f, 120, 450f);
            ((MultiPlayerGame)game).player.resetPosition = new Vector3(0f, 120, 450f);
            ((MultiPlayerGame)game).player.PropagatePlayerPropertiesToCamera();
            ((MultiPlayerGame)game).player.Camera.Reset();

            ((MultiPlayerGame)game).player2.Position = new Vector3(0f, 120, -450f);
            ((MultiPlayerGame)game).player2.resetPosition = new Vector3(0f, 120, -450f);
            ((MultiPlayerGame)game).player2.rotation.Y = (float)Math.PI;
            ((MultiPlayerGame)game).player2.resetRotation.Y = (float)Math.PI;
            ((MultiPlayerGame)game).player2.PropagatePlayerPropertiesToCamera();
            ((MultiPlayerGame)game).player2.Camera.Reset();

            // Each half is laid out in rows by distance from the centre: three blocks at 180, two
            // at 270 with a gap at x = 0, three at 360 and three at 540, and none at 450 where the
            // pads sit.
            instances[0].Position = new Vector3(0f, -10f, 0f);
            instances[1].Position = new Vector3(-90f, -10f, 180f);
            instances[2].Position = new Vector3(0f, -10f, 180f);
            instances[3].Position = new Vector3(90f, -10f, 180f);
            instances[4].Position = new Vector3(-90f, -10f, 270f);
            instances[5].Position = new Vector3(90f, -10f, 270f);
            instances[6].Position = new Vector3(-90f, -10f, 360f);
            instances[7].Position = new Vector3(0f, -10f, 360f);
            instances[8].Position = new Vector3(90f, -10f, 360f);
            instances[9].Position = new Vector3(-90f, -10f, 540f);
            instances[10].Position = new Vector3(0f, -10f, 540f);
            instances[11].Position = new Vector3(90f, -10f, 540f);

            // Indices 12–22 repeat 1–11 with z negated, so the goal half matches the start half.
            instances[12].Position = new Vector3(-90f, -10f, -180f);
            instances[13].Position = new Vector3(0f, -10f, -180f);
            instances[14].Position = new Vector3(90f, -10f, -180f);
            instances[15].Position = new Vector3(-90f, -10f, -270f);
            instances[16].Position = new Vector3(90f, -10f, -270f);
            instances[17].Position = new Vector3(-90f, -10f, -360f);
            instances[18].Position = new Vector3(0f, -10f, -360f);
            instances[19].Position = new Vector3(90f, -10f, -360f);
            instances[20].Position = new Vector3(-90f, -10f, -540f);
            instances[21].Position = new Vector3(0f, -10f, -540f);
            instances[22].Position = new Vector3(90f, -10f, -540f);

            base.Reset();
        }
    }
}
