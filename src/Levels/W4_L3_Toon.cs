/*
 * Lays out a toon-styled level of 109 round platforms arranged as two mirrored sets of rings: one
 * set centred at (315, -315) on X and Z and the other at (-315, 315). Each set has an outer ring
 * at height 20, a middle ring at 100 and a top ring at 190. Three central platforms join the two
 * sets. The start sits on the first outer ring and the goal on the second. Initialise selects the
 * music, background, sky and renderer, and Reset places every platform.
 */
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Graphics;
using Pelravo.Game;
using Pelravo.Helpers;
using System;
using Microsoft.Xna.Framework;
using System.IO;
using Pelravo.Game.Backgrounds;
using Pelravo.Sounds;
using Pelravo.Shaders;

namespace Pelravo.Levels
{
    class W4_L3_Toon : ILevel
    {
        public W4_L3_Toon()
        {
            this.levelNumber = 16;
            // 44 outer-ring platforms, plus 34 middle, 28 top and 3 central, make 109, the indices
            // Reset fills.
            this.numBlocks = 109;
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, @"round_platform"));
            PreTint = new Vector4(0.5f, 0.5f, 0.5f, 1f);
            PostTint = ColorHelper.ConvertColorToVector4(ColorHelper.Orange);
            particleRing = new ParticleRing(100, PostTint);
        }
        public override void Initialise()
        {
            Sound.Play(SoundFiles.Metropolis);
            this.game.Background = new ToonBackground();
            this.game.SkyCube.SkyCube = SkyCube.Toon;
            this.game.Renderer = YourGame.ToonRenderer;

            base.Initialise();
        }
        public override void Reset()
        {
            // Starts the player at (566, 140, -586), a point 251 and -271 from the first ring
            // centre on X and Z. The same rotation is stored as the reset rotation.
            this.game.Player.Position = new Vector3(315 + 251, 140, -315 - 271);
            this.game.Player.rotation.Y = 0.6f;
            this.game.Player.resetRotation.Y = 0.6f;
            this.game.Player.PropagatePlayerPropertiesToCamera();
            this.game.Player.Camera.Reset();

            // Outer ring radius of 370. ang is stepped by 15.6 before each use, so the first
            // platform sits at 329.6.
            float radius = 315 + 55;
            float ang = 314;
            for (int i = 0; i < 23; i++)
            {
                ang += 15.6f;
                float rRad = (ang / EngineMath.DegreesInACircle) * MathHelper.TwoPi;
                // The first 22 steps place instances[0] through instances[21]. The 23rd step, at
                // 672.8, places the start platform.
                if (i < 22) instances[i].Position = new Vector3(315 + (float)Math.Cos(rRad) * radius, 20, -315 + (float)Math.Sin(rRad) * radius);
                else startInstance.Position = new Vector3(315 + (float)Math.Cos(rRad) * radius, 20, -315 + (float)Math.Sin(rRad) * radius);
            }
            // 134 is 314 minus 180 and the centre is negated, so every platform in this ring is
            // the point reflection through the origin of its match in the first ring. The goal
            // mirrors the start.
            ang = 134;
            for (int i = 0; i < 23; i++)
            {
                ang += 15.6f;
                float rRad = (ang / EngineMath.DegreesInACircle) * MathHelper.TwoPi;
                if (i < 22) instances[i + 22].Position = new Vector3(-315 + (float)Math.Cos(rRad) * radius, 20, 315 + (float)Math.Sin(rRad) * radius);
                else goalInstance.Position = new Vector3(-315 + (float)Math.Cos(rRad) * radius, 20, 315 + (float)Math.Sin(rRad) * radius);
            }
            // Middle rings: 17 platforms spaced evenly at 360/17 around each centre, with a radius
            // of 280.
            radius = 265 + 15;
            ang = 0;
            for (int i = 44; i < 61; i++)
            {
                ang += 360f / 17f;
                float rRad = (ang / EngineMath.DegreesInACircle) * MathHelper.TwoPi;
                instances[i].Position = new Vector3(315 + (float)Math.Cos(rRad) * radius, 100, -315 + (float)Math.Sin(rRad) * radius);
            }
            radius = 265 + 15;
            ang = 0;
            for (int i = 61; i < 78; i++)
            {
                ang += 360f / 17f;
                float rRad = (ang / EngineMath.DegreesInACircle) * MathHelper.TwoPi;
                instances[i].Position = new Vector3(-315 + (float)Math.Cos(rRad) * radius, 100, 315 + (float)Math.Sin(rRad) * radius);
            }
            // Top rings: 14 platforms each, at a radius of 200 and a height of 190.
            radius = 175 + 25;
            ang = 0;
            for (int i = 78; i < 92; i++)
            {
                ang += 360f / 14f;
                float rRad = (ang / EngineMath.DegreesInACircle) * MathHelper.TwoPi;
                instances[i].Position = new Vector3(315 + (float)Math.Cos(rRad) * radius, 190, -315 + (float)Math.Sin(rRad) * radius);
            }
            radius = 175 + 25;
            ang = 0;
            for (int i = 92; i < 106; i++)
            {
                ang += 360f / 14f;
                float rRad = (ang / EngineMath.DegreesInACircle) * MathHelper.TwoPi;
                instances[i].Position = new Vector3(-315 + (float)Math.Cos(rRad) * radius, 190, 315 + (float)Math.Sin(rRad) * radius);
            }
            // One platform at the origin and one on each side of it along the line between the two
            // ring centres.
            instances[106].Position = new Vector3(0, 210, 0);
            instances[107].Position = new Vector3(80, 190, -80);
            instances[108].Position = new Vector3(-80, 190, 80);

            base.Reset();
        }
    }
}
