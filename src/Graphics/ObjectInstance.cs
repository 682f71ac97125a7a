/*
 * Keeps one object's position, scale, rotation and tint, and turns the first three into a world
 * matrix on demand. Every setter that affects the matrix raises a dirty flag. RenderMatrix
 * rebuilds the cached matrix only while that flag is set, so reads between changes return the
 * stored matrix. Tint is stored alongside the other values but takes no part in the matrix.
 */
using Microsoft.Xna.Framework;

namespace Pelravo.Graphics
{
    public class ObjectInstance
    {
        public ObjectInstance()
        {
            position = new Vector3(0.0f, 0.0f, 0.0f);
            scale = new Vector3(1.0f, 1.0f, 1.0f);
            rotation = new Vector3(0.0f, 0.0f, 0.0f);

            // The default tint is opaque full red, with RGBA taken from X, Y, Z and W as the Tint
            // accessors map them.
            tint = new Vector4(1.0f, 0.0f, 0.0f, 1.0f);

            hasRotated = false;
            // Starts dirty, so the first RenderMatrix read builds the matrix instead of returning
            // the unset field.
            hasChanged = true;
        }

        private bool hasChanged;
        /// <summary>
        /// Only ever set to true, so once any rotation has been assigned, the matrix is built from
        /// the rotation angles from then on, even if they are set back to zero.
        /// </summary>
        private bool hasRotated;

        private Vector3 position;
            public Vector3 Position {
                get { return position; }
                set { position = value; hasChanged = true; }
            }

            public float PositionX {
                get { return position.X; }
                set { position.X = value; hasChanged = true; }
            }

            public float PositionY {
                get { return position.Y; }
                set { position.Y = value; hasChanged = true; }
            }

            public float PositionZ {
                get { return position.Z; }
                set { position.Z = value; hasChanged = true; }
            }

        private Vector3 scale;
            public Vector3 Scale {
                get { return scale; }
                set { scale = value; hasChanged = true; }
            }

            public float ScaleX {
                get { return scale.X; }
                set { scale.X = value; hasChanged = true; }
            }

            public float ScaleY {
                get { return scale.Y; }
                set { scale.Y = value; hasChanged = true; }
            }

            public float ScaleZ {
                get { return scale.Z; }
                set { scale.Z = value; hasChanged = true; }
            }

        private Vector3 rotation;
            public Vector3 Rotation {
                get { return rotation; }
                set { rotation = value; hasChanged = true; hasRotated = true; }
            }

            public float RotationX {
                get { return rotation.X; }
                set { rotation.X = value; hasChanged = true; hasRotated = true; }
            }

            public float RotationY {
                get { return rotation.Y; }
                set { rotation.Y = value; hasChanged = true; hasRotated = true; }
            }

            public float RotationZ {
                get { return rotation.Z; }
                set { rotation.Z = value; hasChanged = true; hasRotated = true; }
            }

        private Vector4 tint;
            public Vector4 Tint {
                get { return tint; }
                // The tint setters leave hasChanged alone because tint plays no part in
                // RenderMatrix.
                set { tint = value;}
            }

            public float TintRed {
                get { return tint.X; }
                set { tint.X = value; }
            }

            public float TintGreen {
                get { return tint.Y; }
                set { tint.Y = value; }
            }

            public float TintBlue {
                get { return tint.Z; }
                set { tint.Z = value; }
            }

            public float TintAlpha {
                get { return tint.W; }
                set { tint.W = value; }
            }

        private Matrix transform;
            public Matrix RenderMatrix {
                get {
                    if (hasChanged)
                    {
                        if (hasRotated)
                        {
                            // XNA uses row vectors, so this product rotates about X first, then Y,
                            // then Z.
                            transform = Matrix.CreateRotationX(rotation.X) *
                                        Matrix.CreateRotationY(rotation.Y) *
                                        Matrix.CreateRotationZ(rotation.Z);
                        }
                        else
                        {
                            transform = Matrix.Identity;
                        }

                        // Multiplying each of the first three rows by one scale axis is the same
                        // as putting a scale matrix in front of the rotation, so scale is applied
                        // before rotation; with no rotation and scale (2,3,4), the diagonal
                        // becomes 2, 3, 4.
                        transform.M11 *= scale.X;
                        transform.M12 *= scale.X;
                        transform.M13 *= scale.X;

                        transform.M21 *= scale.Y;
                        transform.M22 *= scale.Y;
                        transform.M23 *= scale.Y;

                        transform.M31 *= scale.Z;
                        transform.M32 *= scale.Z;
                        transform.M33 *= scale.Z;

                        // Translation overwrites the fourth row and is applied last: with scale
                        // (2,3,4) and position (5,6,7), the point (1,1,1) maps to (7,9,11).
                        transform.M41 = position.X;
                        transform.M42 = position.Y;
                        transform.M43 = position.Z;

                        // Cleared only after the full rebuild, so a later change to any of the
                        // three values sets it again.
                        hasChanged = false;
                    }

                    return transform;
                }
            }
    }
}
