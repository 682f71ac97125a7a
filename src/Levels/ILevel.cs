/*
 * Holds the shared state and rules of a block level. There are numBlocks blocks, each with an
 * ObjectInstance, a CollisionBox, a BlockType and a jumped-on flag kept in step by index, plus one
 * start block and one goal block. A derived constructor sets numBlocks, scaleFactor,
 * instancedModel, the tints and particleRing, and Game must be set before Initialise. Initialise
 * registers the collision boxes with the game, clones the model for start, goal and three per-type
 * variants, and calls Reset. A derived Reset places the blocks and then calls the base, which
 * moves the boxes onto them and clears scoring. Each frame the game calls Update and Render or
 * RenderSelected, and NotifyCollision turns hits into type changes, colouring, combo, multiplier,
 * score or a win.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelravo.Game;
using Pelravo.Graphics;
using Pelravo.GameScreens;
using Pelravo.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pelravo.Levels
{
    public class ILevel
    {
        /// <summary>
        /// Level number.
        /// </summary>
        protected int levelNumber;
        /// <summary>
        /// Set by IncrementStyle and cleared after each collision handled in play; while it is set,
        /// a hit that is not a fresh bounce takes the style point back.
        /// </summary>
        protected bool justDidStyle;

        protected PelravoGame game;

        /// <summary>
        /// Moved to the player and switched on at every collision, switched off by Reset, and drawn
        /// after the blocks.
        /// </summary>
        public ParticleRing particleRing;

        // Set post tint to change the default colour of the blocks that have the player Bounced.
        public Vector4 PreTint;
        /// <summary>
        /// Reset gives PreTint to every block; NotifyCollision replaces it with PostTint when it
        /// colours a block.
        /// </summary>
        public Vector4 PostTint;

        /// <summary>
        /// Count of ordinary blocks; the start and goal blocks come on top of it, so
        /// collisionInstances holds numBlocks + 2 boxes.
        /// </summary>
        protected int numBlocks;
        protected float scaleFactor = 1f;

        // All the blocks in the level
        protected InstancedModel instancedModel;

        protected List<ObjectInstance> instances;
        /// <summary>
        /// Scratch arrays shared by both render methods; each batch resizes them to its exact count
        /// before filling, so every slot is overwritten.
        /// </summary>
        protected Matrix[] instanceTransforms;
        protected Vector4[] tintInstances;

        protected List<CollisionBox> collisionInstances;

        /// <summary>
        /// True once a type-zero block has been coloured, and stays true until Reset.
        /// </summary>
        protected bool[] beenJumpedOn;

        protected BlockType[] blockTypes;
        /// <summary>
        /// Number of blocks of each type, indexed by the type's int value. BlockTypeDecrement,
        /// BlockTypeIncrement and BlockTypeSet keep it in step with blockTypes, so the render
        /// methods can size their batches without counting.
        /// </summary>
        protected int[] blocktypeCounts = new int[4];

        /// <summary>
        /// Index passed to the previous NotifyCollision in play. Reset sets it to -1, so the first
        /// hit is never taken as a repeat.
        /// </summary>
        protected int lastBouncedIndex;

        // Goal, also an InstancedModel
        protected Texture2D goalTex;
        protected InstancedModel goal;
        protected ObjectInstance goalInstance;
        /// <summary>
        /// One-element arrays, so the single goal block and the single start block can go through
        /// DrawInstances.
        /// </summary>
        protected Matrix[] goalTransform;
        protected Vector4[] goalTint;

        // Start, also an InstancedModel
        protected Texture2D startTex;
        protected InstancedModel start;
        protected ObjectInstance startInstance;
        protected Matrix[] startTransform;
        protected Vector4[] startTint;

        // Blocks (models with a replacement texture)
        protected Texture2D twoTex;
        protected InstancedModel twoModel;
        protected Texture2D threeTex;
        protected InstancedModel threeModel;
        protected Texture2D fourTex;
        protected InstancedModel fourModel;

        #region Score Variables

        /// <summary>
        /// Raised by IncrementStyle and lowered when a style move is followed by a hit that is not
        /// a fresh bounce; StyleBonus pays 100 per point.
        /// </summary>
        protected int styleMultiplier;
        protected int multiplier;
        protected int multiplierRing;
        /// <summary>
        /// Fresh bounces since the last broken chain; topCombo keeps the largest value whenever a
        /// chain ends or the level is won.
        /// </summary>
        protected int combo;
        protected int topCombo;

        protected int score;
        protected int blocksColoured;

        public int StyleBonus
        { 
            get
            {
                return styleMultiplier * 100;
            }
        }

        public int LevelNumber
        {
            get
            {
                return levelNumber;
            }
        }

        /// <summary>
        /// Clamped to 1..5. Going over 5 also pins the ring at 6, so at the top the ring setter's
        /// wrap (ring 7 becomes 1, multiplier becomes 6) ends as multiplier 5, ring 6.
        /// </summary>
        public virtual int Multiplier
        {
            get { return multiplier; }
            set
            {
                multiplier = value;
                if (multiplier > 5)
                {
                    multiplier = 5;
                    multiplierRing = 6;
                }
                else if (multiplier < 1)
                {
                    multiplier = 1;
                }
            }
        }

        /// <summary>
        /// Counts bounces toward the next multiplier. A value above 6 wraps to 1 and adds one to
        /// Multiplier: multiplier 2 with ring 6, plus one bounce, gives multiplier 3, ring 1. The
        /// Multiplier setter writes the field directly, so the two setters do not recurse.
        /// </summary>
        public int MultiplierRing
        {
            get { return multiplierRing; }
            set
            {
                multiplierRing = value;
                if (multiplierRing > 6)
                {
                    multiplierRing = 1;
                    Multiplier = Multiplier + 1;
                }
            }
        }

        /// <summary>
        /// Treats multiplier and ring as one progress count of six steps per multiplier level.
        /// Multiplier 3 with ring 2 gives 100 × (12 + 2) = 1400, and the cap of 5 and 6 gives 3000.
        /// </summary>
        public int MultiplierBonus
        {
            get
            {
                return 100 * (6 * (Multiplier - 1) + MultiplierRing);
            }
        }

        public int Combo
        {
            get
            {
                return combo;
            }
        }
        
        public int TopCombo
        {
            get
            {
                return topCombo;
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// These setters push one value into every model they name. twoModel, threeModel,
        /// fourModel, start and goal exist only after Initialise, so set these after it.
        /// </summary>
        public RenderingTechnique RenderingTechnique
        {
            set
            {
                instancedModel.RenderingTechnique = value;
                twoModel.RenderingTechnique = value;
                threeModel.RenderingTechnique = value;
                fourModel.RenderingTechnique = value;
                goal.RenderingTechnique = value;
                start.RenderingTechnique = value;
            }
        }

        public RenderingTechnique RenderingTechniqueStartAndEnd
        {
            set
            {
                goal.RenderingTechnique = value;
                start.RenderingTechnique = value;
            }
        }

        public RenderingTechnique RenderingTechniqueAll
        {
            set
            {
                instancedModel.RenderingTechnique = value;
                twoModel.RenderingTechnique = value;
                threeModel.RenderingTechnique = value;
                fourModel.RenderingTechnique = value;
                goal.RenderingTechnique = value;
                start.RenderingTechnique = value;
            }
        }

        public float VertexOffset
        {
            set
            {
                instancedModel.VertexOffset = value;
                twoModel.VertexOffset = value;
                threeModel.VertexOffset = value;
                fourModel.VertexOffset = value;
                goal.VertexOffset = value;
                start.VertexOffset = value;
            }
        }

        public Texture2D RandomTexture
        {
            set
            {
                instancedModel.RandomTexture = value;
                twoModel.RandomTexture = value;
                threeModel.RandomTexture = value;
                fourModel.RandomTexture = value;
                goal.RandomTexture = value;
                start.RandomTexture = value;
            }
        }

        public PelravoGame Game
        {
            set
            {
                game = value;
            }
        }

        public int Score
        {
            get { return score; }
        }

        /// <summary>
        /// Truncated percentage: 16 of 25 blocks gives 64.
        /// </summary>
        public int PercentColoured
        {
            get { return (int)(100f*blocksColoured/numBlocks); }
        }

        public int BlocksColoured
        {
            get { return blocksColoured; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// Load the block textures
        /// </summary>
        public ILevel()
        {
            // Runs before the derived constructor's body, so the textures load before numBlocks
            // and instancedModel are known.
            goalTex = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "goal"));
            startTex = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "start"));
            twoTex = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "two"));
            threeTex = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "three"));
            fourTex = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, "four"));
        }

        /// <summary>
        /// Initialises the level
        /// </summary>    
        public virtual void Initialise()
        {
            // Needs numBlocks, scaleFactor, instancedModel and game to be set already.
            instances = new List<ObjectInstance>(numBlocks);
            collisionInstances = new List<CollisionBox>(numBlocks);

            beenJumpedOn = new bool[numBlocks];

            // Initialise instances to a list of ObjectInstances
            for (int i = 0; i < numBlocks; i++)
            {
                instances.Add(new ObjectInstance());
                instances[i].Scale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

                // On x and z the box reaches 30 scaled units plus a 5 margin each way. On y it
                // runs from 30 scaled units plus 5 below the block's origin up to the origin. At
                // scale 1.5 that is (-50, -50, -50) to (50, 0, 50).
                var c = new CollisionBox(new Vector3(scaleFactor * -30, scaleFactor * -30, scaleFactor * -30) - new Vector3(5, 5, 5),
                    new Vector3(scaleFactor * 30 + 5, 0, scaleFactor * 30 + 5), new Vector3(0, 0, 0));
                collisionInstances.Add(c);
                // Each box is registered with the game here, but its position is set only later,
                // by Reset.
                game.RegisterPhysicalObject(c);
            }

            // Initialise start to a model with replacement texture
            start = instancedModel.Clone();
            start.ReplacementTexture = startTex;

            startInstance = new ObjectInstance();
            startInstance.Tint = new Vector4(1f, 1f, 1f, 1f);
            startInstance.Scale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

            {
            // The start box goes at list index numBlocks, right after the blocks, and Reset
            // reaches it as Count - 2. The braces keep each c local.
            var c = new CollisionBox(new Vector3(scaleFactor * -30, scaleFactor * -30, scaleFactor * -30) - new Vector3(5, 5, 5),
                new Vector3(scaleFactor * 30 + 5, 0, scaleFactor * 30 + 5), new Vector3(0, 0, 0));
            collisionInstances.Add(c);
            game.RegisterPhysicalObject(c);
            }

            startTransform = new Matrix[1];
            startTint = new Vector4[1];

            // Do the same for goal
            goal = instancedModel.Clone();
            goal.ReplacementTexture = goalTex;

            goalInstance = new ObjectInstance();
            goalInstance.Tint = new Vector4(1f, 1f, 1f, 1f);
            goalInstance.Scale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

            {
            // The goal box goes last, at index numBlocks + 1; NotifyCollision treats that index as
            // the goal, and Reset reaches it as Count - 1.
            var c = new CollisionBox(new Vector3(scaleFactor * -30, scaleFactor * -30, scaleFactor * -30) - new Vector3(5, 5, 5),
                new Vector3(scaleFactor * 30 + 5, 0, scaleFactor * 30 + 5), new Vector3(0, 0, 0));
            collisionInstances.Add(c);
            game.RegisterPhysicalObject(c);
            }

            goalTransform = new Matrix[1];
            goalTint = new Vector4[1];

            // Do the same for blocks with all plain textures
            twoModel = instancedModel.Clone();
            // Types one to three each draw with a clone of instancedModel that carries its own
            // texture; type zero draws with instancedModel itself.
            twoModel.ReplacementTexture = twoTex;

            threeModel = instancedModel.Clone();
            threeModel.ReplacementTexture = threeTex;

            fourModel = instancedModel.Clone();
            fourModel.ReplacementTexture = fourTex;

            // Initialise all blocktypes to type one
            blockTypes = new BlockType[numBlocks];

            for (int i = 0; i < numBlocks; i++)
            {
                blockTypes[i] = BlockType.One;
            }

            // Every block starts as BlockType.One, and that type is counted in slot 0. Render and
            // NotifyCollision likewise treat int value 0 as the colourable type.
            blocktypeCounts[0] = numBlocks;

            // Reset runs last because it needs the lists, the flags and particleRing to exist.
            Reset();
        }

        #region BlockType Management

        /// <summary>
        /// Replaces the current blocktype at index with the type one step lighter on the list
        /// </summary>
        /// <param name="index"></param>
        protected void BlockTypeDecrement(int index)
        {
            // Precondition: the block's type is above zero. NotifyCollision calls this only in
            // that case.
            BlockType currentType = blockTypes[index];

            blocktypeCounts[(int)currentType] -= 1;
            blocktypeCounts[(int)currentType - 1] += 1;

            blockTypes[index] = blockTypes[index] - 1;
        }

        /// <summary>
        /// Replaces the current blocktype at index with the type one step heaver on the list
        /// </summary>
        /// <param name="index"></param>
        protected void BlockTypeIncrement(int index)
        {
            // Precondition: the block's type is below 3, the last count slot.
            BlockType currentType = blockTypes[index];

            blocktypeCounts[(int)currentType] -= 1;
            blocktypeCounts[(int)currentType + 1] += 1;

            blockTypes[index] = blockTypes[index] + 1;
        }

        /// <summary>
        /// Replaces the current type at index with the type passed in
        /// </summary>
        /// <param name="index"></param>
        /// <param name="type"></param>
        protected void BlockTypeSet(int index, BlockType type)
        {
            // Moves one count from the old type's slot to the new type's slot; setting the same
            // type leaves the counts unchanged.
            BlockType currentType = blockTypes[index];

            blocktypeCounts[(int)currentType] -= 1;
            blocktypeCounts[(int)type] += 1;

            blockTypes[index] = type;
        }

        #endregion
        
        /// <summary>
        /// Reset all game variables for the start of a new level
        /// </summary>
        public virtual void Reset()
        {
            // Derived Reset methods must set the instances' positions before calling this, because
            // each block's collision box is moved to that position here.
            for (int i = 0; i < numBlocks; i++) 
            {
                beenJumpedOn[i] = false;
                collisionInstances[i].Move(instances[i].Position);
                instances[i].Tint = PreTint;
            }

            // Move the start and goal collision boxes
            collisionInstances[collisionInstances.Count - 2].Move(startInstance.Position);
            // The last two boxes are start, then goal, in the order Initialise added them.
            collisionInstances[collisionInstances.Count - 1].Move(goalInstance.Position);

            particleRing.IsActive = false;

            score = 0;
            blocksColoured = 0;

            multiplier = 1;
            // Multiplier 1 with ring 0 makes MultiplierBonus 0.
            multiplierRing = 0;
            combo = 0;
            topCombo = 0;
            
            lastBouncedIndex = -1;

            styleMultiplier = 0;
            justDidStyle = false;
        }

        public virtual void Dispose()
        {
            startTex.Dispose();
            goalTex.Dispose();
            game = null;
        }

        /// <summary>
        /// Renders parts of the level selected in selection
        /// </summary>
        /// <param name="blocksToRender">All, Player</param>
        public virtual void RenderSelected(BlocksToRender blocksToRender)
        {
            // Turned on once, and it covers every batch below.
            BaseGame.AlphaBlending = true; 

            switch (blocksToRender)
            {
                case (BlocksToRender.PlayerOnes):
                    // Sized to blocksColoured, which NotifyCollision raises exactly when it sets a
                    // beenJumpedOn flag, so the fill below uses every slot.
                    Array.Resize(ref instanceTransforms, blocksColoured);
                    Array.Resize(ref tintInstances, blocksColoured);

                    int index = 0;
                    for (int i = 0; i < instances.Count; i++)
                    {
                        if (beenJumpedOn[i])
                        {
                            instanceTransforms[index] = instances[i].RenderMatrix;
                            tintInstances[index] = instances[i].Tint;
                            index++;
                        }
                    }

                    // Blocks are marked jumped on only while they are type zero, so they draw with
                    // the type-zero model.
                    instancedModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix,
                                                 BaseGame.ProjectionMatrix);

                    goalTransform[0] = goalInstance.RenderMatrix;
                    goalTint[0] = goalInstance.Tint;
                    goal.DrawInstances(goalTransform, goalTint, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
                    startTransform[0] = startInstance.RenderMatrix;
                    startTint[0] = startInstance.Tint;
                    start.DrawInstances(startTransform, startTint, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);

                    break;

                case (BlocksToRender.PlayerTwos):
                    break;

                case (BlocksToRender.NotJumpedOn):
                    // Starts from the uncoloured count and subtracts types one to three, leaving
                    // the uncoloured type-zero blocks. For example, 25 blocks with 5 coloured, 4
                    // of type one and 2 of type three leave 14.
                    int size = numBlocks - blocksColoured;

                    for (int type = 1; type < 4; type++)
                    {
                        if (blocktypeCounts[type] > 0)
                        {
                            size -= blocktypeCounts[type];
                            Array.Resize(ref instanceTransforms, blocktypeCounts[type]);
                            Array.Resize(ref tintInstances, blocktypeCounts[type]);

                            int blockIndex = 0;
                            for (int i = 0; i < instances.Count; i++)
                            {
                                // Only uncoloured blocks are drawn here; coloured ones belong to
                                // the PlayerOnes pass.
                                if ((int)blockTypes[i] == type && !beenJumpedOn[i])
                                {
                                    instanceTransforms[blockIndex] = instances[i].RenderMatrix;
                                    tintInstances[blockIndex] = instances[i].Tint;
                                    blockIndex++;
                                }
                            }

                            // Type 1 draws with twoModel, type 2 with threeModel and type 3 with
                            // fourModel.
                            switch (type)
                            {
                                case (1):
                                    twoModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix,
                                                               BaseGame.ProjectionMatrix);
                                    break;

                                case (2):
                                    threeModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix,
                                                                 BaseGame.ProjectionMatrix);
                                    break;

                                case (3):
                                    fourModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix,
                                                                BaseGame.ProjectionMatrix);
                                    break;
                            }
                        }
                    }

                    Array.Resize(ref instanceTransforms, size);
                    Array.Resize(ref tintInstances, size);

                    int newIndex = 0;
                    for (int i = 0; i < instances.Count; i++)
                    {
                        if ((int)blockTypes[i] == 0 && !beenJumpedOn[i])
                        {
                            instanceTransforms[newIndex] = instances[i].RenderMatrix;
                            tintInstances[newIndex] = instances[i].Tint;
                            newIndex++;
                        }
                    }

                    instancedModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix,
                                                 BaseGame.ProjectionMatrix);

                    // The particle ring is drawn in this pass only, not in PlayerOnes.
                    particleRing.Render();

                    break;
            }
        }

        /// <summary>
        /// Renders the level, the Blocks, Goal and Start objects
        /// </summary>
        public virtual void Render()
        {
            // Draws every block, coloured or not, in one batch per type; coloured blocks differ
            // only by their PostTint.
            for (int i = 0; i < 4; i++)
            {
                // Types with no blocks are skipped, so no zero-instance batch is drawn.
                if (blocktypeCounts[i] > 0)
                {
                    Array.Resize(ref instanceTransforms, blocktypeCounts[i]);
                    Array.Resize(ref tintInstances, blocktypeCounts[i]);

                    int index = 0;
                    for (int j = 0; j < instances.Count; j++)
                    {
                        if ((int)blockTypes[j] == i)
                        {
                            instanceTransforms[index] = instances[j].RenderMatrix;
                            tintInstances[index] = instances[j].Tint;
                            index++;
                        }
                    }

                    BaseGame.AlphaBlending = true;

                    switch(i)
                    {
                        case(0):
                    instancedModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix,
                                                 BaseGame.ProjectionMatrix);
                            break;
                        case(1):
                    twoModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix,
                                               BaseGame.ProjectionMatrix);
                            break;
                        case(2):
                    threeModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix,
                                                 BaseGame.ProjectionMatrix);
                            break;
                        case(3):
                    fourModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix,
                                                BaseGame.ProjectionMatrix);
                            break;
                    }
                }
            }


            // Goal and start are drawn after the blocks, and the particle ring last.
            goalTransform[0] = goalInstance.RenderMatrix;
            goalTint[0] = goalInstance.Tint;
            goal.DrawInstances(goalTransform, goalTint, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
            startTransform[0] = startInstance.RenderMatrix;
            startTint[0] = startInstance.Tint;
            start.DrawInstances(startTransform, startTint, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);

            particleRing.Render();
        }

        /// <summary>
        /// Each call adds a style point and marks it as pending, until the next handled collision
        /// decides whether it stands.
        /// </summary>
        public void IncrementStyle()
        {
            styleMultiplier++;
            justDidStyle = true;
        }

        public virtual void Update() 
        {
            // Every model takes the player's current position as its shadow caster, so game must
            // already be set.
            instancedModel.ShadowCaster = game.Player.Position;
            twoModel.ShadowCaster = game.Player.Position;
            threeModel.ShadowCaster = game.Player.Position;
            fourModel.ShadowCaster = game.Player.Position;
            goal.ShadowCaster = game.Player.Position;
            start.ShadowCaster = game.Player.Position;

            particleRing.Update();
        }

        public virtual void NotifyMessageBoxInput()
        { }

        /// <summary>
        /// Notifies the level that the player has hit a block
        /// </summary>
        /// <param name="index"></param>
        public virtual void NotifyCollision(int index)
        {
            // The ring fires on every collision, whatever the game state.
            particleRing.CenterPosition = game.Player.Position;
            particleRing.IsActive = true;

            // Scoring runs only while the game is Starting or InProgress; in other states all
            // counters and lastBouncedIndex stay as they are.
            if (game.CurrentGameState == GameState.InProgress || game.CurrentGameState == GameState.Starting)
            {
                if (index < numBlocks)
                {
                    // If the block is not currently yellow
                    if (blockTypes[index] != 0 && index != lastBouncedIndex)
                    {
                        // A fresh hit on a raised block adds to the combo and the ring and lowers
                        // the block's type one step. It gives no score, colours nothing, and
                        // leaves the style point standing.
                        combo++;
                        MultiplierRing++;

                        BlockTypeDecrement(index);
                    }
                    // If the block is currently yellow, and is not the block we bounced on last
                    else if (blockTypes[index] == 0 && index != lastBouncedIndex && !beenJumpedOn[index])
                    {
                        combo++;
                        MultiplierRing++;

                        // Only this branch colours a block, so it is the only path that raises
                        // blocksColoured and score.
                        beenJumpedOn[index] = true;

                        blocksColoured++;
                        instances[index].Tint = PostTint;

                        // Multiplier is an integer, so this adds 100 per multiplier level, e.g.
                        // 300 at multiplier 3.
                        score += (int)Math.Round(Multiplier * 100f);
                    }
                    // If it has been bounced in the same frame we want to ignore, and if it has already been bounced.
                    else
                    {
                        // Take off a multiplier if it has been, but it doesn't count as a bounce
                        if (justDidStyle)
                            styleMultiplier--;

                        // Reached when the index repeats the last hit or names a block already
                        // coloured. The chain ends, and topCombo keeps the best value so far.
                        if (combo > topCombo)
                        {
                            topCombo = combo;
                        }

                        combo = 0;
                        MultiplierRing = 0;
                        // Integer halving: 5 becomes 2, 3 becomes 1, and 1 becomes 0, which the
                        // setter lifts back to 1. Setting the ring to 0 through its property
                        // changes nothing else.
                        Multiplier = Multiplier / 2;
                    }
                }
                else if (index == numBlocks + 1)
                {
                    // Take off a multiplier if it has been, reaching the goal is not a bounce
                    if (justDidStyle)
                        styleMultiplier--;

                    // Strictly over 60 percent: 16 of 25 blocks (64) wins, but 15 (60) does not.
                    if (PercentColoured > 60)
                    {
                        // The running combo ends with the level, so it may be the top combo.
                        if (combo > topCombo)
                        {
                            topCombo = combo;
                        }
                        game.CurrentGameState = GameState.Won;
                    }
                    else
                    {
                        // Too few blocks are coloured, so play continues and the game is only
                        // flagged.
                        game.TooEarlyAtGoal = true;
                    }
                }
                // If it has been bounced in the same frame we want to ignore.
                else
                {
                    // Take off a multiplier if it has been, but it doesn't count as a bounce
                    if (justDidStyle)
                        styleMultiplier--;
                }

                // The start box's index, numBlocks, and any index past the goal only take back a
                // pending style point. Every handled index, goal and start included, becomes the
                // last hit, so hitting the same index next breaks the combo.
                lastBouncedIndex = index;
                justDidStyle = false;
            }
        }
    }
}
