/*
 * Builds the second tutorial level: a looping path of 30 rounded-cube blocks, set to a blocky
 * renderer with static and interference sound. A small stage machine in currentTransition scripts
 * the intro. The camera slides out sideways, three message boxes follow, two of which queue a
 * player waypoint, and the camera slides back before a full game reset hands control to the
 * player. Initialise starts the sequence, Update drives the camera scroll stages, and
 * NotifyMessageBoxInput advances the message stages. Render draws the text for whichever message
 * stage is current.
 */
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Graphics;
using Pelravo.Game;
using Pelravo.Helpers;
using Microsoft.Xna.Framework;
using System.IO;
using Pelravo.Game.Backgrounds;
using Pelravo.GameScreens;
using Pelravo.Shaders;
using Pelravo.Sounds;

namespace Pelravo.Levels
{
    class W1_L2_TV : ILevel
    {
        #region Variables
        /// <summary>
        /// Stage of the intro script. It is 0 before Initialise, 1 and 5 while the camera scrolls,
        /// 2 to 4 while a message box is shown, and 6 once the script has finished.
        /// </summary>
        private int currentTransition = 0;
        #endregion

        // Bool for transition
        private bool cameraScrolling = false, cameraScrollingLeft = false;
        /// <summary>
        /// Setting this also zeroes the scroll timer. InitialiseNextTransition writes the backing
        /// field directly, so the timer is reset only when ScrollCamera ends a scroll through this
        /// property.
        /// </summary>
        private bool CameraScrolling
        {
            set
            {
                cameraScrolling = value;
                currentCameraScrollTime = 0;
            }
        }
        /// <summary>
        /// Length of one camera scroll in milliseconds. currentCameraScrollTime counts up toward
        /// it.
        /// </summary>
        private float CameraScrollTime = 2000, currentCameraScrollTime;

