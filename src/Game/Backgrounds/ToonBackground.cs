/*
 * Draws a square field of cube columns whose heights pulse on a fixed beat. The constructor stores
 * each cell's base height in scales, in the same row-major order that it adds to instances, so
 * index k in one matches index k in the other. Each beat, Update re-rolls every height as its base
 * plus 0 to 7. Render copies the matrices and tints into the arrays used for the instanced draw.
 */
using System;
using System.IO;
using System.Linq;
using Pelravo.Game;
using Pelravo.Helpers;
using Pelravo.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Pelravo.Game.Backgrounds
{
    public class ToonBackground : Background
    {
        /// <summary>
        /// Cells per side. A subclass can change it before rebuilding, and scales and instances are
        /// sized from it.
        /// </summary>
        protected int GridDimension = 60;
        protected int[] scales;
        protected const float BeatMs = 300f;
        protected float msElapsed;
        protected Random random;

        public ToonBackground()
        {
            random = new Random(2008);
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "cube"));

            instances = new List<ObjectInstance>(GridDimension * GridDimension);
            scales = new int[GridDimension * GridDimension];
            for (int i = 0; i < GridDimension; i++)
                for (int j = 0; j < GridDimension; j++)
                {
                    ObjectInstance oi = new ObjectInstance();
                    instances.Add(oi);
                    scales[i * GridDimension + j] = GetBGHeight(i, j);
                    // Next(0, 8) returns 0 through 7. For example, an interior cell with base 4
                    // gets a height of 4 to 11.
                    oi.Scale = new Vector3(2.2f, random.Next(0, 8) + scales[i * GridDimension + j], 2.2f);
                    // 60 cells spaced 33.3 apart place the grid from -1000 to about 964.7 on X and
                    // Z.
                    oi.Position = new Vector3(i * 33.3f - 1000, -120, j * 33.3f - 1000);
                    GetBGHeight(i, j);
                    int tintIndex = RandomHelper.GetRandomInt(3);
                    if (tintIndex == 0)
                        oi.Tint = ColorHelper.ConvertColorToVector4(ColorHelper.BabyBlue);
                    else if (tintIndex == 1)
                        oi.Tint = ColorHelper.ConvertColorToVector4(ColorHelper.BabyBlue2);
                    else
                        oi.Tint = ColorHelper.ConvertColorToVector4(ColorHelper.BabyBlue3);
                }
            msElapsed = 0f;
        }

        /// <summary>
        /// Base height per cell. Border rings two cells wide give 25, 20, 15 and 10. Inside them
        /// are two stepped peaks mirrored across the diagonal: one around i 20-21, j 40-41, and the
        /// other with i and j swapped.
        /// </summary>
        private int GetBGHeight(int i, int j)
        {
            if (i < 2 || i > GridDimension - 3 || j < 2 || j > GridDimension - 3)
                return 25;
            if (i < 4 || i > GridDimension - 5 || j < 4 || j > GridDimension - 5)
                return 20;
            if (i < 6 || i > GridDimension - 7 || j < 6 || j > GridDimension - 7)
                return 15;
            if (i < 8 || i > GridDimension - 9 || j < 8 || j > GridDimension - 9)
                return 10;
            // Each peak is made of nested squares 2, 6, 10 and 14 cells wide. For example, (21,
            // 41) gives 40 and (18, 43) gives 30.
            if (i >= 20 && i < 22 && j >= 40 && j < 42)
                return 40;
            if (i >= 18 && i < 24 && j >= 38 && j < 44)
                return 30;
            if (i >= 16 && i < 26 && j >= 36 && j < 46)
                return 20;
            if (i >= 14 && i < 28 && j >= 34 && j < 48)
                return 10;
            if (j >= 20 && j < 22 && i >= 40 && i < 42)
                return 40;
            if (j >= 18 && j < 24 && i >= 38 && i < 44)
                return 30;
            if (j >= 16 && j < 26 && i >= 36 && i < 46)
                return 20;
            if (j >= 14 && j < 28 && i >= 34 && i < 48)
                return 10;
            return 4;
        }

        public override void Update()
        {
            msElapsed += BaseGame.ElapsedTimeThisFrameInMs;
            // Subtracting BeatMs instead of zeroing keeps the leftover time, so beats hold a 300
            // ms rhythm. At most one re-roll happens per frame, and any excess carries over to the
            // next frame.
            if (msElapsed >= BeatMs)
            {
                for (int i = 0; i < instances.Count; i++)
                {
                    instances[i].ScaleY = random.Next(0, 8) + scales[i];
                }
                msElapsed -= BeatMs;


            }
        }

        public override void Render()
        {
            // Keeps both draw arrays the same length as instances, so each index lines up with one
            // cube.
            Array.Resize(ref instanceTransforms, instances.Count);
            Array.Resize(ref tintInstances, instances.Count);
            for (int i = 0; i < instances.Count; i++)
            {
                instanceTransforms[i] = instances[i].RenderMatrix;
                tintInstances[i] = instances[i].Tint;
            }
            instancedModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
        }

    }
}
