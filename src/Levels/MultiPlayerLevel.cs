/*
 * Tracks who owns each block in a two-player level, along with each player's multiplier. Each
 * block is neutral or held by one player at a strength of one to four. The combined block-type
 * counts that drive rendering are kept alongside. Apart from Reset setting every block back to
 * neutral, only NotifyCollision changes ownership. The active player's hit does one of three
 * things: it captures a neutral block, weakens or flips an opponent's block by that player's
 * multiplier, or halves the player's own multiplier when they land on a block they already hold.
 * RenderSelected groups the blocks by owner and strength and draws each group with the model for
 * that strength. Initialise has to run before Reset, because Reset writes into the ownership array
 * that Initialise allocates.
 */
using System;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Game;
using Pelravo.Helpers;
using Pelravo.Shaders;

namespace Pelravo.Levels
{
    public class MultiPlayerLevel : ILevel
    {
        /// <summary>
        /// The sign gives the owner: negative for player one, positive for player two. The
        /// magnitude gives the strength, so Math.Abs(value) - 1 indexes blocktypeCounts. A neutral
        /// block captured by a player takes that player's current multiplier as its strength.
        /// </summary>
        protected enum BlockOwnership
        {
            PlayerOneFour = -4,
            PlayerOneThree = -3,
            PlayerOneTwo = -2,
            PlayerOne = -1,
            Neutral = 0,
            PlayerTwo = 1,
            PlayerTwoTwo = 2,
            PlayerTwoThree = 3,
            PlayerTwoFour = 4
        }
        /// <summary>
        /// Holds one entry per block, indexed the same way as instances and sized to numBlocks in
        /// Initialise.
        /// </summary>
        protected BlockOwnership[] blockOwnership;

        /// <summary>
        /// Hit effect for player two; NotifyCollision uses the inherited particleRing for player
        /// one.
        /// </summary>
        public ParticleRing particleRing2;
        public Vector4 PostTintHigh;

        /// <summary>
        /// Tint given to blocks that player two owns, the counterpart of PostTint for player one.
        /// </summary>
        public Vector4 PostTintTwo;
        public Vector4 PostTintTwoHigh;
        /// <summary>
        /// Number of blocks each player holds. RenderSelected sizes the neutral batch as numBlocks
        /// minus both counts, so together they must equal the number of non-neutral entries in
        /// blockOwnership.
        /// </summary>
        protected int playerOneOwns, playerTwoOwns;

        /// <summary>
        /// Player two's multiplier, kept within 1..4 by P2Multiplier, and the ring counter that
        /// raises it. Player one uses the inherited multiplier and multiplierRing.
        /// </summary>
        protected int p2Multiplier;
        protected int p2MultiplierRing;

        public int PlayerOneOwns
        {
            // Returns the percentage of all blocks owned, truncated. The 100f makes the division
            // fractional before the cast, so 20 of 61 blocks gives 32.79 and returns 32.
            get { return (int)(100f * playerOneOwns / numBlocks); }
        }
        public int PlayerTwoOwns
        {
            get { return (int)(100f * playerTwoOwns / numBlocks); }
        }

        public int P2Multiplier
        {
            get { return p2Multiplier; }
            // Clamps the value to 1..4. Going past 4 also pins the ring at 6. From then on, each
            // ring increment reaches 7, wraps to 1 and pushes the multiplier to 5, which this
            // setter clamps back to 4 with the ring at 6.
            set
            {
                p2Multiplier = value;
                if (p2Multiplier < 1)
                {
                    p2Multiplier = 1;
                }
                else if (p2Multiplier > 4)
                {
                    p2Multiplier = 4;
                    p2MultiplierRing = 6;
                }
            }
        }

