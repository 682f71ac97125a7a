/// <summary>
/// A GameObject is the base class for all objects that can be rendered into the game. It updates, 
/// resets and renders itself from a number of parameters, see below. 
/// 
/// A GameObject can be static or dynamic. A dynamic version is used mostly for animated items.
/// </summary>

using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

using Pelravo.Graphics;
using Pelravo.Game;
using Model = Pelravo.Graphics.Model;

namespace Pelravo.Game
{
    /// <summary>
    /// Keeps a live transform (position, scale, rotation) beside a reset copy of each; Reset copies
    /// the reset values into the live ones, Update advances dynamic objects, and Render draws the
    /// mesh with a matrix rebuilt from the live values. Until Reset runs, scale is Vector3.Zero, so
    /// the object must be reset before it draws at any size.
    /// </summary>
    public class GameObject
    {
        /// <summary>
        /// Set to true only by the seven-argument constructor; it decides whether Update moves the
        /// object and whether Reset restores speeds.
        /// </summary>
        public bool isDynamic = false; // "isDynamic" is defaulted to false

        #region Position & Movement Variables
        public Vector3 position;
        public Vector3 resetPosition;
        public Vector3 movementSpeed;
        public Vector3 resetMovementSpeed;
        /// <summary>
        /// Smoothed velocity that Update actually applies: X and Z ease toward movementSpeed by
        /// halving each frame, while Y copies it directly.
        /// </summary>
        public Vector3 cumulativeMovementSpeed;
        public Vector3 scale;
        public Vector3 resetScale;
        public Vector3 rotation;
        public Vector3 resetRotation;
        public Vector3 rotationSpeed;
        public Vector3 resetRotationSpeed;

        /// <summary>
        /// Extra yaw added to rotation.Y in RenderMatrix, kept apart from rotation so Reset does
        /// not clear it.
        /// </summary>
        protected float objectSpaceRotation = 0;

        /// <summary>
        /// Returns the mesh
        /// </summary>
        public Model Mesh
        {
            get
            {
                return this.mesh;
            }
        } 
        #endregion

        /// <summary>
        /// Mesh object containing the graphical aspects of the GameObject, including 3D Model and Shader.
        /// </summary>
        public Model mesh;
        /// <summary>
        /// Cache of the last matrix built; the RenderMatrix getter overwrites it on every read.
        /// </summary>
        protected Matrix renderMatrix;
        public CollisionBox bounds;

        /// <summary>
        /// Position of the GameObject
        /// </summary>
        public virtual Vector3 Position 
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        /// <summary>
        /// Builds the world matrix from rotation, scale and position
        /// </summary>
        public virtual Matrix RenderMatrix
        {
            get
            {
                // XNA uses row vectors, so vertices are rotated about X, then Y, then Z.
                renderMatrix = Matrix.CreateRotationX(this.rotation.X) * Matrix.CreateRotationY(this.rotation.Y + this.objectSpaceRotation) * Matrix.CreateRotationZ(this.rotation.Z);
                // Scaling rows 1 to 3 equals multiplying by a scale matrix on the left, so scale
                // applies in object space before rotation; e.g. scale (2, 1, 1) doubles only the
                // model's own X axis.
                renderMatrix.M11 *= this.scale.X;
                renderMatrix.M12 *= this.scale.X;
                renderMatrix.M13 *= this.scale.X;
                renderMatrix.M21 *= this.scale.Y;
                renderMatrix.M22 *= this.scale.Y;
                renderMatrix.M23 *= this.scale.Y;
                renderMatrix.M31 *= this.scale.Z;
                renderMatrix.M32 *= this.scale.Z;
                renderMatrix.M33 *= this.scale.Z;
                // Rotation matrices have a zero fourth row apart from M44 = 1, so writing position
                // here gives the translation with no further multiply.
                renderMatrix.M41 = this.position.X;
                renderMatrix.M42 = this.position.Y;
                renderMatrix.M43 = this.position.Z;
                return renderMatrix;
            }
        }

        /// <summary>
        /// When false, Render draws nothing; Reset sets it back to true.
        /// </summary>
        public bool render = true;

