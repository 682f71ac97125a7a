/*
 * Runs a level where bouncing colours floating blocks, but bouncing on two different blocks of the
 * same shade in a row ends the run. The constructor fixes the block count, shades and tints. Reset
 * lays the 43 blocks on a 90-unit grid, marks which ones carry the second shade and moves the
 * collision shapes to match. NotifyCollision is the hub: it checks the shade rule, updates combo,
 * multiplier and score, and decides between a win and a too-early arrival at the goal. A loss sets
 * the lightning flag, which Render uses to fade a lightning image over 700 ms, while Update keeps
 * the player explosion running.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Pelravo.Levels
{
    class W3_L5_Thunder : ILevel
    {        
        /// <summary>
        /// Second pair of tints: shade-2 blocks start as PreTint2, and shade-1 blocks turn
        /// PostTint2 once coloured.
        /// </summary>
        protected Vector4 PreTint2;
        protected Vector4 PostTint2;
        /// <summary>
        /// Index of the previous block bounced on, meaningful only once BouncedOnABlock is true.
        /// Landing on the start or goal leaves it unchanged, so a start bounce between two
        /// same-shade blocks still counts as in a row.
        /// </summary>
        protected int LastBounceIndex;
        protected bool BouncedOnABlock;
        /// <summary>
        /// Shade of each block, 1 or 2, which decides both its tint and the same-shade loss rule.
        /// </summary>
        protected int[] BlockTintIndex;
        /// <summary>
        /// Set on a same-shade loss and cleared by Render once the fade has run its full length.
        /// </summary>
        protected bool lightning;
        protected float currentLightningTime;
        /// <summary>
        /// Fade length in milliseconds, compared against currentLightningTime as Render adds frame
        /// time to it.
        /// </summary>
        protected float LightningTime = 700;
        protected Rectangle SourceLightning = new Rectangle(0, 0, 369, 412);
        protected Rectangle DestLightning;
        protected Graphics.ParticleFirework PlayerExplosion;
        #region Constructor
        public W3_L5_Thunder()
        {
            levelNumber = 13;
            scaleFactor = 1.5f;
            // The lightning covers the top half of the screen, centred horizontally: at a width of
            // 1280 it starts at x 320 and is 640 wide.
            DestLightning = new Rectangle((int)(0.25f * Pelravo.Game.BaseGame.Width), 0, (int)(0.5f * Pelravo.Game.BaseGame.Width), (int)(0.5f * Pelravo.Game.BaseGame.Height));

            numBlocks = 43;
            BlockTintIndex = new int[numBlocks];

            // Every block defaults to shade 1 and Reset overwrites only the shade-2 ones; Reset
            // marks the same blocks each time, so repeated resets keep the pattern.
            for (int i = 0; i < numBlocks; i++)
            {
                BlockTintIndex[i] = 1;
            }

            instancedModel = Pelravo.Game.BaseGame.Content.Load<Graphics.InstancedModel>(System.IO.Path.Combine(Helpers.Directories.ContentDirectory, "rounded_cube"));
            // Shade 1 starts as PreTint and shade 2 as PreTint2; all four tints share alpha 0.85.
            PreTint = new Vector4(0.52f, 0.5f, 0.51f, 0.85f);
            PreTint2 = new Vector4(0.77f, 0.8f, 0.81f, 0.85f);
            PostTint = new Vector4(0.60f, 0.85f, 0.91f, 0.85f);
            PostTint2 = new Vector4(1, 0.5f, 0.75f, 0.85f);
            particleRing = new Graphics.ParticleRing(100, PostTint);
            PlayerExplosion = new Graphics.ParticleFirework(300, Helpers.ColorHelper.ConvertColorToVector4(Helpers.ColorHelper.BabyBlue));

        }

        #endregion

        #region ILevel Members

        public override void Initialise()
        {
            game.textColour = Color.White;
            game.Background = new Game.Backgrounds.ThunderBackground();
            this.game.SkyCube.SkyCube = Shaders.SkyCube.Thunder;
            this.game.Renderer = YourGame.ThunderRenderer;
            Sounds.Sound.Play(Sounds.SoundFiles.Maelstorm);
           
            base.Initialise();
        }

        public override void Reset()
        {
            game.AdditionalLoseText = "";
            lightning = false;
            currentLightningTime = 0;
            // Start and goal sit at opposite ends along z (350 and -350), just beyond the outer
            // block rows at ±270. The player spawns 120 units above the start.
            goalInstance.Position = new Vector3(0, 40, -350 );
            startInstance.Position = new Vector3(0, 40, 350 );
            game.Player.Position = new Vector3(0, 160, 350 );
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();
            #region Instance positions

            // Blocks lie on a 90-unit grid in x and z, with heights in steps of 40; the outer rows
            // rise to 80 at the corners. Each index lines up with the same index in
            // collisionInstances, beenJumpedOn and BlockTintIndex.
            instances[0].Position = new Vector3(-3 * 90, 2 * 40, 3 * 90);
            BlockTintIndex[0] = 2;
            instances[1].Position = new Vector3(-2 * 90, 1 * 40, 3 * 90);
            instances[2].Position = new Vector3(-1 * 90, 0 * 40, 3 * 90);
            instances[3].Position = new Vector3(0 * 90, 0 * 40, 3 * 90);
            BlockTintIndex[3] = 2;
            instances[4].Position = new Vector3(1 * 90, 0 * 40, 3 * 90);
            instances[5].Position = new Vector3(2 * 90, 1 * 40, 3 * 90);
            instances[6].Position = new Vector3(3 * 90, 2 * 40, 3 * 90);
            BlockTintIndex[6] = 2;
            instances[7].Position = new Vector3(-3 * 90, 1 * 40, 2 * 90);
            instances[8].Position = new Vector3(-2 * 90, 0 * 40, 2 * 90);
            BlockTintIndex[8] = 2;
            instances[9].Position = new Vector3(-1 * 90, 0 * 40, 2 * 90);
            instances[10].Position = new Vector3(0 * 90, 0 * 40, 2 * 90);
            BlockTintIndex[10] = 2;
            instances[11].Position = new Vector3(1 * 90, 0 * 40, 2 * 90);
            instances[12].Position = new Vector3(2 * 90, 0 * 40, 2 * 90);
            BlockTintIndex[12] = 2;
            instances[13].Position = new Vector3(3 * 90, 1 * 40, 2 * 90);
            instances[14].Position = new Vector3(-2 * 90, 0 * 40,      1 * 90);
            instances[15].Position = new Vector3(-1 * 90, 0 * 40,      1 * 90);
            BlockTintIndex[15] = 2;
            instances[16].Position = new Vector3(0 * 90, 0 * 40,        1 * 90);
            BlockTintIndex[16] = 2;
            instances[17].Position = new Vector3(1 * 90, 0 * 40,       1 * 90);
            BlockTintIndex[17] = 2;
            instances[18].Position = new Vector3(2 * 90, 0 * 40,       1 * 90);
            instances[19].Position = new Vector3(-2 * 90, 0 * 40,      0 * 90);
            BlockTintIndex[19] = 2;
            instances[20].Position = new Vector3(-1 * 90, 0 * 40,      0 * 90);
            BlockTintIndex[20] = 2;
            instances[21].Position = new Vector3(0 * 90, 1 * 40,        0 * 90);
            // This block needs extra bounces: NotifyCollision steps its type down until it reaches
            // Zero, and only then can it be coloured.
            BlockTypeSet(21,BlockType.Two);
            instances[22].Position = new Vector3(1 * 90, 0 * 40 ,       0 * 90);
            BlockTintIndex[22] = 2;
            instances[23].Position = new Vector3(2 * 90, 0 * 40,       0 * 90);
            BlockTintIndex[23] = 2;
            instances[24].Position = new Vector3(-2 * 90, 0 * 40,      -1 * 90);
            instances[25].Position = new Vector3(-1 * 90, 0 * 40,      -1 * 90);
            BlockTintIndex[25] = 2;
            instances[26].Position = new Vector3(0 * 90, 0 * 40,       -1 * 90);
            BlockTintIndex[26] = 2;
            instances[27].Position = new Vector3(1 * 90, 0 * 40,       -1 * 90);
            BlockTintIndex[27] = 2;
            instances[28].Position = new Vector3(2 * 90, 0 * 40,       -1 * 90);
            instances[29].Position = new Vector3(-3 * 90, 1 * 40, -2 * 90);
            instances[30].Position = new Vector3(-2 * 90, 0 * 40, -2 * 90);
            BlockTintIndex[30] = 2;
            instances[31].Position = new Vector3(-1 * 90, 0 * 40, -2 * 90);
            instances[32].Position = new Vector3(0 * 90, 0 * 40, -2 * 90);
            BlockTintIndex[32] = 2;
            instances[33].Position = new Vector3(1 * 90, 0 * 40, -2 * 90);
            instances[34].Position = new Vector3(2 * 90, 0 * 40, -2 * 90);
            BlockTintIndex[34] = 2;
            instances[35].Position = new Vector3(3 * 90, 1 * 40, -2 * 90);
            instances[36].Position = new Vector3(-3 * 90, 2 * 40,      -3 * 90);
            BlockTintIndex[36] = 2;
            instances[37].Position = new Vector3(-2 * 90, 1 * 40, -3 * 90);
            instances[38].Position = new Vector3(-1 * 90, 0 * 40, -3 * 90);
            instances[39].Position = new Vector3(0 * 90, 0 * 40, -3 * 90);
            BlockTintIndex[39] = 2;
            instances[40].Position = new Vector3(1 * 90, 0 * 40, -3 * 90);
            instances[41].Position = new Vector3(2 * 90, 1 * 40, -3 * 90);
            instances[42].Position = new Vector3(3 * 90, 2 * 40,      -3 * 90);
            BlockTintIndex[42] = 2;

            // Tints are reapplied on every reset because colouring overwrote them with the post
            // tints.
            for (int i = 0; i < numBlocks; i++)
            {
                if(BlockTintIndex[i]==1)
                {
                    instances[i].Tint = PreTint;
                }
                else
                {
                    instances[i].Tint = PreTint2;
                }
            }
            for (int i = 0; i < numBlocks; i++)
            {
                beenJumpedOn[i] = false;
                
                
                // Collision shapes are moved separately from the visual instances, so this has to
                // follow the position assignments; otherwise bounces would be tested against old
                // positions.
                collisionInstances[i].Move(instances[i].Position);
            }
            
            #endregion
            // The last two collision entries are the start and the goal. NotifyCollision treats
            // index numBlocks + 1 as the goal, which matches Count - 1 when the list holds
            // numBlocks + 2 entries.
            collisionInstances[collisionInstances.Count - 2].Move(startInstance.Position);
            collisionInstances[collisionInstances.Count - 1].Move(goalInstance.Position);
            
            particleRing.IsActive = false;

            score = 0;
            blocksColoured = 0;
            multiplier = 1;
            multiplierRing = 0;
            combo = 0;
            topCombo = 0;
            // A value of -1 matches no index, so the first bounce is never treated as a repeat.
            lastBouncedIndex = -1;
            styleMultiplier = 0;
            justDidStyle = false;
            // Cleared so that the first block bounce after a reset can never trigger lightning.
            BouncedOnABlock = false;
        }

        public override void NotifyCollision(int index)
        {
            // The ring shows on every collision, even outside the playing states.
            particleRing.CenterPosition = game.Player.Position;
            particleRing.IsActive = true;
            // Scoring and the shade rule run only while play is in progress, so collisions after a
            // win or loss change nothing but the ring.
            if (game.CurrentGameState == GameScreens.GameState.InProgress || game.CurrentGameState == GameScreens.GameState.Starting)
            {
                if (index < numBlocks)
                {
                    
                    if(BouncedOnABlock)
                    {
                        // Bouncing on the same block twice never brings lightning; with no other
                        // collision in between, it falls through to the multiplier penalty below.
                        if (LastBounceIndex != index)
                        {
                            // Example: block 3 then block 10, both shade 2, end the level, while
                            // block 3 then block 4 (shade 1) is fine.
                            if (BlockTintIndex[LastBounceIndex] == BlockTintIndex[index])
                            {
                                ((Game.Backgrounds.ThunderBackground)(game.Background)).AngerOfTheGods = true;
                                Pelravo.Sounds.Sound.Play(Pelravo.Sounds.SoundFiles.Thunder);
                                particleRing.IsActive = false;
                                // The player is hidden and frozen, and the firework bursts where
                                // the player was.
                                game.Player.render = false;
                                game.Player.UpdatePlayer = false;
                                PlayerExplosion.CenterPosition = game.Player.Position;
                                PlayerExplosion.IsActive = true;
                                game.CurrentGameState = GameScreens.GameState.Lost;
                                game.AdditionalLoseText = "You bounced on the same coloured block";
                                // Starts the fade in Render; the scoring below still runs for this
                                // same bounce.
                                lightning = true;
                            }
                        }
                    }
                    BouncedOnABlock = true;
                    LastBounceIndex = index;

                    // A block whose type is not Zero steps down one level instead of being
                    // coloured, and each step still grows the combo.
                    if (blockTypes[index] != BlockType.One && index != lastBouncedIndex)
                    {
                        //move type left.
                        combo++;
                        MultiplierRing++;
                        BlockTypeDecrement(index);
                    }
                    else if (blockTypes[index] == BlockType.One && index != lastBouncedIndex && beenJumpedOn[index] == false)
                    {
                        //coloured the block
                        combo++;
                        MultiplierRing++;
                        beenJumpedOn[index] = true;
                        
                        blocksColoured++;
                        // Shade-2 blocks turn PostTint and shade-1 blocks turn PostTint2.
                        if (BlockTintIndex[index] == 2)
                        {
                            instances[index].Tint = PostTint;
                            
                        }
                        else
                        {
                            
                            instances[index].Tint = PostTint2;
                        }
                        // Points scale with the multiplier: a multiplier of 1.5 adds 150, and 0.25
                        // adds 25.
                        score += (int)(Math.Round(Multiplier * 100f));
                    }
                    else
                    {
                        //reduce multiplier
                        if (justDidStyle == true)
                        {
                            styleMultiplier -= 1;
                        }
                        // The best combo is saved before the current combo is cleared.
                        if (combo > topCombo) { topCombo = combo; }
                        combo = 0;
                        MultiplierRing = 0;
                        // Reached by bouncing again on the block just bounced on, or on a block
                        // that is already coloured. The multiplier halves, so 2 becomes 1 and then
                        // 0.5.
                        Multiplier /= 2;
                    }

                }
                else if (index == numBlocks + 1)
                {
                    //GOAL !
                    if (justDidStyle == true)
                    {
                        styleMultiplier -= 1;
                    }
                    // More than 60 percent is needed; at exactly 60 the player is only told they
                    // arrived too early.
                    if (PercentColoured > 60)
                    {
                        if (combo > topCombo) { topCombo = combo; }
                        game.CurrentGameState = GameScreens.GameState.Won;
                        
                    }
                    else
                    {
                        game.TooEarlyAtGoal = true;
                    }
                }
                else
                {
                    // The start platform or any other non-block index only takes back a pending
                    // style bonus.
                    if (justDidStyle == true)
                    {
                        styleMultiplier -= 1;
                    }
                }
                // Recorded for every collision, the start and goal included, so a block bounce
                // that follows a start bounce is never a repeat.
                lastBouncedIndex = index;
                // A style bonus lasts only until the next collision. Every branch except the two
                // that grow the combo takes it back first.
                justDidStyle = false;
            }
        }

        public override void Update()
        {
            base.Update();
            // The explosion keeps animating after the player is hidden.
            PlayerExplosion.Update();
        }

        public override void Render()
        {
            base.Render();
            PlayerExplosion.Render();
            if (lightning)
            {
                // Fade time advances in Render, so it follows rendered frames rather than Update
                // calls.
                currentLightningTime += Pelravo.Game.BaseGame.ElapsedTimeThisFrameInMs;
                float percentTime = currentLightningTime / LightningTime;
                if (percentTime > 1)
                {
                    percentTime = 1;
                    lightning = false;
                }
                // Alpha falls linearly: 350 ms in, percentTime is 0.5 and alpha 127. The final
                // frame draws once with alpha 0 before the flag clears.
                YourGame.LightningTexture.RenderOnScreen(DestLightning, SourceLightning, new Color(255, 255, 255, (byte)(255 - percentTime * 255)));
            }
        }
        #endregion
    }

}
