/*
 * Provides a camera that follows the player. The base Camera only stores the player's frame
 * (position, direction, right), the offsets and the view matrix, and its Reset and Update do
 * nothing. ChaseCamera turns the player's frame into a desired position and a look-at point each
 * call. It then pulls its real position toward the desired one with a damped spring and rebuilds
 * the view. Player properties must be set before Reset or Update. Reset snaps straight to the
 * desired spot, while Update integrates the spring. oldPosition carries the player position from
 * one UpdateMatrices call to the next.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pelravo.Game
{
    /// <summary>
    /// This is the base camera that is used.
    /// </summary>
    public class Camera
    {
        //Set player properties
        private Vector3 playerPosition;
        Vector3 playerDirection;
        public Vector3 CameraOffset
        {
            get { return cameraOffset; }
            set { cameraOffset = value; }
        }
        Vector3 cameraOffset = new Vector3(0, 0, 0);
        Vector3 playerUp = Vector3.Up;
        Vector3 playerRight;
        public Vector3 PlayerPosition
        {
            get { return playerPosition; }
            set { playerPosition = value; }
        }
        public Vector3 PlayerDirection
        {
            get { return playerDirection; }
            set { playerDirection = value; }
        }
        public Vector3 PlayerRight
        {
            get { return playerRight; }
            set { playerRight = value; }
        }
        public Vector3 PlayerUp
        {
            // Up is derived as Right × Direction, so it is perpendicular to both; for example,
            // Right (1,0,0) and Direction (0,0,-1) give (0,1,0).
            get { return Vector3.Cross(PlayerRight, PlayerDirection); }
            set { playerUp = value; }
        }
        protected Matrix view;
        public Matrix View 
        { 
            get { return view; } 
        }

        protected Vector3 position;
        public Vector3 Position
        {
            get { return position; }
        }
        /// <summary>
        /// Expressed in the player's local frame: 70 along local up and 150 along local Z. Through
        /// the transform built in UpdateWorldPositions, local Z becomes the opposite of
        /// PlayerDirection.
        /// </summary>
        protected Vector3 desiredPositionOffset = new Vector3(0f, 70f, 150f);
        public Vector3 DesiredPositionOffset
        {
            get { return desiredPositionOffset; }
            set { desiredPositionOffset = value; }
        }

        public Camera()
        {
        }

        public virtual void Reset()
        {
        }

        public virtual void Update(float moveFactor)
        {
        }
    }

    public class ChaseCamera : Camera
    {
        protected Vector3 desiredPosition;
        public Vector3 DesiredPosition
        {
            get
            {//It's updated in loop anyway. Since taking velocity into account, it will be off
                // Reading this property reruns the whole world-position step, so it also rewrites
                // position and lookAt as a side effect.
                UpdateWorldPositions();
                return desiredPosition;
            }
        }
               protected Vector3 lookAtOffset = new Vector3(0, 10, 40);
        public Vector3 LookAtOffset
        {
            get { return lookAtOffset; }
            set { lookAtOffset = value; }
        }

        protected Vector3 lookAt;
        public Vector3 LookAt
        {
            get { return lookAt; }
        }
                               /// <summary>
                               /// With stiffness 1000, damping 250 and mass 1, the damping ratio is
                               /// 250 / (2·√1000) ≈ 3.95, so the camera closes in on its target
                               /// without oscillating.
                               /// </summary>
                               protected float stiffness = 1000f;
        public float Stiffness
        {
            get { return stiffness; }
            set { stiffness = value; }
        }
        protected float damping = 250f;
        public float Damping
        {
            get { return damping; }
            set { damping = value; }
        }
        protected float mass = 1f;
        public float Mass
        {
            get { return mass; }
            set { mass = value; }
        }
        protected Vector3 velocity;
        public Vector3 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }
                               /// <summary>
                               /// Player position as of the last UpdateMatrices call, so during the
                               /// next frame it holds the previous frame's player spot.
                               /// </summary>
                               protected Vector3 oldPosition;
        protected virtual void UpdateWorldPositions()//TIP (to us): Set offset directions to 0, in order to look straight. You're welcome
        {
            Matrix transform = Matrix.Identity;
            // XNA's Forward setter stores the negated vector in the third row, which is why
            // positive Z offsets end up behind PlayerDirection.
            transform.Forward = PlayerDirection;
            transform.Right = PlayerRight;
            transform.Up = PlayerUp;
            float distanceFactor;
            // Ratio of the camera's current distance from the old player spot to the offset
            // length; for example, a distance of 170 against √(70² + 150²) ≈ 165.5 gives about
            // 1.03.
            distanceFactor = (oldPosition - position).Length() / DesiredPositionOffset.Length();
            // The camera keeps that distance but is re-aimed along the player's current frame.
            // Update's spring therefore starts from this rebuilt point, not from last frame's
            // integrated one.
            position = oldPosition + Vector3.TransformNormal(distanceFactor * DesiredPositionOffset, transform);
            desiredPosition = PlayerPosition + Vector3.TransformNormal(DesiredPositionOffset, transform);
            lookAt = PlayerPosition + Vector3.TransformNormal(LookAtOffset, transform);
        }
        protected void UpdateMatrices()
        {
            // Builds the view after UpdateWorldPositions, then records the player position for the
            // next frame's distance ratio, so the two must run in this order.
            view = Matrix.CreateLookAt(Position, LookAt, PlayerUp);
            oldPosition = PlayerPosition;
        }
        public override void Reset()
        {
            UpdateWorldPositions();
            velocity = Vector3.Zero;
            // Zeroed velocity and a snap to the desired spot mean a reset starts at rest, with no
            // spring swing from the old location.
            position = desiredPosition;
            UpdateMatrices();
        }
        public override void Update(float moveFactor)
        {
            UpdateWorldPositions();
            float elapsedTimeInSeconds = BaseGame.ElapsedTimeThisFrameInMs / 1000f;
            // At 60 fps a 16.7 ms frame is cut to 4 ms. Then damping·dt/mass = 250·0.004 = 1, so
            // the damping term can at most cancel velocity in one step, never reverse it.
            if (elapsedTimeInSeconds > 0.004f)
                elapsedTimeInSeconds = 0.004f;//guarantee no explosion

            Vector3 stretch = position - desiredPosition;//spring stretch is position minus desiredPosition
            // Damped Hooke's law. For example, a stretch of (0,0,10) at rest gives force
            // (0,0,-10000); with a 4 ms step that makes velocity (0,0,-40) and moves the camera by
            // -0.16.
            Vector3 force = -stiffness * stretch - damping * velocity;//now I have the force
            Vector3 acceleration = force / mass;
            // Velocity is updated first and the new velocity then moves the position, which keeps
            // the step more stable than using the old velocity.
            velocity += acceleration * elapsedTimeInSeconds;
            position += velocity * elapsedTimeInSeconds;
            UpdateMatrices();
        }
    }
}
