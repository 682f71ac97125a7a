/*
 * Art, the bouncing ball the player controls. Each frame PlayerUpdate keeps the old position for
 * the physics ray, bounces when the last frame landed, applies gravity and moves the ball, either
 * from the pad (left stick moves relative to the heading, right stick turns the camera, A queues
 * a high bounce, X drops into a low style bounce) or from the queued Waypoints. The physics
 * manager then resolves the landing and sets IsOnGround, and UpdateCamera moves the chase camera
 * after it. The heading is rotation.Y; the camera pitch is kept apart so the mesh does not tilt.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Pelravo.GameScreens;
using Pelravo.Sounds;

namespace Pelravo.Game
{
    /// <summary>
    /// The player's ball: movement, bouncing, waypoint playback and its chase camera.
    /// </summary>
    public class Player : GameObject
    {
        /// <summary>
        /// Downward acceleration in units per second squared.
        /// </summary>
        const float Gravity = 1000f;
        /// <summary>
        /// A high bounce starts this many times faster than a normal one.
        /// </summary>
        const float HighBounceFactor = 1.5f;
        /// <summary>
        /// Downward speed a style bounce drops with, in units per second.
        /// </summary>
        const float StyleDropSpeed = 400f;
        /// <summary>
        /// Largest fall in one frame. Block boxes are at least 35 deep, so a landing cannot pass
        /// through a top face between two frames.
        /// </summary>
        const float MaxFallPerFrame = 30f;
        /// <summary>
        /// Horizontal speed at full stick, and the top speed of waypoint moves, in units per second.
        /// </summary>
        const float MoveSpeed = 200f;
        /// <summary>
        /// Waypoint moves slow down near the target: speed is the distance times this, up to
        /// MoveSpeed.
        /// </summary>
        const float WaypointApproach = 8f;
        /// <summary>
        /// Distance at which a waypoint move counts as reached.
        /// </summary>
        const float WaypointReach = 2f;
        /// <summary>
        /// Turn rate of waypoint turns, in radians per second.
        /// </summary>
        const float WaypointTurnSpeed = 1.5f;
        /// <summary>
        /// Camera turn rate at full right stick and sensitivity 1, in radians per second.
        /// </summary>
        const float CameraTurnSpeed = 2f;
        /// <summary>
        /// The camera pitch stays within plus or minus this many radians.
        /// </summary>
        const float MaxPitch = 1.2f;
        /// <summary>
        /// Turn rate of the result screens' auto-rotation, in radians per second.
        /// </summary>
        const float AutoRotateSpeed = 0.5f;
        /// <summary>
        /// Motor strength and length in seconds of the rumble on each bounce.
        /// </summary>
        const float RumbleStrength = 0.3f;
        const float RumbleTime = 0.15f;

        /// <summary>
        /// 1 or 2; chooses the rumble pad and the settings read.
        /// </summary>
        int playerNumber;

        ChaseCamera camera;
        List<PlayerWaypoint> waypoints = new List<PlayerWaypoint>();

        /// <summary>
        /// Camera pitch in radians; positive looks up.
        /// </summary>
        float cameraPitch;
        bool highBounceQueued;
        float rumbleTimeLeft;

        /// <summary>
        /// Position at the start of this frame's move; the physics ray runs from here to position.
        /// </summary>
        public Vector3 oldPosition;

        bool isOnGround = false;
        /// <summary>
        /// Set by the game on the frame of a landing and cleared by the physics manager once the
        /// ball is in the air; the next PlayerUpdate bounces while it is set.
        /// </summary>
        public bool IsOnGround
        {
            get { return isOnGround; }
            set { isOnGround = value; }
        }

        bool updatePlayer = true;
        /// <summary>
        /// When false the ball is frozen; Reset turns it back on.
        /// </summary>
        public bool UpdatePlayer
        {
            get { return updatePlayer; }
            set { updatePlayer = value; }
        }

        bool moveViaWaypoint = false;
        /// <summary>
        /// While true the Waypoints drive the ball and the pad is ignored.
        /// </summary>
        public bool MoveViaWaypoint
        {
            get { return moveViaWaypoint; }
            set { moveViaWaypoint = value; }
        }

        bool inputActive = true;
        /// <summary>
        /// Whether the pad moves the ball and camera; bouncing goes on either way.
        /// </summary>
        public bool InputActive
        {
            get { return inputActive; }
            set { inputActive = value; }
        }

        bool rumbleEnabled = true;
        /// <summary>
        /// Whether a bounce rumbles the player's pad.
        /// </summary>
        public bool RumbleEnabled
        {
            get { return rumbleEnabled; }
            set { rumbleEnabled = value; }
        }

        bool bounceSoundEnabled = true;
        /// <summary>
        /// Whether a bounce plays the bounce sound.
        /// </summary>
        public bool BounceSoundEnabled
        {
            get { return bounceSoundEnabled; }
            set { bounceSoundEnabled = value; }
        }

        bool autoRotateCamera = false;
        /// <summary>
        /// When true the camera keeps turning around the ball (result screens).
        /// </summary>
        public bool AutoRotateCamera
        {
            get { return autoRotateCamera; }
            set { autoRotateCamera = value; }
        }

        bool useAttachedCamera = true;
        /// <summary>
        /// Whether the game views the scene through this player's camera.
        /// </summary>
        public bool UseAttachedCamera
        {
            get { return useAttachedCamera; }
            set { useAttachedCamera = value; }
        }

        float bounceAcceleration = 400f;
        /// <summary>
        /// Upward speed each bounce starts with, in units per second.
        /// </summary>
        public float BounceAcceleration
        {
            get { return bounceAcceleration; }
            set { bounceAcceleration = value; }
        }

        float cameraSensitivity;
        /// <summary>
        /// Scales the right-stick camera turn rate.
        /// </summary>
        public float CameraSensitivity
        {
            get { return cameraSensitivity; }
            set { cameraSensitivity = value; }
        }

        /// <summary>
        /// The chase camera following this player.
        /// </summary>
        public Camera Camera
        {
            get { return camera; }
        }

        /// <summary>
        /// Queued scripted steps, played in order while MoveViaWaypoint is on and removed when done.
        /// </summary>
        public List<PlayerWaypoint> Waypoints
        {
            get { return waypoints; }
        }

        /// <summary>
        /// The heading on the X/Z plane: Vector3.Forward turned by rotation.Y.
        /// </summary>
        public Vector3 ForwardPlane
        {
            get { return Vector3.Transform(Vector3.Forward, Matrix.CreateRotationY(rotation.Y)); }
        }

        /// <summary>
        /// Creates player playerNumber (1 or 2) with the given mesh, placed at startPosition.
        /// </summary>
        public Player(int playerNumber, string assetName, Vector3 startPosition)
            : base(assetName, null, startPosition, Vector3.One, Vector3.Zero, Vector3.Zero, Vector3.Zero)
        {
            this.playerNumber = playerNumber;
            camera = new ChaseCamera();
            cameraSensitivity = GameSettings.Default.Sensitivity(playerNumber);
            Reset();
        }

        /// <summary>
        /// Moves the ball one frame: bounce, gravity, and the pad or the waypoints. moveFactor is
        /// the frame time in seconds.
        /// </summary>
        public void PlayerUpdate(float moveFactor, PelravoGame game)
        {
            oldPosition = position;

            if (rumbleTimeLeft > 0)
            {
                rumbleTimeLeft -= moveFactor;
                if (rumbleTimeLeft <= 0)
                {
                    Pelravo.Helpers.Input.Rumble(playerNumber, 0, 0);
                }
            }

            if (!updatePlayer)
            {
                return;
            }

            if (moveViaWaypoint)
            {
                PlayWaypoints(moveFactor);
            }
            else if (inputActive)
            {
                HandleInput(moveFactor, game);
            }
            else
            {
                movementSpeed.X = 0;
                movementSpeed.Z = 0;
            }

            // The game set IsOnGround on the landing frame; bouncing now lifts the ball out of the
            // box, so the physics manager clears it and the landing is reported only once.
            if (isOnGround)
            {
                Bounce();
            }

            movementSpeed.Y -= Gravity * moveFactor;
            base.Update(moveFactor);

            if (oldPosition.Y - position.Y > MaxFallPerFrame)
            {
                position.Y = oldPosition.Y - MaxFallPerFrame;
            }
        }

        /// <summary>
        /// Left stick moves, right stick turns the camera, A queues a high bounce and X drops into
        /// a style bounce, which scores style when pressed while still rising.
        /// </summary>
        void HandleInput(float moveFactor, PelravoGame game)
        {
            Vector2 move = Pelravo.Helpers.Input.GamePadLeftThumb;
            Vector3 forward = ForwardPlane;
            Vector3 right = Vector3.Transform(Vector3.Right, Matrix.CreateRotationY(rotation.Y));
            Vector3 velocity = (forward * move.Y + right * move.X) * MoveSpeed;
            movementSpeed.X = velocity.X;
            movementSpeed.Z = velocity.Z;

            Vector2 look = Pelravo.Helpers.Input.GamePadRightThumb;
            bool inverted = playerNumber == 1 ? GameSettings.Default.CameraInvertedPlayerOne : GameSettings.Default.CameraInvertedPlayerTwo;
            rotation.Y -= look.X * CameraTurnSpeed * cameraSensitivity * moveFactor;
            cameraPitch += (inverted ? -look.Y : look.Y) * CameraTurnSpeed * cameraSensitivity * moveFactor;
            cameraPitch = MathHelper.Clamp(cameraPitch, -MaxPitch, MaxPitch);

            if (Pelravo.Helpers.Input.GamePadAJustPressed)
            {
                highBounceQueued = true;
            }

            if (Pelravo.Helpers.Input.GamePadXJustPressed && !isOnGround)
            {
                if (movementSpeed.Y > 0)
                {
                    game.Level.IncrementStyle();
                }
                movementSpeed.Y = -StyleDropSpeed;
            }
        }

        /// <summary>
        /// Plays the first waypoint and removes it once done. With none queued the ball bounces in
        /// place.
        /// </summary>
        void PlayWaypoints(float moveFactor)
        {
            movementSpeed.X = 0;
            movementSpeed.Z = 0;

            if (waypoints.Count == 0)
            {
                return;
            }

            PlayerWaypoint waypoint = waypoints[0];
            bool done = true;

            if (waypoint.WaitsForBounce)
            {
                done = isOnGround;
                if (done && waypoint.HighBounce)
                {
                    highBounceQueued = true;
                }
            }

            if (waypoint.Moves)
            {
                Vector2 toTarget = waypoint.Target - new Vector2(position.X, position.Z);
                float distance = toTarget.Length();
                if (distance > WaypointReach)
                {
                    float speed = Math.Min(MoveSpeed, distance * WaypointApproach);
                    movementSpeed.X = toTarget.X / distance * speed;
                    movementSpeed.Z = toTarget.Y / distance * speed;
                    done = false;
                }
            }

            float maxTurn = WaypointTurnSpeed * moveFactor;
            float yawStep = MathHelper.Clamp(waypoint.YawLeft, -maxTurn, maxTurn);
            float pitchStep = MathHelper.Clamp(waypoint.PitchLeft, -maxTurn, maxTurn);
            rotation.Y += yawStep;
            cameraPitch += pitchStep;
            waypoint.YawLeft -= yawStep;
            waypoint.PitchLeft -= pitchStep;
            if (waypoint.YawLeft != 0 || waypoint.PitchLeft != 0)
            {
                done = false;
            }

            if (done)
            {
                waypoints.RemoveAt(0);
            }
        }

        /// <summary>
        /// Starts a bounce, high if one is queued, with its sound and rumble.
        /// </summary>
        void Bounce()
        {
            movementSpeed.Y = highBounceQueued ? bounceAcceleration * HighBounceFactor : bounceAcceleration;
            highBounceQueued = false;

            if (bounceSoundEnabled)
            {
                Sound.Play(SoundFiles.Bounce);
            }
            if (rumbleEnabled)
            {
                Pelravo.Helpers.Input.Rumble(playerNumber, RumbleStrength, RumbleStrength);
                rumbleTimeLeft = RumbleTime;
            }
        }

        /// <summary>
        /// Turns the camera on the result screens, hands it the player's frame and moves it.
        /// </summary>
        public void UpdateCamera(float moveFactor)
        {
            if (autoRotateCamera)
            {
                rotation.Y += AutoRotateSpeed * moveFactor;
            }
            PropagatePlayerPropertiesToCamera();
            camera.Update(moveFactor);
        }

        /// <summary>
        /// Gives the camera the position (moved by CameraOffset in the player's frame), the viewing
        /// direction (heading and pitch) and the right vector.
        /// </summary>
        public void PropagatePlayerPropertiesToCamera()
        {
            Matrix yaw = Matrix.CreateRotationY(rotation.Y);
            camera.PlayerPosition = position + Vector3.Transform(camera.CameraOffset, yaw);
            camera.PlayerDirection = Vector3.Transform(Vector3.Forward, Matrix.CreateRotationX(cameraPitch) * yaw);
            camera.PlayerRight = Vector3.Transform(Vector3.Right, yaw);
        }

        /// <summary>
        /// Puts the ball back at its reset position at rest, turns updates back on and snaps the
        /// camera behind it.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            updatePlayer = true;
            movementSpeed = Vector3.Zero;
            cumulativeMovementSpeed = Vector3.Zero;
            oldPosition = position;
            isOnGround = false;
            highBounceQueued = false;
            cameraPitch = 0;
            PropagatePlayerPropertiesToCamera();
            camera.Reset();
        }
    }
}