        public W1_L2_TV()
        {
            this.levelNumber = 2;
            scaleFactor = 1.5f;
            // Reset positions instances[0] through instances[29], so this count must stay at 30.
            this.numBlocks = 30;
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, @"rounded_cube"));
            PreTint = new Vector4(0.5f, 0.5f, 0.5f, 1f);
            PostTint = ColorHelper.ConvertColorToVector4(ColorHelper.Orange);
            particleRing = new ParticleRing(100, PostTint);
        }
        public override void Initialise()
        {
            this.game.AdditionalLoseText = "Dont turn away from the light";
            Sound.Play(SoundFiles.Interference);
            Sound.PlayStatic();
            this.game.Background = new Background();
            this.game.SkyCube.SkyCube = SkyCube.Blocky;
            this.game.Renderer = YourGame.BlockyRenderer;
            this.game.CurrentGameState = GameState.InProgress;
            // Starts stage 1, a leftward camera scroll, before the base class initialises.
            InitialiseNextTransition();
            base.Initialise();
        }
        /// <summary>
        /// Advances the scroll timer by this frame's elapsed time and returns the camera's X
        /// offset. A left scroll moves from 0 to 80 and a right scroll from 80 back to 0.
        /// </summary>
        private float ScrollCamera()
        {
            currentCameraScrollTime += BaseGame.ElapsedTimeThisFrameInMs;
            float percentPast = currentCameraScrollTime / CameraScrollTime;
            // The scroll is over, so stop it, reset the timer and move on to the next stage.
            if (percentPast > 1.0f)
            {
                CameraScrolling = false;

                if (currentTransition == 0 && !BaseGame.IsTrialMode)
                {
                    currentTransition++;
                }

                InitialiseNextTransition();

                // InitialiseNextTransition leaves cameraScrollingLeft unchanged here, so this
                // returns the scroll's end value: 80 after the left scroll and 0 after the right
                // one.
                return (this.cameraScrollingLeft ? 80 : 0);
            }
            else
            {
                // Linear interpolation. At 500 ms, percentPast is 0.25, which gives 20 for a left
                // scroll and 60 for a right one.
                return (this.cameraScrollingLeft ? 80 * percentPast : (80 - (80 * percentPast)));
            }
        }
        /// <summary>
        /// Switches on the stage about to begin (currentTransition + 1), applies its setup, then
        /// increments currentTransition so it names the new stage. Calling it again from the same
        /// stage would skip a stage, so callers gate it on the current stage.
        /// </summary>
        private void InitialiseNextTransition()
        {
            switch (currentTransition + 1)
            {
                case 1:
                    cameraScrolling = cameraScrollingLeft = true;
                    break;
                case 2:
                    // Message box placement and size, given as fractions of the screen.
                    game.MessageScreenPercentX = 0.35f;
                    game.MessageScreenPercentY = 0.28f;
                    game.MessageScreenPercentHeight = 0.48f;
                    game.MessageScreenPercentWidth = 0.58f;
                    game.MessageRender = true;
                    break;
                case 3:
                    game.MessageScreenPercentX = 0.35f;
                    game.MessageScreenPercentY = 0.28f;
                    game.MessageScreenPercentHeight = 0.48f;
                    game.MessageScreenPercentWidth = 0.58f;
                    game.MessageRender = true;
                    game.Player.MoveViaWaypoint = true;
                    // Queues a waypoint. The message stays up, and Continue is neither offered nor
                    // accepted, until Waypoints is empty again.
                    game.Player.Waypoints.Add(new PlayerWaypoint(MathHelper.Pi, 0, true, false));

                    break;
                case 4:
                    game.MessageScreenPercentX = 0.35f;
                    game.MessageScreenPercentY = 0.28f;
                    game.MessageScreenPercentHeight = 0.48f;
                    game.MessageScreenPercentWidth = 0.58f;
                    game.MessageRender = true;
                    game.Player.MoveViaWaypoint = true;
                    game.Player.Waypoints.Add(new PlayerWaypoint(MathHelper.Pi, 0, true, false));
                    break;
                case 5:
                    // Closes the message box and starts the return scroll, from an offset of 80
                    // back to 0.
                    game.MessageRender = false;
                    cameraScrolling = true;
                    cameraScrollingLeft = false;
                    break;
                case 6:
                    // End of the script. Waypoint movement is turned off and the game is reset so
                    // normal play begins.
                    game.Player.MoveViaWaypoint = false;
                    game.Reset(false);
                    break;
            }
            currentTransition++;
        }
        /// <summary>
        /// Called on message box input. It advances from stage 2 at once, but from stages 3 and 4
        /// only after the queued waypoint has been consumed.
        /// </summary>
        public override void NotifyMessageBoxInput()
        {
            switch (currentTransition)
            {
                case 2:
                    InitialiseNextTransition();
                    break;
                case 3:
                case 4:
                    if (game.Player.Waypoints.Count == 0) InitialiseNextTransition();
                    break;
            }
        }
        /// <summary>
        /// Keeps player input disabled during every scripted stage. In the scroll stages it also
        /// applies the offset from ScrollCamera on the X axis.
        /// </summary>
        public override void Update()
        {
            base.Update();
            switch (currentTransition)
            {
                case 1:
                case 5:
                    this.game.Player.InputActive = false;
                    this.game.Player.Camera.CameraOffset = new Vector3(ScrollCamera(), 0, 0);
                    break;
                case 2:
                case 3:
                case 4:
                    this.game.Player.InputActive = false;
                    break;
            }
        }
        /// <summary>
        /// Draws the message text for stages 2 to 4 over the base rendering, and draws nothing
        /// while the game is paused.
        /// </summary>
        public override void Render()
        {
            base.Render();
            switch (currentTransition)
            {
                case 2:
                    if (!game.IsPaused)
                    {
                        TextureFont.WriteTextJustified(510, 240, 618, "Art finds himself in", Color.Black, 0.4f);
                        TextureFont.WriteText(510, 280, "a strange world!", Color.Black, 0.4f);

                        TextureFont.WriteTextJustified(510, 360, 618, "Everything is blocky", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 400, 618, "and there is a bright", Color.Black, 0.4f);
                        TextureFont.WriteText(510, 440, "light ahead...", Color.Black, 0.4f);

                        TextureFont.WriteText(1100, 460, "$", Color.White, 0.7f);
                        TextureFont.WriteText(900, 480, "Continue", Color.Black, 0.3f);
                    }
                    break;
                case 3:
                    if (!game.IsPaused)
                    {
                        TextureFont.WriteTextViaCenterPosition(819, 240, "Don't turn away from", Color.Black, 0.4f);
                        TextureFont.WriteTextViaCenterPosition(819, 280, "the light!", Color.Black, 0.4f);

                        TextureFont.WriteTextJustified(510, 360, 618, "Turning away will add", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 400, 618, "interference and make", Color.Black, 0.4f);
                        TextureFont.WriteText(510, 440, "progress harder.", Color.Black, 0.4f);

                        // The Continue prompt appears only once the waypoint queue is empty, the
                        // same condition NotifyMessageBoxInput checks before advancing.
                        if (game.Player.Waypoints.Count == 0)
                        {
                            TextureFont.WriteText(1100, 460, "$", Color.White, 0.7f);
                            TextureFont.WriteText(900, 480, "Continue", Color.Black, 0.3f);
                        }
                    }
                    break;
                case 4:
                    if (!game.IsPaused)
                    {
                        TextureFont.WriteTextJustified(510, 240, 618, "Thankfully, simply", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 280, 618, "turning back towards", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 320, 618, "the light will fix the", Color.Black, 0.4f);
                        TextureFont.WriteTextJustified(510, 360, 618, "interference.", Color.Black, 0.4f);

                        TextureFont.WriteTextViaCenterPosition(819, 420, "Good luck!", Color.Black, 0.4f);

                        if (game.Player.Waypoints.Count == 0)
                        {
                            TextureFont.WriteText(1100, 460, "$", Color.White, 0.7f);
                            TextureFont.WriteText(900, 480, "Continue", Color.Black, 0.3f);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Lays out the level. The player is placed 120 units above the start block, and the
        /// player's properties are copied to the camera before the camera is reset.
        /// </summary>
        public override void Reset()
        {
            goalInstance.Position = new Vector3(-70, 120, 70);
            startInstance.Position = new Vector3(0, 120, 0);
            game.Player.Position = new Vector3(0, 240, 0);
            game.Player.PropagatePlayerPropertiesToCamera();
            game.Player.Camera.Reset();

            // The blocks run in diagonal steps of 70 on X and Z from beside the start out to
            // (1050, 120, 70), then back on the other side to (0, 120, 140), next to the goal at
            // (-70, 120, 70). Heights step by 40 between 120 and 0.
            instances[0].Position = new Vector3(70, 120, -70);
            instances[1].Position = new Vector3(140, 80, -140);
            instances[2].Position = new Vector3(210, 40, -210);
            instances[3].Position = new Vector3(280, 0, -280);
            instances[4].Position = new Vector3(350, 0, -350);
            instances[5].Position = new Vector3(420, 0, -420);
            instances[6].Position = new Vector3(490, 40, -490);
            instances[7].Position = new Vector3(560, 0, -420);
            instances[8].Position = new Vector3(630, 0, -350);
            instances[9].Position = new Vector3(700, 0, -280);
            instances[10].Position = new Vector3(770, 0, -210);
            instances[11].Position = new Vector3(840, 0, -140);
            instances[12].Position = new Vector3(910, 40, -70);
            instances[13].Position = new Vector3(980, 80, 0);
            instances[14].Position = new Vector3(1050, 120, 70);
            instances[15].Position = new Vector3(980, 80, 140);
            instances[16].Position = new Vector3(910, 40, 210);
            instances[17].Position = new Vector3(840, 0, 280);
            instances[18].Position = new Vector3(770, 0, 350);
            instances[19].Position = new Vector3(700, 0, 420);
            instances[20].Position = new Vector3(630, 0, 490);
            instances[21].Position = new Vector3(560, 0, 560);
            instances[22].Position = new Vector3(490, 40, 630);
            instances[23].Position = new Vector3(420, 0, 560);
            instances[24].Position = new Vector3(350, 0, 490);
            instances[25].Position = new Vector3(280, 0, 420);
            instances[26].Position = new Vector3(210, 40, 350);
            instances[27].Position = new Vector3(140, 80, 280);
            instances[28].Position = new Vector3(70, 120, 210);
            instances[29].Position = new Vector3(0, 120, 140);

            // Runs after all positions are set, so the base reset sees the final layout.
            base.Reset();
        }
    }
}
