/*
 * Moves a free-flying view from the keyboard. Each Update reads the arrow keys into two
 * accumulated angles and A/D, Q/E and S/W into an x, y, z offset, all scaled by the frame's
 * elapsed milliseconds, then rebuilds BaseGame.ViewMatrix from them. The five state fields carry
 * over between frames and are zeroed only by the constructor.
 */
using Pelravo.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Pelravo.Game
{
    /// <summary>
    /// Keyboard controlled free camera.
    /// </summary>
    public class SimpleCamera : GameComponent
    {
        protected const float MaxRotationsPerSecond = 0.001f;
        /// <summary>
        /// Radians per millisecond of frame time; a 16 ms frame turns 0.006283186 × 16 ≈ 0.1
        /// radians.
        /// </summary>
        protected const float MaxRotationSpeed = 0.006283186f;
        /// <summary>
        /// World units per millisecond; a 16 ms frame moves 1.6 units.
        /// </summary>
        private float MovementSpeed = 0.1f;

        private float x;
        private float y;
        private float z;
        private float xRot;
        private float yRot;

        public SimpleCamera(BaseGame game)
            : base(game)
        {
            x = 0f;
            y = 0f;
            z = 0f;
            xRot = 0f;
            yRot = 0f;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Each axis uses else-if, so when opposite keys are held together the first one wins:
            // left over right, up over down, A over D, S over W, Q over E.
            if (Input.KeyboardLeftPressed)
            {
                yRot -= MaxRotationSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            }
            else if (Input.KeyboardRightPressed)
            {
                yRot += MaxRotationSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            }

            if (Input.KeyboardUpPressed)
            {
                xRot -= MaxRotationSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            }
            else if (Input.KeyboardDownPressed)
            {
                xRot += MaxRotationSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            }

            // Offsets run along fixed world axes, so turning the view does not change which way A,
            // D, W, S, Q or E moves.
            if (Input.KeyboardKeyPressed(Keys.A))
            {
                x -= MovementSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            }
            else if (Input.KeyboardKeyPressed(Keys.D))
            {
                x += MovementSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            }

            if (Input.KeyboardKeyPressed(Keys.S))
            {
                z -= MovementSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            }
            else if (Input.KeyboardKeyPressed(Keys.W))
            {
                z += MovementSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            }

            if (Input.KeyboardKeyPressed(Keys.Q))
            {
                y += MovementSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            }
            else if (Input.KeyboardKeyPressed(Keys.E))
            {
                y -= MovementSpeed * BaseGame.ElapsedTimeThisFrameInMs;
            }
            //The camera matrix
            Matrix cameraRotation;
            // Rotation about X is applied before rotation about Y.
            cameraRotation = Matrix.CreateRotationX(xRot) * Matrix.CreateRotationY(yRot);

            // The fourth row holds the translation; the raw offsets are written there without
            // being rotated.
            cameraRotation.M41 = x;
            cameraRotation.M42 = y;
            cameraRotation.M43 = z;

            BaseGame.ViewMatrix = cameraRotation;
        }
    }
}
