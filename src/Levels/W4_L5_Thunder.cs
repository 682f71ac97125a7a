/*
 * Runs a larger thunder level with no intro: 47 blocks on a 60-unit grid, each in one of two tint
 * groups. The player loses by bouncing from one block straight onto a different block of the same
 * group. Reset rebuilds the board, giving group 2 and BlockType.Three to chosen blocks, and
 * NotifyCollision applies the colour rule, scoring and the goal check. Render fades the lightning
 * flash that a loss starts, and both Update and Render add the player explosion to the base
 * behaviour.
 */
using System;
using System.IO;
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.GameScreens;

namespace Pelravo.Levels
{
    class W4_L5_Thunder : ILevel
    {
        #region Lightning Variables
        /// <summary>
        /// Fade length in milliseconds of the lightning flash drawn after a loss.
        /// </summary>
        protected float LightningTime = 700f;
        protected bool lightning;
        protected float currentLightningTime;
        protected Rectangle SourceLightning = new Rectangle(0, 0, 369, 412);
        protected Rectangle DestLightning;
        #endregion
        /// <summary>
        /// Group 2 blocks start in PreTint2, and group 1 blocks end in PostTint2 once coloured, so
        /// the finished colours swap between the groups.
        /// </summary>
        protected Vector4 PreTint2;
        protected Vector4 PostTint2;
        /// <summary>
        /// Last block touched; it is tested against the next block's group once BouncedOnABlock is
        /// true, and start and goal collisions leave it unchanged.
        /// </summary>
        protected int LastBounceIndex;
        protected bool BouncedOnABlock;
        /// <summary>
        /// Tint group of each block, either 1 or 2.
        /// </summary>
        protected int[] BlockTintIndex;
        protected ParticleFirework PlayerExplosion;

        public W4_L5_Thunder() : base()
        {
            levelNumber = 18;
            scaleFactor = 1f;
            // Covers the middle half of the screen width and the top half of its height.
            DestLightning = new Rectangle((int)(0.25f * BaseGame.Width), 0, (int)(0.5f * BaseGame.Width), (int)(0.5f * BaseGame.Height));
            numBlocks = 47;
            BlockTintIndex = new int[numBlocks];
            // All 47 blocks begin in group 1; Reset marks the group 2 blocks.
            for (int i = 0; i < numBlocks; i++)
                BlockTintIndex[i] = 1;
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, @"rounded_cube"));
            PreTint = new Vector4(0.52f, 0.5f, 0.51f, 0.85f);
            PreTint2 = new Vector4(0.77f, 0.8f, 0.81f, 0.85f);
            PostTint = new Vector4(0.6f, 0.85f, 0.91f, 0.85f);
            PostTint2 = new Vector4(1f, 0.5f, 0.75f, 0.85f);

