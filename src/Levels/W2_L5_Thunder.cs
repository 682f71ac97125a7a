/*
 * Runs a thunder-themed level in which every block belongs to one of two tint groups, and the
 * player loses by bouncing from one block straight onto a different block of the same group.
 * Before play, a scripted intro is driven by currentTransition. Initialise starts a two-second
 * camera pan, and the end of that pan opens a message box. Each NotifyMessageBoxInput call then
 * steps through two more messages that play waypoint demos, a second pan returns the camera, and
 * the last step resets the game. Update and Render switch on the same counter, while
 * NotifyCollision applies the colour rule, scoring and the win check.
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
    class W2_L5_Thunder : ILevel
    {
        /// <summary>
        /// Counts intro steps already started. 0 is before Initialise, 1 and 5 are camera pans, 2
        /// to 4 are message boxes, and 6 falls outside every switch in this class, so normal play
        /// proceeds.
        /// </summary>
        int currentTransition;
        #region Camera scrolling
        /// <summary>
        /// Length of each camera pan in milliseconds; ScrollCamera divides the elapsed time by it
        /// to get the pan fraction.
        /// </summary>
        float CameraScrollTime = 2000f;
        float currentCameraScrollTime;
        bool cameraScrolling;
        /// <summary>
        /// Setting through this property also zeroes the pan timer, so the second pan starts from 0
        /// rather than from the time left over after the first.
        /// </summary>
        private bool CameraScrolling
        {
            set
            {
                cameraScrolling = value;
                currentCameraScrollTime = 0f;
            }
        }
        /// <summary>
        /// True pans the camera x offset from 0 to 80; false pans it from 80 back to 0.
        /// </summary>
        bool cameraScrollingLeft;
        #endregion
        #region Lightning Variables
        /// <summary>
        /// Fade length in milliseconds of the lightning flash drawn after a loss.
        /// </summary>
        protected float LightningTime = 700f;
        protected bool lightning;
        protected float currentLightningTime;
        /// <summary>
        /// Region of the lightning texture that is drawn; DestLightning is where it lands on
        /// screen.
        /// </summary>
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
        /// Last block touched, compared with the next block's group. It has meaning only once
        /// BouncedOnABlock is true.
        /// </summary>
        protected int LastBounceIndex;
        protected bool BouncedOnABlock;
        /// <summary>
        /// Tint group of each block, either 1 or 2.
        /// </summary>
        protected int[] BlockTintIndex;
        /// <summary>
        /// Burst shown at the player's position when the colour rule is broken.
        /// </summary>
        protected ParticleFirework PlayerExplosion;

        public W2_L5_Thunder() : base()
        {
            levelNumber = 8;
            scaleFactor = 1.5f;
            // Covers the middle half of the screen width and the top half of its height; on a 1280
            // by 720 screen this is x 320, y 0, 640 wide and 360 high.
            DestLightning = new Rectangle((int)(0.25f * BaseGame.Width), 0, (int)(0.5f * BaseGame.Width), (int)(0.5f * BaseGame.Height));
            numBlocks = 19;
            BlockTintIndex = new int[numBlocks];
            // Every block starts in group 1; Reset marks the group 2 blocks.
            for (int i = 0; i < numBlocks; i++)
                BlockTintIndex[i] = 1;
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, @"rounded_cube"));
            PreTint = new Vector4(0.52f, 0.5f, 0.51f, 0.75f);
            PreTint2 = new Vector4(0.77f, 0.8f, 0.81f, 0.75f);
            PostTint = new Vector4(0.6f, 0.85f, 0.91f, 0.75f);
            PostTint2 = new Vector4(1f, 0.5f, 0.75f, 0.75f);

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
            // The intro runs with the game already InProgress, and NotifyCollision only applies
            // its rules while the state is InProgress or Starting.
            game.CurrentGameState = GameState.InProgress;

            // Starts step 1, the first camera pan.
            InitialiseNextTransition();
            base.Initialise();
        }

        /// <summary>
        /// Returns the x camera offset for the current pan and, once the pan time is used up, ends
        /// the pan and starts the next step. With cameraScrollingLeft set, 500 ms in gives percent
        /// 0.25 and an offset of 20; in the return pan the same time gives 80 - 20 = 60.
        /// </summary>
        private float ScrollCamera()
        {
            currentCameraScrollTime += BaseGame.ElapsedTimeThisFrameInMs;
            float percent = currentCameraScrollTime / CameraScrollTime;
            // Once past the end, the timer is reset, the next step starts, and the exact end value
            // is returned so the offset cannot overshoot 80 or 0.
            if (percent > 1f)
            {
                CameraScrolling = false;
                if (currentTransition == 0 && !BaseGame.IsTrialMode)
                    currentTransition++;
                // Coming from step 1 this opens the first message box; coming from step 5 it
                // resets the game and ends the intro.
                InitialiseNextTransition();
                if (cameraScrollingLeft)
                    return 80f;
                else
                    return 0f;
            }
            if (cameraScrollingLeft)
                return 80f * percent;
            else
                return 80f - (80f * percent);
        }

        /// <summary>
        /// Starts the step after currentTransition and then increments the counter, which is why
        /// the switch tests currentTransition + 1.
        /// </summary>
        private void InitialiseNextTransition()
        {
            switch (currentTransition + 1)
            {
                case 1:
                    // Sets the field directly rather than the property, so the pan timer keeps its
                    // current value, which is 0 on a new level object.
                    cameraScrolling = true;
                    cameraScrollingLeft = true;
                    break;
                //"Brave Art has come across the lair of the Gods!"
                case 2:
                    // Message box position and size are given as fractions of the screen.
                    game.MessageScreenPercentX = 0.35f;
                    game.MessageScreenPercentY = 0.28f;
                    game.MessageScreenPercentHeight = 0.51f;
                    game.MessageScreenPercentWidth = 0.58f;
                    game.MessageRender = true;
                    break;
                //"Art must make sure to bounce on alternating coloured blocks"
                case 3:
                    game.MessageScreenPercentX = 0.35f;
                    game.MessageScreenPercentY = 0.28f;
                    game.MessageScreenPercentHeight = 0.53f;
                    game.MessageScreenPercentWidth = 0.58f;
                    game.MessageRender = true;
                    // Besides the message, this queues a scripted waypoint demo. The Continue
                    // prompt and the next step both wait until the list is empty.
                    game.Player.MoveViaWaypoint = true;
                    game.Player.Waypoints.Add(new PlayerWaypoint(false));
                    game.Player.Waypoints.Add(new PlayerWaypoint(-90f, 180f));
                    game.Player.Waypoints.Add(new PlayerWaypoint(false));
                    game.Player.Waypoints.Add(new PlayerWaypoint(0f, 180f));
                    game.Player.Waypoints.Add(new PlayerWaypoint(false));
                    game.Player.Waypoints.Add(new PlayerWaypoint(90f, 180f));
                    break;
                //"But beware..."
                case 4:
                    game.MessageScreenPercentX = 0.35f;
                    game.MessageScreenPercentY = 0.28f;
                    game.MessageScreenPercentHeight = 0.53f;
                    game.MessageScreenPercentWidth = 0.58f;
                    game.MessageRender = true;
                    // Queues a second demo. If it ends in a loss, Update clears the list and
                    // restores InProgress so the step can still be left.
                    game.Player.MoveViaWaypoint = true;
                    game.Player.Waypoints.Add(new PlayerWaypoint(false));
                    game.Player.Waypoints.Add(new PlayerWaypoint(0f, 90f));
                    break;
                //Camera swings back
                case 5:
                    // Hides the message and starts the return pan; the pan timer was already
                    // zeroed when the first pan ended.
                    game.MessageRender = false;
                    cameraScrolling = true;
                    cameraScrollingLeft = false;
                    break;
                case 6:
                    // Stops scripted movement and resets the game for normal play.
                    game.Player.MoveViaWaypoint = false;
                    game.Reset(true);
                    break;
            }
            currentTransition++;
        }

        public override void NotifyMessageBoxInput()
        {
            // Step 2 advances at once, steps 3 and 4 advance only after their demo waypoints are
            // used up, and any other step ignores the input.
            switch (currentTransition)
            {
                case 2:
                    InitialiseNextTransition();
                    break;
                case 3:
                case 4:
                    if (game.Player.Waypoints.Count == 0)
                        InitialiseNextTransition();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Puts the board back to its start layout and clears score and bounce tracking. Positions,
        /// groups and tints are written on every call, so each reset rebuilds the same board.
        /// </summary>
        public override void Reset()
        {
            game.AdditionalLoseText = "";
            currentLightningTime = 0f;
            lightning = false;
            // The goal is at the far end of z and the start at the near end, with the player
            // placed 120 above the start.
            goalInstance.Position = new Vector3(0f, 0f, -270f);
            startInstance.Position = new Vector3(0f, 0f, 270f);
            game.Player.Position = new Vector3(0f, 120f, 270f);
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();

            #region Set block positions and tint colour
            // Blocks sit on a 90-unit grid and get group 2 where x/90 + z/90 is even. The
            // exception is the z = 0 row, whose three blocks stay in group 1 and are 180 apart;
            // the four corner blocks sit 40 higher.
            instances[0].Position = new Vector3(-180f, 40f, -180f);
            BlockTintIndex[0] = 2;
            instances[1].Position = new Vector3(-90f, 0f, -180f);
            instances[2].Position = new Vector3(0f, 0f, -180f);
            BlockTintIndex[2] = 2;
            instances[3].Position = new Vector3(90f, 0f, -180f);
            instances[4].Position = new Vector3(180f, 40f, -180f);
            BlockTintIndex[4] = 2;

            instances[5].Position = new Vector3(-90f, 0f, -90f);
            BlockTintIndex[5] = 2;
            instances[6].Position = new Vector3(0f, 0f, -90f);
            instances[7].Position = new Vector3(90f, 0f, -90f);
            BlockTintIndex[7] = 2;

            instances[8].Position = new Vector3(-180f, 0f, 0f);
            instances[9].Position = new Vector3(0f, 0f, 0f);
            instances[10].Position = new Vector3(180f, 0f, 0f);

            instances[11].Position = new Vector3(-90f, 0f, 90f);
            BlockTintIndex[11] = 2;
            instances[12].Position = new Vector3(0f, 0f, 90f);
            instances[13].Position = new Vector3(90f, 0f, 90f);
            BlockTintIndex[13] = 2;

            instances[14].Position = new Vector3(-180f, 40f, 180f);
            BlockTintIndex[14] = 2;
            instances[15].Position = new Vector3(-90f, 0f, 180f);
            instances[16].Position = new Vector3(0f, 0f, 180f);
            BlockTintIndex[16] = 2;
            instances[17].Position = new Vector3(90f, 0f, 180f);
            instances[18].Position = new Vector3(180f, 40f, 180f);
            BlockTintIndex[18] = 2;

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
            // Cleared so the first block touched after a reset cannot break the colour rule.
            BouncedOnABlock = false;
        }

        /// <summary>
        /// Indexes below numBlocks are blocks, numBlocks + 1 is the goal, and any other index only
        /// affects the style counter. The ring effect plays on every call, but rules and scoring
        /// apply only while the state is InProgress or Starting.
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
                    // group. Landing on the same block again does not lose, which matches the
                    // tutorial text saying that pausing costs only the multiplier.
                    if (BouncedOnABlock && LastBounceIndex != index && BlockTintIndex[LastBounceIndex] == BlockTintIndex[index])
                    {
                        ((ThunderBackground)game.Background).AngerOfTheGods = true;
                        Sound.Play(SoundFiles.Thunder);
                        particleRing.IsActive = false;
                        // The player is hidden and frozen while the firework plays; Render fades
                        // the lightning over LightningTime.
                        game.Player.render = false;
                        game.Player.UpdatePlayer = false;
                        PlayerExplosion.CenterPosition = game.Player.Position;
                        PlayerExplosion.IsActive = true;
                        game.CurrentGameState = GameState.Lost;
                        game.AdditionalLoseText = "You bounced on the same coloured block";
                        lightning = true;
                    }

                    // Updated after the check so that the comparison uses the previous block;
                    // start and goal collisions leave it unchanged.
                    BouncedOnABlock = true;
                    LastBounceIndex = index;

                    //not last bounce and block coloured
                    if (blockTypes[index] != BlockType.One && index != lastBouncedIndex)
                    {
                        // A block not yet of type One is stepped down by BlockTypeDecrement and
                        // builds combo and the ring, but it is neither scored nor coloured yet.
                        combo++;
                        MultiplierRing += 1;
                        BlockTypeDecrement(index);
                    }

                    //not last bounce and block completely clean...
                    else if (blockTypes[index] == BlockType.One && index != lastBouncedIndex && !beenJumpedOn[index])
                    {
                        // A type One block touched for the first time is coloured with its group's
                        // post tint, and the score gains Multiplier times 100, rounded; a
                        // Multiplier of 1.5 adds 150.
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
                        // block is hit again. It ends the combo, keeps it as topCombo if larger,
                        // clears the ring and halves Multiplier.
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
                // to the last thing touched, not only the last block.
                lastBouncedIndex = index;
                justDidStyle = false;
            }
        }

        public override void Update()
        {
            base.Update();
            PlayerExplosion.Update();
            // Steps 1 and 5 pan the camera with input off, and step 2 holds input off. Step 3
            // leaves input unchanged, and step 4 holds it off.
            switch(currentTransition)
            {
                case 1:
                case 5:
                    game.Player.InputActive = false;
                    game.Player.Camera.CameraOffset = new Vector3(ScrollCamera(), 0f, 0f);
                    break;
                case 2:
                    game.Player.InputActive = false;
                    break;
                case 3:
                    break;
                case 4:
                    game.Player.InputActive = false;
                    // A loss during the step 4 demo is undone: the remaining waypoints are dropped
                    // and the state returns to InProgress, so Continue appears and
                    // NotifyMessageBoxInput can advance.
                    if (game.CurrentGameState == GameState.Lost)
                    {
                        game.Player.Waypoints.Clear();
                        game.CurrentGameState = GameState.InProgress;
                    }
                    break;
            }
        }

        public override void Render()
        {
            base.Render();
            PlayerExplosion.Render();
            #region Lightning
            if (lightning)
            {
                // Fade time advances in Render, so it tracks drawn frames. At 350 of 700 ms
                // percent is 0.5 and the alpha byte is 127; past 700 ms percent is held at 1, one
                // transparent frame is drawn, and the flash stops.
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
            // Message text for steps 2 to 4 is skipped while the game is paused.
            switch (currentTransition)
            {
                //"Art has come across the lair of the Gods!"
                case 2:
                    if (!game.IsPaused)
                    {
                        TextureFont.WriteTextJustified(510, 240, 618, "Brave Art has come", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 280, 618, "across the lair of", Color.Black, 0.4f);
                        TextureFont.WriteText(510, 320, "the Gods!", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 380, 618, "They monitor every", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 420, 618, "bounce, but Art must", Color.Black, 0.4f);
                        TextureFont.WriteText(510, 460, "prevail...", Color.Black, 0.4f);
                        TextureFont.WriteText(1100, 480, "$", Color.White, 0.7f);
                        TextureFont.WriteText(900, 500, "Continue", Color.Black, 0.3f);
                    }
                    break;
                case 3:
                    if (!game.IsPaused)
                    {
                        TextureFont.WriteTextJustified(500, 240, 618, "Art must make sure to", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(500, 280, 618, "bounce on alternating", Color.Black, 0.4f);
                        TextureFont.WriteText(500, 320, "coloured blocks.", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 400, 618, "Pausing on one block", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 440, 618, "is safe, losing only", Color.Black, 0.4f);
                        TextureFont.WriteText(510, 480, "your multiplier.", Color.Black, 0.4f);
                        // Continue is shown only once the demo waypoints are used up, the same
                        // test that NotifyMessageBoxInput applies.
                        if (game.Player.Waypoints.Count == 0)
                        {
                            TextureFont.WriteText(1100, 500, "$", Color.White, 0.7f);
                            TextureFont.WriteText(900, 520, "Continue", Color.Black, 0.3f);
                        }
                    }
                    break;
                case 4:
                    if (!game.IsPaused)
                    {
                        TextureFont.WriteTextViaCenterPosition(819, 240, "But beware...", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 300, 618, "Bounce on another", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 340, 618, "block of the same", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 380, 618, "colour and the gods", Color.Black, 0.4f);
                        TextureFont.WriteText(510, 420, "shall smite thee!", Color.Black, 0.4f);
                        TextureFont.WriteTextViaCenterPosition(819, 480, "Good luck!", Color.Black, 0.4f);
                        if (game.Player.Waypoints.Count == 0)
                        {
                            TextureFont.WriteText(1100, 500, "$", Color.White, 0.7f);
                            TextureFont.WriteText(900, 520, "Continue", Color.Black, 0.3f);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