        /// <summary>
        /// Same clamping as P2Multiplier, applied to player one's inherited fields.
        /// </summary>
        public override int Multiplier
        {
            get { return multiplier; }
            set
            {
                multiplier = value;
                if (multiplier < 1)
                {
                    multiplier = 1;
                }
                else if (multiplier > 4)
                {
                    multiplier = 4;
                    multiplierRing = 6;
                }
            }
        }
        public int P2MultiplierRing
        {
            get { return p2MultiplierRing; }
            // Passing 6 wraps the ring to 1 and raises P2Multiplier by one. For example,
            // multiplier 2 with ring 6 becomes ring 1 and multiplier 3 after one increment.
            // NotifyCollision only ever increments this value or sets it to 0.
            set
            {
                p2MultiplierRing = value;
                if (p2MultiplierRing > 6)
                {
                    p2MultiplierRing = 1;
                    P2Multiplier += 1;
                }
            }
        }

        #region Public Methods

        public override void Initialise()
        {
            // Sized by numBlocks as it stands at this point, so numBlocks must already be set.
            blockOwnership = new BlockOwnership[numBlocks];
            base.Initialise();
        }

        public override void Reset()
        {
            // Puts the start texture on the goal, then returns every block, both ownership
            // counters and both players' multipliers and rings to their starting values before the
            // base reset runs.
            goal.ReplacementTexture = startTex;
            for (int i = 0; i < numBlocks; i++)
            {
                blockOwnership[i] = BlockOwnership.Neutral;
            }
            particleRing2.IsActive = false;
            playerOneOwns = 0;
            playerTwoOwns = 0;
            multiplier = 1;
            multiplierRing = 0;
            p2Multiplier = 1;
            p2MultiplierRing = 0;
            base.Reset();
        }

        public override void Update()
        {
            // Advances player two's hit ring, then runs the inherited update.
            particleRing2.Update();
            base.Update();
        }