        /// <summary>
        /// Sets the properties for the gameobject during creation.
        /// </summary>
        /// <param name="assetName">String setting name of asset to load.</param>
        /// <param name="setBounds">Collide.Box containing the bounds of the GameObject.</param>
        /// <param name="setPosition">Vector3 containing position of GameObject at start.</param>
        /// <param name="setScale">Vector3 containing scale of GameObject.</param>
        /// <param name="setRotation">Vector3 containing rotation of GameObject.</param>
        public GameObject(String assetName, CollisionBox setBounds, Vector3 setPosition, Vector3 setScale, Vector3 setRotation)
        {
            this.mesh = new Model(assetName);
            this.bounds = setBounds;
            this.resetPosition = setPosition;
            this.resetScale = setScale;
            this.resetRotation = setRotation;

            if (this.bounds != null)
            {
                // position is only assigned by Reset, so the bounds are placed at the start
                // position.
                this.bounds.Move(this.resetPosition);
            }

        }

        /// <summary>
        /// Sets the properties for the dynamic GameObject during creation.
        /// </summary>
        /// <param name="assetName">String setting name of asset to load.</param>
        /// <param name="setBounds">Collide.Box containing the bounds of the GameObject.</param>
        /// <param name="setPosition">Vector3 containing position of GameObject at start.</param>
        /// <param name="setScale">Vector3 containing scale of GameObject.</param>
        /// <param name="setRotation">Vector3 containing rotation of GameObject.</param>
        /// <param name="setMovementSpeed">Vector3 containing the speed the GameObject moves at.</param>
        /// <param name="setRotationSpeed">Vector3 containing the rotation speed of the GameObject.</param>
        public GameObject(String assetName, CollisionBox setBounds, Vector3 setPosition, Vector3 setScale, Vector3 setRotation, Vector3 setMovementSpeed, Vector3 setRotationSpeed) 
            : this(assetName, setBounds, setPosition, setScale, setRotation)
        {
            this.movementSpeed = setMovementSpeed;
            this.rotationSpeed = setRotationSpeed;
            this.isDynamic = true;
        }

        /// <summary>
        /// Called when the player is reset. Resets rotation and position to start values.
        /// </summary>
        public virtual void Reset()
        {
            position = resetPosition;
            scale = resetScale;
            rotation = resetRotation;

            // Reading RenderMatrix rebuilds the cached matrix from the values just restored.
            renderMatrix = RenderMatrix;

            render = true;

            // Static objects get their speeds restored from the reset fields and their smoothed
            // velocity cleared; dynamic objects keep their current speeds and carry their smoothed
            // velocity on.
            if (!this.isDynamic)
            {
                movementSpeed = resetMovementSpeed;
                cumulativeMovementSpeed = Vector3.Zero;
                rotationSpeed = resetRotationSpeed;
            }
        }

        /// <summary>
        /// Renders the GameObject.
        /// </summary>
        public virtual void Render(string techniqueName)
        {
            if (render)
            {
                mesh.Render(RenderMatrix, techniqueName);
            }
        }

        /// <summary>
        /// Updates the state of the GameObject based on rotation speed and movement speed. 
        /// </summary>
        /// <param name="moveFactor"></param>
        public virtual void Update(float moveFactor)
        {
            // Static objects are left untouched, including their bounds.
            if (this.isDynamic)
            {
                // rotation changes
                this.rotation.X += this.rotationSpeed.X * moveFactor;
                // Rotation grows by rotationSpeed times moveFactor, e.g. a speed of 0.5 and a
                // factor of 2 add 1 radian.
                this.rotation.Y += this.rotationSpeed.Y * moveFactor;
                this.rotation.Z += this.rotationSpeed.Z * moveFactor;

                // movement changes
                this.cumulativeMovementSpeed.X += this.movementSpeed.X;
                // Halving after adding makes X and Z approach movementSpeed: from 0 with a speed
                // of 10 it goes 5, 7.5, 8.75 and on toward 10.
                this.cumulativeMovementSpeed.X *= 0.5f;
                this.cumulativeMovementSpeed.Y = this.movementSpeed.Y;
                this.cumulativeMovementSpeed.Z += this.movementSpeed.Z;
                this.cumulativeMovementSpeed.Z *= 0.5f;

                // moveFactor scales only the step taken, not the smoothing, which advances once
                // per call.
                this.position += (cumulativeMovementSpeed * moveFactor);

                if (this.bounds != null)
                {
                    // Bounds follow the new position so collisions match the movement.
                    this.bounds.Move(this.position);
                }
            }
            
            
        }

    }
}
