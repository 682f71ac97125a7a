/*
 * Runs the tutorial level as a numbered sequence of stages. currentTransition holds the current
 * stage; InitialiseNextTransition sets up the next one and then increments the counter, and the
 * other methods switch on it. A stage advances in one of three ways: ScrollCamera finishes a
 * two-second camera slide, NotifyMessageBoxInput gets a press on a message stage (waiting for any
 * demo waypoints to run out), or Update sees more than 60 percent coloured during free play.
 * Update also clamps the player to the play area and turns input off while messages or demos run.
 * Render draws each stage's message text over the base rendering, and Reset lays out the start,
 * the goal and eleven blocks.
 */
using System;

using Pelravo.Game;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Pelravo.Sounds;
using Pelravo.Game.Backgrounds;
using Pelravo.Helpers;
using Pelravo.Shaders;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pelravo.Levels {
	internal class TutorialLevel : ILevel {
		private bool cameraScrolling;
		/// <summary>
		/// Direction of the current slide: true ramps the camera X offset from 0 up to 80, false
		/// ramps it from 80 back down to 0.
		/// </summary>
		private bool cameraScrollingLeft;
		/// <summary>
		/// Write-only setter that also zeroes the elapsed scroll time. ScrollCamera clears the flag
		/// through here at the end of each slide, so the next slide starts timing from 0 even
		/// though stage setup writes the field directly.
		/// </summary>
		private bool CameraScrolling { set { cameraScrolling = value; currentCameraScrollTime = 0; } }
		/// <summary>
		/// Index of the current tutorial stage. It starts at -1 so that the first
		/// InitialiseNextTransition call, from Initialise, sets up stage 0 and leaves this at 0.
		/// </summary>
		private int currentTransition = -1;
		/// <summary>
		/// Duration of one camera slide in milliseconds, and the milliseconds elapsed so far in the
		/// current slide.
		/// </summary>
		private float CameraScrollTime = 2000, currentCameraScrollTime;

		/// <summary>
		/// Endpoints of the divider drawn under each message title. The second pair sits one pixel
		/// lower, so the two lines together draw a two-pixel rule.
		/// </summary>
		protected Point lineStart1;
		protected Point lineStart2;
		protected Point lineEnd1;
		protected Point lineEnd2;

		/// <summary>
		/// Stores the level settings and works out the divider points once, from BaseGame.Width and
		/// Height as they are at construction time.
		/// </summary>
		public TutorialLevel() {
			levelNumber = 0;

			scaleFactor = 1.5f;

			// Matches the eleven block instances that Reset positions.
			numBlocks = 11;

			instancedModel = BaseGame.Content.Load<InstancedModel>(System.IO.Path.Combine(Directories.ContentDirectory, "rounded_cube"));

			PreTint = new Vector4(1, 1, 1, 0.5f);
			PostTint = ColorHelper.ConvertColorToVector4(new Color(185, 252, 255));
			particleRing = new ParticleRing(100, PostTint);

			// The divider spans fixed fractions of the screen; at 1280x720 it runs from (500, 200)
			// to (1138, 200).
			lineStart1 = new Point((int)(0.390625f * BaseGame.Width), (int)((5f/18f) * BaseGame.Height));
			lineEnd1 = new Point((int)(0.8890625f * BaseGame.Width), lineStart1.Y);
			lineStart2 = new Point(lineStart1.X, lineStart1.Y + 1);
			lineEnd2 = new Point(lineEnd1.X, lineEnd1.Y + 1);
		}

		/// <summary>
		/// Sets the sketch look, hides every HUD counter so that later stages can reveal them one
		/// by one, and starts stage 0 before the base initialisation runs.
		/// </summary>
		public override void Initialise() {
			Sound.Play(SoundFiles.Breeze);
			game.Background = new SketchBackground();
			game.SkyCube.SkyCube = SkyCube.Sketch;

			game.Renderer = YourGame.SketchRenderer;

			game.CurrentGameState = GameState.InProgress;

			game.ScoreRender = false;
			game.ComboRender = false;
			game.EndScoreRender = false;
			game.PercentColouredRender = false;

			// Sets up stage 0, the opening camera slide, and moves currentTransition from -1 to 0.
			InitialiseNextTransition();

			base.Initialise();
		}

		/// <summary>
		/// Adds this frame's elapsed time to the current slide and returns the camera X offset,
		/// which moves linearly over CameraScrollTime. At 500 ms, x is 0.25, which gives 20 when
		/// scrolling left and 60 when scrolling right.
		/// </summary>
		private float ScrollCamera() {
			currentCameraScrollTime += BaseGame.ElapsedTimeThisFrameInMs;
			float x = currentCameraScrollTime / CameraScrollTime;

			// Once the full duration has passed, the slide ends: the timer is zeroed through the
			// property, the next stage is set up and the exact end value is returned, so the
			// offset never overshoots. Because this runs inside Update, the stage changes on the
			// same frame.
			if (x > 1) {
				CameraScrolling = false;
				InitialiseNextTransition();
				// Left slides finish at 80 and right slides at 0. Update assigns the offset only
				// during slide stages, so this value stays in place until the next slide.
				return (cameraScrollingLeft) ? (80) : (0);
			}
			else {
				if (cameraScrollingLeft) { 
					return 80 * x;
				}
				else {
					return 80 - (80 * x);
				}
			}
		}

		private void InitialiseNextTransition() {
			// Switches on the stage being entered, one past the current one; the increment at the
			// end then makes it current. Past stage 20 no case matches, but the counter still
			// increments.
			switch (currentTransition + 1) {
			case 0:
				cameraScrolling = true;
				cameraScrollingLeft = true;
				break;
			case 1:
				// Message box placement as fractions of the screen. X, Y and width stay almost
				// fixed across stages, while the height changes to fit each stage's text in
				// Render.
				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.15f;
				game.MessageScreenPercentHeight = 0.67f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;
				break;
			case 2:
				// Demo stage in which the player is driven along queued waypoints while Update
				// keeps input off. The coordinate pairs trace a loop that returns to (0, 0).
				game.Player.MoveViaWaypoint = true;
				game.Player.Waypoints.Add(new PlayerWaypoint(false));
				game.Player.Waypoints.Add(new PlayerWaypoint(-90, -30));
				game.Player.Waypoints.Add(new PlayerWaypoint(-120, -80));
				game.Player.Waypoints.Add(new PlayerWaypoint(-90, -105));
				game.Player.Waypoints.Add(new PlayerWaypoint(0, -120));
				game.Player.Waypoints.Add(new PlayerWaypoint(90, -105));
				game.Player.Waypoints.Add(new PlayerWaypoint(120, -80));
				game.Player.Waypoints.Add(new PlayerWaypoint(90, -30));
				game.Player.Waypoints.Add(new PlayerWaypoint(0, 0));
				game.ControllerRender = true;
				// Picks a 169x169 region of the controller image and scales the destination with
				// the screen; at 1280x720 the destination is (486, 331, 332, 331).
				game.ControllerSource = new Rectangle(512, 343, 169, 169);
				game.ControllerDest = new Rectangle((int)(0.38f * BaseGame.Width), (int)(0.46f * BaseGame.Height), (int)(0.26f * BaseGame.Width), (int)(0.46f * BaseGame.Height));
				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.15f;
				game.MessageScreenPercentHeight = 0.75f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;
				break;
			case 3:
				game.ControllerRender = true;
				game.ControllerSource = new Rectangle(512, 343, 169, 169);
				game.ControllerDest = new Rectangle((int)(0.38f * BaseGame.Width), (int)(0.46f * BaseGame.Height), (int)(0.26f * BaseGame.Width), (int)(0.46f * BaseGame.Height));
				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.15f;
				game.MessageScreenPercentHeight = 0.75f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;
				game.Player.MoveViaWaypoint = true;
				game.Player.Waypoints.Add(new PlayerWaypoint(0.8f, 0f, true, false));
				game.Player.Waypoints.Add(new PlayerWaypoint(0f, 0.5f, false, false));
				game.Player.Waypoints.Add(new PlayerWaypoint(1.6f, 0f, false, false));
				game.Player.Waypoints.Add(new PlayerWaypoint(0f, 0.9f, true, true));
				game.Player.Waypoints.Add(new PlayerWaypoint(0.8f, 0.4f, true, false));
				// Replaces the source set earlier in this case with the region one 169-pixel tile
				// higher in the same image.
				game.ControllerSource = new Rectangle(512, 343 - 169, 169, 169);
				break;
			case 4:
				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.15f;
				game.MessageScreenPercentHeight = 0.50f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;
				game.Player.MoveViaWaypoint = true;
				// Queues a waypoint at (0, -180), where Reset places block 4, the special block
				// that stages 4 to 6 describe.
				game.Player.Waypoints.Add(new PlayerWaypoint(false));
				game.Player.Waypoints.Add(new PlayerWaypoint(0, -180));
				// Hides the controller picture that stages 2 and 3 showed.
				game.ControllerRender = false;
				break;
			// Adds no waypoints, so the empty-queue check in NotifyMessageBoxInput for stage 5
			// waits for the stage 4 waypoints to finish.
			case 5:
				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.15f;
				game.MessageScreenPercentHeight = 0.64f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;
				break;
			case 6:
				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.15f;
				game.MessageScreenPercentHeight = 0.60f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;
				game.Player.MoveViaWaypoint = true;
				// Moves the player between other blocks and block 4 at (0, -180), with a bounce
				// elsewhere before each visit to block 4, as the stage 6 text explains.
				game.Player.Waypoints.Add(new PlayerWaypoint(false));
				game.Player.Waypoints.Add(new PlayerWaypoint(-90, -180));
				game.Player.Waypoints.Add(new PlayerWaypoint(false));
				game.Player.Waypoints.Add(new PlayerWaypoint(0, -180));
				game.Player.Waypoints.Add(new PlayerWaypoint(false));
				game.Player.Waypoints.Add(new PlayerWaypoint(90, -180));
				game.Player.Waypoints.Add(new PlayerWaypoint(false));
				game.Player.Waypoints.Add(new PlayerWaypoint(0, -180));
				game.Player.Waypoints.Add(new PlayerWaypoint(false));
				game.Player.Waypoints.Add(new PlayerWaypoint(0, -270));
				game.Player.Waypoints.Add(new PlayerWaypoint(false));
				game.Player.Waypoints.Add(new PlayerWaypoint(0, -180));
				break;
			case 7:
				game.Player.MoveViaWaypoint = true;
				// A single waypoint back to (0, 0) while the HUD pages are shown.
				game.Player.Waypoints.Add(new PlayerWaypoint(0f, 0f));

				// Reveals the percentage counter that Initialise hid; stages 8 to 11 also reveal
				// score and combo.
				game.PercentColouredRender = true;

				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.18f;
				game.MessageScreenPercentHeight = 0.6f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;
				break;
			case 8:
				game.PercentColouredRender = true;

				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.18f;
				game.MessageScreenPercentHeight = 0.67f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;
				game.ScoreRender = true;
				game.ComboRender = true;
				break;
			case 9:
				game.PercentColouredRender = true;

				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.18f;
				game.MessageScreenPercentHeight = 0.77f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;

				game.ScoreRender = true;
				game.ComboRender = true;
				break;
			case 10:
				game.PercentColouredRender = true;

				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.18f;
				game.MessageScreenPercentHeight = 0.67f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;

				game.ScoreRender = true;
				game.ComboRender = true;
				break;
			case 11:
				game.PercentColouredRender = true;

				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.18f;
				game.MessageScreenPercentHeight = 0.71f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;

				game.ScoreRender = true;
				game.ComboRender = true;
				break;
			case 12:
				game.PercentColouredRender = true;

				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.18f;
				game.MessageScreenPercentHeight = 0.43f;
				game.MessageScreenPercentWidth = 0.58f;
				game.MessageRender = true;
				break;
			case 13:
				// Ends the first run of messages: hides the message and slides the camera back
				// from 80 to 0 before free play.
				game.MessageRender = false;
				cameraScrolling = true;
				cameraScrollingLeft = false;
				break;

			case 14:
				// Free play: waypoint driving is released and the level is reset. Update moves on
				// once more than 60 percent is coloured.
				game.Player.MoveViaWaypoint = false;

				game.Reset(false);
				break;
			case 15:
				// Slides the camera back out to 80 for the next run of messages.
				cameraScrolling = true;
				cameraScrollingLeft = true;
				break;

			case 16:
				game.MessageRender = true;
				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.15f;
				game.MessageScreenPercentHeight = 0.53f;
				game.MessageScreenPercentWidth = 0.58f;
				game.Player.MoveViaWaypoint = true;
				// Angle between the player's ForwardPlane and Vector3.Forward, taken as Acos of
				// their dot product, from 0 to π radians. Acos cannot tell left from right, so
				// ForwardPlane.X < 0 is passed alongside it. The dot product equals the cosine
				// only when ForwardPlane has unit length.
				game.Player.Waypoints.Add(new PlayerWaypoint(0, -180, (float)Math.Acos(Vector3.Dot(game.Player.ForwardPlane, Vector3.Forward)), 0, (game.Player.ForwardPlane.X < 0), true));
				break;
			case 17:
				game.Player.MoveViaWaypoint = true;
				// Queues a pair of waypoints. Update queues the same pair again whenever the list
				// empties, so the demo repeats until the player continues.
				game.Player.Waypoints.Add(new PlayerWaypoint(false));
				game.Player.Waypoints.Add(new PlayerWaypoint(true));
				game.MessageRender = true;
				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.15f;
				game.MessageScreenPercentHeight = 0.75f;
				game.MessageScreenPercentWidth = 0.58f;
				game.ControllerRender = true;
				// Uses the tile at y 5 in the controller image, two 169-pixel tiles above the tile
				// used in stage 2.
				game.ControllerSource = new Rectangle(512, 5, 169, 169);
				game.ControllerDest = new Rectangle((int)(0.38f * BaseGame.Width), (int)(0.46f * BaseGame.Height), (int)(0.26f * BaseGame.Width), (int)(0.46f * BaseGame.Height));
				break;
			case 18:
				game.MessageRender = true;
				game.MessageScreenPercentX = 0.35f;
				game.MessageScreenPercentY = 0.15f;
				game.MessageScreenPercentHeight = 0.63f;
				game.MessageScreenPercentWidth = 0.58f;
				game.ControllerRender = false;
				break;
			case 19:
				game.MessageRender = false;
				// Final slide back to 0 before the run to the goal; stage 20 then turns off
				// waypoint driving.
				cameraScrolling = true;
				cameraScrollingLeft = false;
				break;
			case 20:
				// Last stage; later calls match no case.
				game.Player.MoveViaWaypoint = false;
				break;
			}
			currentTransition++;
		}

		/// <summary>
		/// Handles a press while a message is shown. Plain message stages advance at once, while
		/// demo stages 2, 3, 5, 6 and 16 advance only once the waypoint queue is empty, which is
		/// the same condition under which Render shows Continue. Stages 13 to 15 ignore the press,
		/// and stages 0, 19 and 20 match no case, so a press there does nothing either.
		/// </summary>
		public override void NotifyMessageBoxInput() {
			switch (currentTransition) {
			case 13:
			case 14:
			case 15:
				break;
			case 1:
			case 4:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 17:
			case 18:
				InitialiseNextTransition();
				break;
			case 2:
			case 3:
			case 5:
			case 6:
			case 16:
				if (game.Player.Waypoints.Count == 0) {
					InitialiseNextTransition();
				}
				break;
			}
		}

		/// <summary>
		/// Runs the base logic first, then clamps the player to the play area and applies the
		/// behaviour for the current stage.
		/// </summary>
		public override void Update() {
			base.Update();

			// Keeps X between -130 and 130, 40 units beyond the outer block columns that Reset
			// places at ±90.
			if (game.Player.position.X < -130) {
				game.Player.position.X = -130;
			}
			else if (game.Player.position.X > 130) {
				game.Player.position.X = 130;
			}

			// Keeps Z at most 40 behind the start row at 0 and, before stage 13, at most 40 past
			// the last block row at -270. From stage 13 on, the far limit is lifted so the player
			// can reach the goal at -540.
			if (game.Player.position.Z > 40) {
				game.Player.position.Z = 40;
			}
			else if (game.Player.position.Z < -310 && currentTransition < 13) {
				game.Player.position.Z = -310;
			}

			// Stages 0 to 13, 15, 17 and 19 turn input off on every frame here; the other stages
			// leave InputActive untouched in this method.
			switch (currentTransition) {
			case 0:
			case 13:
			case 15:
			case 19:
				game.Player.InputActive = false;
				// The offset comes from ScrollCamera, which may itself advance the stage during
				// this call.
				game.Player.Camera.CameraOffset = new Vector3(ScrollCamera(), 0, 0);
				break;
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
				game.Player.InputActive = false;
				break;
			case 14:
				// The test is strictly above 60, so exactly 60 percent does not yet end free play.
				if (PercentColoured > 60) {
					InitialiseNextTransition();
				}
				break;
			case 17: {
					game.Player.InputActive = false;
					// Refills the demo queue each time the player finishes it.
					if (game.Player.Waypoints.Count == 0) {
						game.Player.Waypoints.Add(new PlayerWaypoint(false));
						game.Player.Waypoints.Add(new PlayerWaypoint(true));
					}
					break;
				}
			}
		}

		/// <summary>
		/// Draws each message stage's text after the base render, and skips it while paused. Each
		/// page has a title centred at x 819, the two-line divider, body lines mostly 40 pixels
		/// apart, and a white glyph next to Continue below the last line.
		/// </summary>
		public override void Render() {
			base.Render();

			switch (currentTransition) {
			case 1:
				if (!game.IsPaused) {
					// Welcome
					TextureFont.WriteTextViaCenterPosition(819, 150, "Welcome", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextViaCenterPosition(819, 240, "This is Art!", Color.Black, 0.4f);

					TextureFont.WriteTextJustified(510, 300, 618, "Art just wants to", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 340, 618, "colour the world,", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 380, 618, "and is happy to do so", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 420, 618, "one bounce at a time!", Color.Black, 0.4f);

					// The glyph and the Continue prompt sit below the final text line, so their Y
					// changes from stage to stage with the length of the text.
					TextureFont.WriteText(1100, 500, "$", Color.White, 0.7f);
					TextureFont.WriteText(900, 520, "Continue", Color.Black, 0.3f);
				}
				break;
			case 2:
				if (!game.IsPaused) {
					// Controls
					TextureFont.WriteTextViaCenterPosition(819, 150, "Controls", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "Guide Art forwards,", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 280, 618, "backwards and side to", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 320, 618, "side using the left", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 360, 618, "thumbstick.", Color.Black, 0.4f);

					// The prompt appears only after the demo waypoints run out, which is the same
					// check NotifyMessageBoxInput makes before advancing.
					if (game.Player.Waypoints.Count == 0) {
						TextureFont.WriteText(1100, 570, "$", Color.White, 0.7f);
						TextureFont.WriteText(900, 590, "Continue", Color.Black, 0.3f);
					}
				}
				break;
			case 3:
				if (!game.IsPaused) {
					// Controls
					TextureFont.WriteTextViaCenterPosition(819, 150, "Controls", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "Rotate the camera", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 280, 618, "horizontally and", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 320, 618, "vertically using the", Color.Black, 0.4f);
					TextureFont.WriteText(510, 360, "right thumbstick.", Color.Black, 0.4f);

					if (game.Player.Waypoints.Count == 0) {
						TextureFont.WriteText(1100, 570, "$", Color.White, 0.7f);
						TextureFont.WriteText(900, 590, "Continue", Color.Black, 0.3f);
					}
				}
				break;
			case 4:
				if (!game.IsPaused) {
					// Blocks
					TextureFont.WriteTextViaCenterPosition(819, 150, "Blocks", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(535, 240, 568, "The block straight", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(535, 280, 568, "ahead is resistant", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(535, 320, 568, "to your bounces.", Color.Black, 0.4f);

					TextureFont.WriteText(1100, 370, "$", Color.White, 0.7f);
					TextureFont.WriteText(900, 390, "Continue", Color.Black, 0.3f);
				}
				break;
			case 5:
				if (!game.IsPaused) {
					// Blocks
					TextureFont.WriteTextViaCenterPosition(819, 150, "Blocks", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "Bouncing on this block", Color.Black, 0.4f);
					TextureFont.WriteText(510, 280, "will wear it down.", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 360, 618, "However, bouncing", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 400, 618, "repeatedly has no", Color.Black, 0.4f);
					TextureFont.WriteText(510, 440, "further effect.", Color.Black, 0.4f);

					if (game.Player.Waypoints.Count == 0) {
						TextureFont.WriteText(1100, 480, "$", Color.White, 0.7f);
						TextureFont.WriteText(900, 500, "Continue", Color.Black, 0.3f);
					}
				}
				break;
			case 6:
				if (!game.IsPaused) {
					// Blocks
					TextureFont.WriteTextViaCenterPosition(819, 150, "Blocks", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "You must bounce on", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 280, 618, "a different block", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 320, 618, "between each bounce", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 360, 618, "to eventually colour", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 400, 618, "this special block", Color.Black, 0.4f);

					if (game.Player.Waypoints.Count == 0) {
						TextureFont.WriteText(1100, 440, "$", Color.White, 0.7f);
						TextureFont.WriteText(900, 460, "Continue", Color.Black, 0.3f);
					}
				}
				break;
			case 7:
				if (!game.IsPaused) {
					// Percent coloured
					BaseGame.DrawLine(new Point((int)((7f/256f) * BaseGame.Width), (int)((5f/24f) * BaseGame.Height)), new Point((int)((104f/256f) * BaseGame.Width), (int)((5f/24f) * BaseGame.Height)), Color.Red);
					BaseGame.DrawLine(new Point((int)((7f/256f) * BaseGame.Width), (int)((5f/24f) * BaseGame.Height) + 1), new Point((int)((104f/256f) * BaseGame.Width), (int)((5f/24f) * BaseGame.Height) + 1), Color.Red);

					BaseGame.DrawLine(new Point((int)((7f/256f) * BaseGame.Width), (int)((5f/24f) * BaseGame.Height)), new Point((int)((96f/256f) * BaseGame.Width), (int)((9f/24f) * BaseGame.Height)), Color.Red);
					BaseGame.DrawLine(new Point((int)((7f/256f) * BaseGame.Width) + 1, (int)((5f/24f) * BaseGame.Height) + 1), new Point((int)((96f/256f) * BaseGame.Width) + 1, (int)((9f/24f) * BaseGame.Height) + 1), Color.Red);

					// HUD
					TextureFont.WriteTextViaCenterPosition(819, 150, "HUD", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "Your level progress", Color.Black, 0.4f);
					TextureFont.WriteText(510, 280, "is shown here.", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 360, 618, "Once Art has colored", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 400, 618, "60% of the blocks,", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 440, 618, "the goal will open.", Color.Black, 0.4f);

					TextureFont.WriteText(1100, 480, "$", Color.White, 0.7f);
					TextureFont.WriteText(900, 500, "Continue", Color.Black, 0.3f);
				}
				break;
			case 8:
				if (!game.IsPaused) {
					// Score
					BaseGame.DrawLine(new Point((int)((7f/256f) * BaseGame.Width), (int)((11f/72f) * BaseGame.Height)), new Point((int)((128f/256f) * BaseGame.Width), (int)((11f/72f) * BaseGame.Height)), Color.Red);
					BaseGame.DrawLine(new Point((int)((7f/256f) * BaseGame.Width), (int)((11f/72f) * BaseGame.Height) + 1), new Point((int)((128f/256f) * BaseGame.Width), (int)((11f/72f) * BaseGame.Height) + 1), Color.Red);

					BaseGame.DrawLine(new Point((int)((7f/256f) * BaseGame.Width), (int)((11f/72f) * BaseGame.Height)), new Point((int)((96f/256f) * BaseGame.Width), (int)((9f/24f) * BaseGame.Height)), Color.Red);
					BaseGame.DrawLine(new Point((int)((7f/256f) * BaseGame.Width) + 1, (int)((11f/72f) * BaseGame.Height) + 1), new Point((int)((96f/256f) * BaseGame.Width) + 1, (int)((9f/24f) * BaseGame.Height) + 1), Color.Red);

					BaseGame.DrawLine(new Point((int)((236f/256f) * BaseGame.Width), (int)((5f/30f) * BaseGame.Height)), new Point((int)((230f/256f) * BaseGame.Width), (int)((20f/30f) * BaseGame.Height)), Color.Red);
					BaseGame.DrawLine(new Point((int)((236f/256f) * BaseGame.Width) + 1, (int)((5f/30f) * BaseGame.Height)), new Point((int)((230f/256f) * BaseGame.Width) + 1, (int)((20f/30f) * BaseGame.Height)), Color.Red);

					// HUD
					TextureFont.WriteTextViaCenterPosition(819, 150, "HUD", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "Each new block Art", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 280, 618, "colours contributes", Color.Black, 0.4f);
					TextureFont.WriteText(510, 320, "to your score.", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 400, 618, "It is vital to increase", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 440, 618, "your multiplier to", Color.Black, 0.4f);
					TextureFont.WriteText(510, 480, "achieve high scores.", Color.Black, 0.4f);

					TextureFont.WriteText(1100, 520, "$", Color.White, 0.7f);
					TextureFont.WriteText(900, 540, "Continue", Color.Black, 0.3f);
				}
				break;
			case 9:
				if (!game.IsPaused) {
					// Multiplier
					TextureFont.WriteTextViaCenterPosition(819, 150, "Multiplier", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "Segments are added", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 280, 618, "to your ring when", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 320, 618, "Art colours a block,", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 360, 618, "eventually increasing", Color.Black, 0.4f);
					TextureFont.WriteText(510, 400, "your multiplier.", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 480, 618, "However, bouncing on", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 520, 618, "an already coloured", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 560, 618, "block will reset your", Color.Black, 0.4f);
					TextureFont.WriteText(510, 600, "multiplier.", Color.Black, 0.4f);

					TextureFont.WriteText(1100, 610, "$", Color.White, 0.7f);
					TextureFont.WriteText(900, 630, "Continue", Color.Black, 0.3f);
				}
				break;
			case 10:
				if (!game.IsPaused) {
					// Ranks
					TextureFont.WriteTextViaCenterPosition(819, 150, "Ranks", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "You will be ranked", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 280, 618, "on every single level", Color.Black, 0.4f);
					TextureFont.WriteText(510, 320, "except this tutorial.", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 400, 618, "Can you maximise your", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 440, 618, "score and achieve", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 480, 618, "those elusive top", Color.Black, 0.4f);
					TextureFont.WriteText(510, 520, "rankings?", Color.Black, 0.4f);

					TextureFont.WriteText(1100, 535, "$", Color.White, 0.7f);
					TextureFont.WriteText(900, 555, "Continue", Color.Black, 0.3f);
				}
				break;
			case 11:
				if (!game.IsPaused) {
					// Advanced
					TextureFont.WriteTextViaCenterPosition(819, 150, "Advanced", Color.Black, 0.9f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 220, 618, "Experts that wish to", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 260, 618, "look stylish can use", Color.Black, 0.4f);
					// The spaces in this line leave a gap where the white glyph below is drawn at
					// (675, 285).
					TextureFont.WriteTextJustified(510, 300, 618, "the     button to",Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 340, 618, "perform a low bounce", Color.Black, 0.4f);
					TextureFont.WriteText(675, 285, "\"", Color.White, 0.6f);
					TextureFont.WriteTextJustified(510, 400, 618, "A style multiplier", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 440, 618, "is awarded for a", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 480, 618, "low bounce done", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 520, 618, "before the peak of", Color.Black, 0.4f);
					TextureFont.WriteText(510, 560, "your bounce.", Color.Black, 0.4f);

					TextureFont.WriteText(1100, 565, "$", Color.White, 0.7f);
					TextureFont.WriteText(900, 585, "Continue", Color.Black, 0.3f);
				}
				break;
			case 12:
				if (!game.IsPaused) {
					// Turn
					TextureFont.WriteTextViaCenterPosition(819, 150, "Your Turn", Color.Black, 0.8f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "Now it is your turn to", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 280, 618, "practise controlling", Color.Black, 0.4f);
					TextureFont.WriteText(510, 320, "Art!", Color.Black, 0.4f);

					TextureFont.WriteText(1100, 360, "$", Color.White, 0.7f);
					TextureFont.WriteText(900, 380, "Continue", Color.Black, 0.3f);
				}
				break;
			case 16:
				if (!game.IsPaused) {
					// Turn
					TextureFont.WriteTextViaCenterPosition(819, 150, "Well done!", Color.Black, 0.8f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "The goal is now open!", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 320, 618, "However, it is too far", Color.Black, 0.4f);
					TextureFont.WriteText(510, 360, "to bounce across.", Color.Black, 0.4f);

					if (game.Player.Waypoints.Count == 0) {
						TextureFont.WriteText(1100, 400, "$", Color.White, 0.7f);
						TextureFont.WriteText(900, 420, "Continue", Color.Black, 0.3f);
					}
				}
				break;
			case 17:
				if (!game.IsPaused) {
					// Turn
					TextureFont.WriteTextViaCenterPosition(819, 150, "High bounce", Color.Black, 0.8f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "Gain extra distance", Color.Black, 0.4f);
					TextureFont.WriteText(510, 280, "by pressing", Color.Black, 0.4f);
					// Glyph drawn in the gap between "by pressing" and the right-aligned "to".
					TextureFont.WriteText(950, 265, "$", Color.White, 0.6f);
					TextureFont.WriteTextViaRightPosition(1128, 280, "to", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 320, 618, "bounce higher next", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 360, 618, "bounce.", Color.Black, 0.4f);

					TextureFont.WriteText(1100, 570, "$", Color.White, 0.7f);
					TextureFont.WriteText(900, 590, "Continue", Color.Black, 0.3f);
				}
				break;
			case 18:
				if (!game.IsPaused) {
					// Turn
					TextureFont.WriteTextViaCenterPosition(819, 150, "Your turn", Color.Black, 0.8f);
					BaseGame.DrawLine(lineStart1, lineEnd1, Color.Black);
					BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);

					TextureFont.WriteTextJustified(510, 240, 618, "Use the high bounce", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 280, 618, "ability to reach the", Color.Black, 0.4f);
					TextureFont.WriteTextJustified(510, 320, 618, "goal!", Color.Black, 0.4f);

					TextureFont.WriteTextViaCenterPosition(819, 400, "Beware:", Color.Black, 0.4f);
					TextureFont.WriteTextViaCenterPosition(819, 440, "Dont fall off!", Color.Black, 0.4f);

					TextureFont.WriteText(1100, 480, "$", Color.White, 0.7f);
					TextureFont.WriteText(900, 500, "Continue", Color.Black, 0.3f);
				}
				break;
			}
		}

		/// <summary>
		/// Lays out the level: the goal at Z -540, the start at the origin, and eleven blocks in
		/// rows at Z 0, -90, -180 and -270 with columns at X -90, 0 and 90, the start taking the
		/// middle of the Z 0 row. All positions are set before base.Reset runs.
		/// </summary>
		public override void Reset() {
			goalInstance.Position = new Vector3(0, -10, -540);
			startInstance.Position = new Vector3(0, -10, 0);
			instances[0].Position = new Vector3(-90, -10, -90);
			instances[1].Position = new Vector3(0, -10, -90);
			instances[2].Position = new Vector3(90, -10, -90);
			instances[3].Position = new Vector3(-90, -10, -180);
			instances[4].Position = new Vector3(0, -10, -180);
			// Block 4 at (0, -180) becomes BlockType.Four; the demo waypoints in stages 4 and 6
			// target this spot.
			BlockTypeSet(4, BlockType.Four);
			instances[5].Position = new Vector3(90, -10, -180);
			instances[6].Position = new Vector3(-90, -10, 0);
			instances[7].Position = new Vector3(90, -10, 0);
			instances[8].Position = new Vector3(-90, -10, -270);
			instances[9].Position = new Vector3(0, -10, -270);
			instances[10].Position = new Vector3(90, -10, -270);

			base.Reset();
		}
	}
}