        /// <summary>
        /// Draws one subset of blocks per call, with alpha blending on: player one's blocks plus
        /// the start marker, player two's blocks plus the goal, or the neutral blocks plus player
        /// one's hit ring. Each owned batch reuses instanceTransforms and tintInstances, resized to
        /// the exact number of matching blocks so that DrawInstances gets only that group.
        /// </summary>
        public override void RenderSelected(BlocksToRender blocksToRender)
        {
            BaseGame.AlphaBlending = true;

            switch (blocksToRender)
            {
                case BlocksToRender.PlayerOnes:
                    // j runs from -4 to -1, so each player-one strength is drawn as its own batch.
                    // blocktypeCounts is indexed by strength alone and shared by both players, so
                    // a nonzero count can still produce an empty batch when only player two holds
                    // that strength.
                    for (int j = -4; j < 0; j++)
                    {
                        if (blocktypeCounts[Math.Abs(j) - 1] > 0)
                        {
                            // The first pass counts the matching blocks so the arrays are resized
                            // once. The second pass fills them in instance order.
                            int k = 0;
                            for (int i = 0; i < instances.Count; i++)
                            {
                                if ((int)blockOwnership[i] == j)
                                {
                                    k++;
                                }
                            }
                            Array.Resize(ref instanceTransforms, k);
                            Array.Resize(ref tintInstances, k);
                            int l = 0;
                            for (int i = 0; i < instances.Count; i++)
                            {
                                if ((int)blockOwnership[i] == j)
                                {
                                    instanceTransforms[l] = instances[i].RenderMatrix;
                                    tintInstances[l] = instances[i].Tint;
                                    l++;
                                }
                            }

                            // Strength selects the model. Strength one uses instancedModel with
                            // whatever technique it already has; higher strengths each use their
                            // own model, switched to Lambert just before drawing.
                            switch (j)
                            {
                                case -1:
                                    //draw transparently
                                    instancedModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
                                    break;
                                case -2:
                                    twoModel.RenderingTechnique = RenderingTechnique.Lambert;
                                    twoModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
                                    break;
                                case -3:
                                    threeModel.RenderingTechnique = RenderingTechnique.Lambert;
                                    threeModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
                                    break;
                                case -4:
                                    fourModel.RenderingTechnique = RenderingTechnique.Lambert;
                                    fourModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
                                    break;
                            }
                        }
                    }
                    // The start marker is drawn in the player-one pass through one-element arrays.
                    startTransform[0] = startInstance.RenderMatrix;
                    startTint[0] = startInstance.Tint;
                    start.DrawInstances(startTransform, startTint, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
                    break;
                case BlocksToRender.PlayerTwos:
                    // Mirror of the player-one pass for strengths 1..4, followed by the goal.
                    for (int j = 1; j <= 4; j++)
                    {
                        if (blocktypeCounts[j - 1] > 0)
                        {
                            int k = 0;
                            for (int i = 0; i < instances.Count; i++)
                            {
                                if ((int)blockOwnership[i] == j)
                                {
                                    k++;
                                }
                            }
                            Array.Resize(ref instanceTransforms, k);
                            Array.Resize(ref tintInstances, k);
                            int l = 0;
                            for (int i = 0; i < instances.Count; i++)
                            {
                                if ((int)blockOwnership[i] == j)
                                {
                                    instanceTransforms[l] = instances[i].RenderMatrix;
                                    tintInstances[l] = instances[i].Tint;
                                    l++;
                                }
                            }
                            switch (j)
                            {
                                case 1:
                                    instancedModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix); break;
                                case 2:
                                    twoModel.RenderingTechnique = RenderingTechnique.Lambert;
                                    twoModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix); break;
                                case 3:
                                    threeModel.RenderingTechnique = RenderingTechnique.Lambert;
                                    threeModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix); break;
                                case 4:
                                    fourModel.RenderingTechnique = RenderingTechnique.Lambert;
                                    fourModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix); break;
                            }
                        }
                    }
                    goalTransform[0] = goalInstance.RenderMatrix;
                    goalTint[0] = goalInstance.Tint;
                    goal.DrawInstances(goalTransform, goalTint, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
                    break;
                case BlocksToRender.NotJumpedOn:
                    // Sized from the ownership counters rather than by counting, so the fill below
                    // only fits if the counters agree with blockOwnership. For example, 61 blocks
                    // with 10 and 7 owned gives 44 slots.
                    Array.Resize(ref instanceTransforms, numBlocks - playerOneOwns - playerTwoOwns);
                    Array.Resize(ref tintInstances, numBlocks - playerOneOwns - playerTwoOwns);
                    int index = 0;
                    for (int i = 0; i < instances.Count; i++)
                    {
                        if ((int)blockOwnership[i] == 0)
                        {
                            instanceTransforms[index] = instances[i].RenderMatrix;
                            tintInstances[index] = instances[i].Tint;
                            index++;
                        }
                    }
                    instancedModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
                    // Player one's hit ring is drawn with the neutral blocks; player two's ring is
                    // drawn in Render.
                    particleRing.Render();
                    break;
                default:
                    break;
            }
        }

        public override void Render()
        {
            // Draws player two's hit ring, then the inherited render.
            particleRing2.Render();
            base.Render();
        }

        /// <summary>
        /// Handles the active player landing on block index. The hit ring for that player is moved
        /// to the player and activated even when no game is in progress. Ownership changes only
        /// while either player's state is InProgress.
        /// </summary>
        public override void NotifyCollision(int index)
        {
            if (game.ActivePlayer == 0)
            {
                particleRing.CenterPosition = game.Player.Position;
                particleRing.IsActive = true;
            }
            else
            {
                particleRing2.CenterPosition = game.Player.Position;
                particleRing2.IsActive = true;
            }
            // The cast runs only when player one's state is not InProgress, and at that point game
            // has to be a MultiPlayerGame.
            if (game.CurrentGameState == GameState.InProgress || ((MultiPlayerGame)game).PlayerTwoState == GameState.InProgress)
            {
                // Indices at or above numBlocks leave ownership unchanged.
                if (index < numBlocks)
                {
                    //the neutral case
                    switch (blockOwnership[index])
                    {
                        case BlockOwnership.Neutral:
                            if (game.ActivePlayer == 0)
                            {
                                // A capture by player one stores the negated multiplier, so the
                                // block becomes PlayerOne through PlayerOneFour.
                                MultiplierRing++;
                                blockOwnership[index] = (BlockOwnership)(-Multiplier);
                                instances[index].Tint = PostTint;
                                playerOneOwns++;
                            }
                            else
                            {
                                // The ring is advanced before P2Multiplier is read. With
                                // multiplier 1 and ring 6, the increment wraps the ring, raises
                                // the multiplier to 2, and this block is taken as PlayerTwoTwo.
                                P2MultiplierRing++;
                                blockOwnership[index] = (BlockOwnership)P2Multiplier;
                                instances[index].Tint = PostTintTwo;
                                playerTwoOwns++;
                            }
                            // A neutral block is counted as strength one. Its count moves from
                            // blocktypeCounts[0] to its new strength's slot and blockTypes is
                            // updated; a strength-one capture needs no change.
                            switch (blockOwnership[index])
                            {
                                case BlockOwnership.Neutral:
                                case BlockOwnership.PlayerOne:
                                case BlockOwnership.PlayerTwo:
                                    break;
                                case BlockOwnership.PlayerOneTwo:
                                case BlockOwnership.PlayerTwoTwo:
                                    blocktypeCounts[0] -= 1;
                                    blocktypeCounts[1] += 1;
                                    blockTypes[index] = BlockType.Two;
                                    break;
                                case BlockOwnership.PlayerOneThree:
                                case BlockOwnership.PlayerTwoThree:
                                    blocktypeCounts[0] -= 1;
                                    blocktypeCounts[2] += 1;
                                    blockTypes[index] = BlockType.Three;
                                    break;
                                case BlockOwnership.PlayerOneFour:
                                case BlockOwnership.PlayerTwoFour:
                                    blocktypeCounts[0] -= 1;
                                    blocktypeCounts[3] += 1;
                                    blockTypes[index] = BlockType.Four;
                                    break;
                            }
                            break;
                        case BlockOwnership.PlayerOne:
                        case BlockOwnership.PlayerOneTwo:
                        case BlockOwnership.PlayerOneThree:
                        case BlockOwnership.PlayerOneFour:
                            // Player two landing on a player-one block attacks it. Player one
                            // landing on it instead takes the penalty in the else branch.
                            if (game.ActivePlayer == 1)
                            {
                                BlockOwnership oldOwnership = blockOwnership[index];
                                // As with a capture, the ring is advanced first, so a wrap raises
                                // P2Multiplier before it is applied below.
                                P2MultiplierRing++;
                                // Adds P2Multiplier toward the positive side, and a result of 0 or
                                // more is bumped by one so Neutral is skipped. PlayerOneThree (-3)
                                // with multiplier 2 gives -1 and stays player one's. PlayerOneTwo
                                // (-2) with multiplier 2 gives 0, then 1, so player two takes it.
                                // PlayerOne (-1) with multiplier 4 gives 3, then 4.
                                blockOwnership[index] = (BlockOwnership)((int)blockOwnership[index] + P2Multiplier);
                                if ((int)blockOwnership[index] >= 0)
                                {
                                    blockOwnership[index] = (BlockOwnership)((int)blockOwnership[index] + 1);
                                }
                                // Only a change of sign moves the block between the counters and
                                // recolours it. A block that is only weakened keeps player one's
                                // tint.
                                if ((int)blockOwnership[index] > 0)
                                {
                                    instances[index].Tint = PostTintTwo;
                                    playerTwoOwns += 1;
                                    playerOneOwns -= 1;
                                }
                                BlockOwnership newOwnership = blockOwnership[index];
                                // Moves the block's count from its old strength slot to its new
                                // one. Every result of old plus 1..4 has a case below;
                                // PlayerOneFour plus 4, for example, lands on PlayerTwo. Where old
                                // and new strength match, such as PlayerOne to PlayerTwo, the
                                // count is put back and blockTypes is left alone.
                                switch (oldOwnership)
                                {
                                    case BlockOwnership.PlayerOneFour:
                                        blocktypeCounts[3] -= 1;
                                        switch (newOwnership)
                                        {
                                            case BlockOwnership.PlayerOne:
                                            case BlockOwnership.PlayerTwo:
                                                blocktypeCounts[0] += 1;
                                                blockTypes[index] = BlockType.One;
                                                break;
                                            case BlockOwnership.PlayerOneTwo:
                                                blocktypeCounts[1] += 1;
                                                blockTypes[index] = BlockType.Two;
                                                break;
                                            case BlockOwnership.PlayerOneThree:
                                                blocktypeCounts[2] += 1;
                                                blockTypes[index] = BlockType.Three;
                                                break;
                                        }
                                        break;
                                    case BlockOwnership.PlayerOneThree:
                                        blocktypeCounts[2] -= 1;
                                        switch (newOwnership)
                                        {
                                            case BlockOwnership.PlayerOneTwo:
                                            case BlockOwnership.PlayerTwoTwo:
                                                blocktypeCounts[1] += 1;
                                                blockTypes[index] = BlockType.Two;
                                                break;
                                            case BlockOwnership.PlayerOne:
                                            case BlockOwnership.PlayerTwo:
                                                blocktypeCounts[0] += 1;
                                                blockTypes[index] = BlockType.One;
                                                break;
                                        }
                                        break;
                                    case BlockOwnership.PlayerOneTwo:
                                        blocktypeCounts[1] -= 1;
                                        switch (newOwnership)
                                        {
                                            case BlockOwnership.PlayerOne:
                                            case BlockOwnership.PlayerTwo:
                                                blocktypeCounts[0] += 1;
                                                blockTypes[index] = BlockType.One;
                                                break;
                                            case BlockOwnership.PlayerTwoTwo:
                                                blocktypeCounts[1] += 1;
                                                break;
                                            case BlockOwnership.PlayerTwoThree:
                                                blocktypeCounts[2] += 1;
                                                blockTypes[index] = BlockType.Three;
                                                break;
                                        }
                                        break;
                                    case BlockOwnership.PlayerOne:
                                        blocktypeCounts[0] -= 1;
                                        switch (newOwnership)
                                        {
                                            case BlockOwnership.PlayerTwo:
                                                blocktypeCounts[0] += 1;
                                                break;
                                            case BlockOwnership.PlayerTwoTwo:
                                                blocktypeCounts[1] += 1;
                                                blockTypes[index] = BlockType.Two;
                                                break;
                                            case BlockOwnership.PlayerTwoThree:
                                                blocktypeCounts[2] += 1;
                                                blockTypes[index] = BlockType.Three;
                                                break;
                                            case BlockOwnership.PlayerTwoFour:
                                                blocktypeCounts[3] += 1;
                                                blockTypes[index] = BlockType.Four;
                                                break;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // Landing on one's own block resets the ring and halves the
                                // multiplier by integer division. 3 becomes 1, and 1 becomes 0,
                                // which the Multiplier setter raises back to 1.
                                MultiplierRing = 0;
                                Multiplier = Multiplier / 2;
                            }
                            break;
                        case BlockOwnership.PlayerTwo:
                        case BlockOwnership.PlayerTwoTwo:
                        case BlockOwnership.PlayerTwoThree:
                        case BlockOwnership.PlayerTwoFour:
                            // Mirror of the branch above, for player one attacking player two's
                            // blocks.
                            if (game.ActivePlayer == 0)
                            {
                                BlockOwnership oldOwnership = blockOwnership[index];
                                MultiplierRing++;
                                // Subtracts Multiplier and skips Neutral on the way down.
                                // PlayerTwoTwo (2) with multiplier 3 gives -1, then -2, so player
                                // one takes it as PlayerOneTwo. PlayerTwoFour (4) with multiplier
                                // 1 gives 3, and the block stays player two's.
                                blockOwnership[index] = (BlockOwnership)((int)blockOwnership[index] - Multiplier);
                                if ((int)blockOwnership[index] <= 0)
                                {
                                    blockOwnership[index] = (BlockOwnership)((int)blockOwnership[index] - 1);
                                }

                                if ((int)blockOwnership[index] < 0)
                                {
                                    instances[index].Tint = PostTint;
                                    playerTwoOwns -= 1;
                                    playerOneOwns += 1;
                                }
                                BlockOwnership newOwnership = blockOwnership[index];
                                // Same strength-slot bookkeeping as the player-two branch, with
                                // each result of old minus 1..4 covered.
                                switch (oldOwnership)
                                {
                                    case BlockOwnership.PlayerTwoFour:
                                        blocktypeCounts[3] -= 1;
                                        switch (newOwnership)
                                        {
                                            case BlockOwnership.PlayerTwoThree:
                                                blocktypeCounts[2] += 1;
                                                blockTypes[index] = BlockType.Three;
                                                break;
                                            case BlockOwnership.PlayerTwoTwo:
                                                blocktypeCounts[1] += 1;
                                                blockTypes[index] = BlockType.Two;
                                                break;
                                            case BlockOwnership.PlayerOne:
                                            case BlockOwnership.PlayerTwo:
                                                blocktypeCounts[0] += 1;
                                                blockTypes[index] = BlockType.One;
                                                break;
                                        }
                                        break;
                                    case BlockOwnership.PlayerTwoThree:
                                        blocktypeCounts[2] -= 1;
                                        switch (newOwnership)
                                        {
                                            case BlockOwnership.PlayerOneTwo:
                                            case BlockOwnership.PlayerTwoTwo:
                                                blocktypeCounts[1] += 1;
                                                blockTypes[index] = BlockType.Two;
                                                break;
                                            case BlockOwnership.PlayerOne:
                                            case BlockOwnership.PlayerTwo:
                                                blocktypeCounts[0] += 1;
                                                blockTypes[index] = BlockType.One;
                                                break;
                                        }
                                        break;
                                    case BlockOwnership.PlayerTwoTwo:
                                        blocktypeCounts[1] -= 1;
                                        switch (newOwnership)
                                        {
                                            case BlockOwnership.PlayerOne:
                                            case BlockOwnership.PlayerTwo:
                                                blocktypeCounts[0] += 1;
                                                blockTypes[index] = BlockType.One;
                                                break;
                                            case BlockOwnership.PlayerOneTwo:
                                                blocktypeCounts[1] += 1;
                                                break;
                                            case BlockOwnership.PlayerOneThree:
                                                blocktypeCounts[2] += 1;
                                                blockTypes[index] = BlockType.Three;
                                                break;
                                        }
                                        break;
                                    case BlockOwnership.PlayerTwo:
                                        blocktypeCounts[0] -= 1;
                                        switch (newOwnership)
                                        {
                                            case BlockOwnership.PlayerOne:
                                                blocktypeCounts[0] += 1;
                                                break;
                                            case BlockOwnership.PlayerOneTwo:
                                                blocktypeCounts[1] += 1;
                                                blockTypes[index] = BlockType.Two;
                                                break;
                                            case BlockOwnership.PlayerOneThree:
                                                blocktypeCounts[2] += 1;
                                                blockTypes[index] = BlockType.Three;
                                                break;
                                            case BlockOwnership.PlayerOneFour:
                                                blocktypeCounts[3] += 1;
                                                blockTypes[index] = BlockType.Four;
                                                break;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // Player two's penalty for landing on their own block, with the
                                // same halving and clamping through P2Multiplier.
                                P2MultiplierRing = 0;
                                P2Multiplier = P2Multiplier / 2;
                            }
                            break;
                    }
                }
            }

        }
        #endregion
    }
}
