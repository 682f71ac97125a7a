/*
 * One step of a scripted demonstration that the player plays back while MoveViaWaypoint is on.
 * A step either waits for the next landing (and may make that bounce a high one), moves the
 * player to a point on the X/Z plane, turns the camera by a yaw and a pitch, or moves and turns
 * at once. The player removes a step from its Waypoints when the step is done.
 */
using Microsoft.Xna.Framework;

namespace Pelravo.Game
{
    /// <summary>
    /// A queued player action. Angles are in radians; a set flag turns that angle the negative
    /// way (rotation decreases), a clear flag the positive way.
    /// </summary>
    public class PlayerWaypoint
    {
        /// <summary>
        /// True for a step that waits for the next landing.
        /// </summary>
        internal bool WaitsForBounce;
        /// <summary>
        /// With WaitsForBounce, makes that landing's bounce a high bounce.
        /// </summary>
        internal bool HighBounce;

        /// <summary>
        /// True for a step that moves the player to Target.
        /// </summary>
        internal bool Moves;
        /// <summary>
        /// World X and Z to reach.
        /// </summary>
        internal Vector2 Target;

        /// <summary>
        /// Yaw and pitch still to turn, signed; the player counts them down to zero.
        /// </summary>
        internal float YawLeft;
        internal float PitchLeft;

        /// <summary>
        /// Waits for the next landing; highBounce makes that bounce a high one.
        /// </summary>
        public PlayerWaypoint(bool highBounce)
        {
            WaitsForBounce = true;
            HighBounce = highBounce;
        }

        /// <summary>
        /// Moves the player to world (x, z).
        /// </summary>
        public PlayerWaypoint(float x, float z)
        {
            Moves = true;
            Target = new Vector2(x, z);
        }

        /// <summary>
        /// Turns the camera by yawAngle and pitchAngle; a set flag turns that angle negatively.
        /// </summary>
        public PlayerWaypoint(float yawAngle, float pitchAngle, bool yawNegative, bool pitchNegative)
        {
            YawLeft = yawNegative ? -yawAngle : yawAngle;
            PitchLeft = pitchNegative ? -pitchAngle : pitchAngle;
        }

        /// <summary>
        /// Moves the player to world (x, z) while turning as the four-argument form does.
        /// </summary>
        public PlayerWaypoint(float x, float z, float yawAngle, float pitchAngle, bool yawNegative, bool pitchNegative)
            : this(yawAngle, pitchAngle, yawNegative, pitchNegative)
        {
            Moves = true;
            Target = new Vector2(x, z);
        }
    }
}