            particleRing = new ParticleRing(100, PostTint);
            PlayerExplosion = new ParticleFirework(300, ColorHelper.ConvertColorToVector4(ColorHelper.BabyBlue));
        }

        public override void Initialise()
        {
            game.textColour = Color.White;
            game.Background = new ThunderBackground();
            game.SkyCube.SkyCube = Shaders.SkyCube.Thunder;
            game.Renderer = YourGame.ThunderRenderer;
            Sound.Play(SoundFiles.Maelstorm);
            // Sets the thunder look and music only, with no intro steps and no game state set
            // here.
            base.Initialise();
        }

        public override void Reset()
        {
            // Rebuilds the board and clears score and bounce tracking. Positions, groups and block
            // types are written on every call, so each attempt starts alike.
            game.AdditionalLoseText = "";
            lightning = false;
            currentLightningTime = 0f;
            // Start and goal sit 20 up at opposite ends of z, with the player 120 above the start.
            goalInstance.Position = new Vector3(0f, 20f, -240f);
            startInstance.Position = new Vector3(0f, 20f, 240f);
            game.Player.Position = new Vector3(0f, 120f, 240f);
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();

            #region Set block positions and tint colour
            // Seven rows of seven blocks at 60-unit spacing from -180 to 180, except the row at z
            // = 180, which drops both corners: 6 × 7 + 5 = 47.
            instances[0].Position = new Vector3(-180f, 0f, -180f);
            instances[1].Position = new Vector3(-120f, 0f, -180f);
            instances[2].Position = new Vector3(-60f, 0f, -180f);
            instances[3].Position = new Vector3(0f, 0f, -180f);
            instances[4].Position = new Vector3(60f, 0f, -180f);
            instances[5].Position = new Vector3(120f, 0f, -180f);
            instances[6].Position = new Vector3(180f, 0f, -180f);

            instances[7].Position = new Vector3(-180f, 0f, -120f);
            instances[8].Position = new Vector3(-120f, 0f, -120f);
            // Group 2 blocks in rows z = -120 and -60, plus two at z = 60, also get
            // BlockType.Three. NotifyCollision steps these down with BlockTypeDecrement before
            // they can be coloured. Blocks 8 and 9 are neighbours in the same group, so bouncing
            // straight from one to the other loses.
            BlockTintIndex[8] = 2;
            BlockTypeSet(8, BlockType.Three);
            instances[9].Position = new Vector3(-60f, 0f, -120f);
            BlockTintIndex[9] = 2;
            BlockTypeSet(9, BlockType.Three);
            instances[10].Position = new Vector3(0f, 0f, -120f);
            instances[11].Position = new Vector3(60f, 0f, -120f);
            BlockTintIndex[11] = 2;
            BlockTypeSet(11, BlockType.Three);
            instances[12].Position = new Vector3(120f, 0f, -120f);
            BlockTintIndex[12] = 2;
            BlockTypeSet(12, BlockType.Three);
            instances[13].Position = new Vector3(180f, 0f, -120f);

            instances[14].Position = new Vector3(-180f, 0f, -60f);
            instances[15].Position = new Vector3(-120f, 0f, -60f);
            BlockTintIndex[15] = 2;
            BlockTypeSet(15, BlockType.Three);
            instances[16].Position = new Vector3(-60f, 0f, -60f);
            BlockTintIndex[16] = 2;
            BlockTypeSet(16, BlockType.Three);
            instances[17].Position = new Vector3(0f, 0f, -60f);
            instances[18].Position = new Vector3(60f, 0f, -60f);
            BlockTintIndex[18] = 2;
            BlockTypeSet(18, BlockType.Three);
            instances[19].Position = new Vector3(120f, 0f, -60f);
            BlockTintIndex[19] = 2;
            BlockTypeSet(19, BlockType.Three);
            instances[20].Position = new Vector3(180f, 0f, -60f);

            instances[21].Position = new Vector3(-180f, 0f, 0f);
            instances[22].Position = new Vector3(-120f, 0f, 0f);
            instances[23].Position = new Vector3(-60f, 0f, 0f);
            instances[24].Position = new Vector3(0f, 0f, 0f);
            instances[25].Position = new Vector3(60f, 0f, 0f);
            instances[26].Position = new Vector3(120f, 0f, 0f);
            instances[27].Position = new Vector3(180f, 0f, 0f);

            instances[28].Position = new Vector3(-180f, 0f, 60f);
            instances[29].Position = new Vector3(-120f, 0f, 60f);
            BlockTintIndex[29] = 2;
            BlockTypeSet(29, BlockType.Three);
            instances[30].Position = new Vector3(-60f, 0f, 60f);
            instances[31].Position = new Vector3(0f, 0f, 60f);
            instances[32].Position = new Vector3(60f, 0f, 60f);
            instances[33].Position = new Vector3(120f, 0f, 60f);
            BlockTintIndex[33] = 2;
            BlockTypeSet(33, BlockType.Three);
            instances[34].Position = new Vector3(180f, 0f, 60f);

            instances[35].Position = new Vector3(-180f, 0f, 120f);
            instances[36].Position = new Vector3(-120f, 0f, 120f);
            instances[37].Position = new Vector3(-60f, 0f, 120f);
            // These three are group 2, but this method does not set their block type.
            BlockTintIndex[37] = 2;
            instances[38].Position = new Vector3(0f, 0f, 120f);
            BlockTintIndex[38] = 2;
            instances[39].Position = new Vector3(60f, 0f, 120f);
            BlockTintIndex[39] = 2;
            instances[40].Position = new Vector3(120f, 0f, 120f);
            instances[41].Position = new Vector3(180f, 0f, 120f);

            instances[42].Position = new Vector3(-120f, 0f, 180f);
            instances[43].Position = new Vector3(-60f, 0f, 180f);
            instances[44].Position = new Vector3(0f, 0f, 180f);
            instances[45].Position = new Vector3(60f, 0f, 180f);
            instances[46].Position = new Vector3(120f, 0f, 180f);

            // Applies the pre-bounce tint that matches each block's group.
            for (int index = 0; index < numBlocks; index++)
            {
                if (BlockTintIndex[index] == 1)
                    instances[index].Tint = PreTint;
                else
                    instances[index].Tint = PreTint2;
            }
            #endregion

            // Moves each collision shape onto its block; the last two collision entries are the
            // start and goal platforms.
            for (int index = 0; index < numBlocks; index++)
            {
                beenJumpedOn[index] = false;
                collisionInstances[index].Move(instances[index].Position);
            }
            collisionInstances[collisionInstances.Count - 2].Move(startInstance.Position);
            collisionInstances[collisionInstances.Count - 1].Move(goalInstance.Position);
            particleRing.IsActive = false;
            score = 0;
            blocksColoured = 0;
            multiplier = 1;
            multiplierRing = 0;
            combo = 0;
            topCombo = 0;
            // -1 matches no index, so the first collision can never count as a repeat.
            lastBouncedIndex = -1;
            styleMultiplier = 0;
            justDidStyle = false;
            BouncedOnABlock = false;
        }

        /// <summary>
        /// Indexes below numBlocks are blocks, numBlocks + 1 is the goal, and any other index only
        /// affects the style counter. Rules apply only while the state is InProgress or Starting.
        /// </summary>
        public override void NotifyCollision(int index)
        {
            particleRing.CenterPosition = game.Player.Position;
            particleRing.IsActive = true;

            if (game.CurrentGameState == GameState.InProgress || game.CurrentGameState == GameState.Starting)
            {
                if (index < numBlocks)
                {
                    // Breaking the rule needs a previous block, a different block and the same
                    // group; landing on the same block again does not lose.
                    if (BouncedOnABlock && LastBounceIndex != index && BlockTintIndex[LastBounceIndex] == BlockTintIndex[index])
                    {
                        ((ThunderBackground)game.Background).AngerOfTheGods = true;
                        Sound.Play(SoundFiles.Thunder);
                        particleRing.IsActive = false;
                        // The player is hidden and frozen while the firework plays and Render
                        // fades the lightning.
                        game.Player.render = false;
                        game.Player.UpdatePlayer = false;
                        PlayerExplosion.CenterPosition = game.Player.Position;
                        PlayerExplosion.IsActive = true;
                        game.CurrentGameState = GameState.Lost;
                        game.AdditionalLoseText = "You bounced on the same coloured block";
                        lightning = true;
                    }

                    // Updated after the check so that the comparison uses the previous block.
                    BouncedOnABlock = true;
                    LastBounceIndex = index;

                    //not last bounce and block coloured
                    if (blockTypes[index] != BlockType.One && index != lastBouncedIndex)
                    {
                        // A block not yet of type One is stepped down, building combo and the
                        // ring, without any score.
                        combo++;
                        MultiplierRing += 1;
                        BlockTypeDecrement(index);
                    }

                    //not last bounce and block completely clean...
                    else if (blockTypes[index] == BlockType.One && index != lastBouncedIndex && !beenJumpedOn[index])
                    {
                        // A type One block touched for the first time is coloured, and the score
                        // gains Multiplier times 100, rounded; a Multiplier of 2 adds 200.
                        combo++;
                        MultiplierRing += 1;
                        beenJumpedOn[index] = true;
                        blocksColoured++;
                        if (BlockTintIndex[index] == 2)
                            instances[index].Tint = PostTint;
                        else
                            instances[index].Tint = PostTint2;
                        score += (int)Math.Round(Multiplier * 100f);
                    }

                    else
                    {
                        // Reached when the same collision is hit twice in a row or a coloured
                        // block is hit again. It ends the combo, keeps topCombo, clears the ring
                        // and halves Multiplier.
                        if (justDidStyle)
                            styleMultiplier--;
                        if (combo > topCombo)
                            topCombo = combo;
                        combo = 0;
                        MultiplierRing = 0;
                        Multiplier = Multiplier / 2;
                    }
                }
                else if (index == numBlocks + 1)
                {
                    //Finish
                    if (justDidStyle)
                        styleMultiplier--;
                    // The goal wins only when PercentColoured is strictly above 60; otherwise
                    // TooEarlyAtGoal is set.
                    if (PercentColoured > 60)
                    {
                        if (combo > topCombo)
                            topCombo = combo;
                        game.CurrentGameState = GameState.Won;
                    }
                    else game.TooEarlyAtGoal = true;
                }
                else if (justDidStyle)
                    styleMultiplier--;

                // Stored for every collision, start and goal included, so the repeat test refers
                // to the last thing touched.
                lastBouncedIndex = index;
                justDidStyle = false;
            }
        }

        public override void Update()
        {
            base.Update();
            PlayerExplosion.Update();
        }

        public override void Render()
        {
            base.Render();
            PlayerExplosion.Render();
            #region Lightning
            if (lightning)
            {
                // Advances per drawn frame. At 350 of 700 ms the alpha byte is 127; past the end
                // percent is held at 1, one transparent frame is drawn, and the flash stops.
                currentLightningTime += BaseGame.ElapsedTimeThisFrameInMs;
                float percent = currentLightningTime / LightningTime;
                if (percent > 1f)
                {
                    percent = 1f;
                    lightning = false;
                }
                YourGame.LightningTexture.RenderOnScreen(DestLightning, SourceLightning, new Color((byte)255, (byte)255, (byte)255, (byte)(255f - percent * 255f)));
            }
            #endregion
        }
    }
}
