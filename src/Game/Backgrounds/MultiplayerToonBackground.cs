/*
 * Builds a smaller cube-column background. The inherited constructor first fills a 60 by 60 grid.
 * This constructor then replaces instances and scales with a 30 by 30 grid and its own height map.
 * Update and Render are inherited, so the new scales must stay index-aligned with the new
 * instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelravo.Game;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Microsoft.Xna.Framework;

namespace Pelravo.Game.Backgrounds
{
    public class MultiplayerToonBackground : ToonBackground
    {
        public MultiplayerToonBackground()
            : base()
        {
            // Reseeding restarts the sequence that the base constructor already drew from, so the
            // heights here repeat the same way on every run.
            random = new Random(2008);
            // 60 becomes 30, and every size and index below depends on this happening before the
            // rebuild.
            GridDimension /= 2;
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "cube"));

            instances = new List<ObjectInstance>(GridDimension * GridDimension);
            scales = new int[GridDimension * GridDimension];
            for (int i = 0; i < GridDimension; i++)
                for (int j = 0; j < GridDimension; j++)
                {
                    ObjectInstance oi = new ObjectInstance();
                    instances.Add(oi);
                    // This calls this class's own GetBGHeight. The base constructor used the base
                    // version.
                    scales[i * GridDimension + j] = GetBGHeight(i, j);
                    oi.Scale = new Vector3(1.5f, random.Next(0, 8) + scales[i * GridDimension + j], 1.5f);
                    // With 30 cells spaced 33.3 apart, the grid spans from -500 to about 465.7 on
                    // X and Z.
                    oi.Position = new Vector3(i * 33.3f - 500, -120, j * 33.3f - 500);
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
        /// Same scheme as the base map at half resolution: border rings one cell wide give 25, 20,
        /// 15 and 10, and inside them there is a single centred peak.
        /// </summary>
        private int GetBGHeight(int i, int j)
        {
            if (i < 1 || i > GridDimension - 2 || j < 1 || j > GridDimension - 2)
                return 25;
            if (i < 2 || i > GridDimension - 3 || j < 2 || j > GridDimension - 3)
                return 20;
            if (i < 3 || i > GridDimension - 4 || j < 3 || j > GridDimension - 4)
                return 15;
            if (i < 4 || i > GridDimension - 5 || j < 4 || j > GridDimension - 5)
                return 10;
            // Example: (14, 14) gives 40, (13, 16) gives 30 and (9, 19) gives 10. Other interior
            // cells fall through to 4.
            if (i >= 14 && i < 15 && j >= 14 && j < 15)
                return 40;
            if (i >= 12 && i < 17 && j >= 12 && j < 17)
                return 30;
            if (i >= 10 && i < 19 && j >= 10 && j < 19)
                return 20;
            if (i >= 9 && i < 20 && j >= 9 && j < 20)
                return 10;
            return 4;
        }
    }
}
