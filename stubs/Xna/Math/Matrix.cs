/*
 * Stand-in for XNA Framework 3.1: Matrix.
 * A mutable 4x4 float matrix in XNA's conventions: row vectors (v * M),
 * translation in M41..M43, right-handed view and projection. Real arithmetic;
 * only the members the game calls.
 */
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A 4x4 matrix for row vectors.
    /// </summary>
    [Serializable]
    public struct Matrix : IEquatable<Matrix>
    {
        /// <summary>Row 1, column 1.</summary>
        public float M11;
        /// <summary>Row 1, column 2.</summary>
        public float M12;
        /// <summary>Row 1, column 3.</summary>
        public float M13;
        /// <summary>Row 1, column 4.</summary>
        public float M14;
        /// <summary>Row 2, column 1.</summary>
        public float M21;
        /// <summary>Row 2, column 2.</summary>
        public float M22;
        /// <summary>Row 2, column 3.</summary>
        public float M23;
        /// <summary>Row 2, column 4.</summary>
        public float M24;
        /// <summary>Row 3, column 1.</summary>
        public float M31;
        /// <summary>Row 3, column 2.</summary>
        public float M32;
        /// <summary>Row 3, column 3.</summary>
        public float M33;
        /// <summary>Row 3, column 4.</summary>
        public float M34;
        /// <summary>Row 4, column 1.</summary>
        public float M41;
        /// <summary>Row 4, column 2.</summary>
        public float M42;
        /// <summary>Row 4, column 3.</summary>
        public float M43;
        /// <summary>Row 4, column 4.</summary>
        public float M44;

        /// <summary>
        /// Creates a matrix from its sixteen values, row by row.
        /// </summary>
        public Matrix(float m11, float m12, float m13, float m14,
                      float m21, float m22, float m23, float m24,
                      float m31, float m32, float m33, float m34,
                      float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14;
            M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34;
            M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        /// <summary>
        /// The identity matrix.
        /// </summary>
        public static Matrix Identity
        {
            get
            {
                return new Matrix(1, 0, 0, 0,
                                  0, 1, 0, 0,
                                  0, 0, 1, 0,
                                  0, 0, 0, 1);
            }
        }

        /// <summary>
        /// The translation row (M41, M42, M43).
        /// </summary>
        public Vector3 Translation
        {
            get { return new Vector3(M41, M42, M43); }
            set
            {
                M41 = value.X;
                M42 = value.Y;
                M43 = value.Z;
            }
        }

        /// <summary>
        /// The right vector (M11, M12, M13).
        /// </summary>
        public Vector3 Right
        {
            get { return new Vector3(M11, M12, M13); }
            set
            {
                M11 = value.X;
                M12 = value.Y;
                M13 = value.Z;
            }
        }

        /// <summary>
        /// The up vector (M21, M22, M23).
        /// </summary>
        public Vector3 Up
        {
            get { return new Vector3(M21, M22, M23); }
            set
            {
                M21 = value.X;
                M22 = value.Y;
                M23 = value.Z;
            }
        }

        /// <summary>
        /// The forward vector (-M31, -M32, -M33): right-handed.
        /// </summary>
        public Vector3 Forward
        {
            get { return new Vector3(-M31, -M32, -M33); }
            set
            {
                M31 = -value.X;
                M32 = -value.Y;
                M33 = -value.Z;
            }
        }

        /// <summary>
        /// The backward vector (M31, M32, M33).
        /// </summary>
        public Vector3 Backward
        {
            get { return new Vector3(M31, M32, M33); }
            set
            {
                M31 = value.X;
                M32 = value.Y;
                M33 = value.Z;
            }
        }

        /// <summary>
        /// A translation matrix.
        /// </summary>
        public static Matrix CreateTranslation(Vector3 position)
        {
            return CreateTranslation(position.X, position.Y, position.Z);
        }

        /// <summary>
        /// A translation matrix.
        /// </summary>
        public static Matrix CreateTranslation(float xPosition, float yPosition, float zPosition)
        {
            Matrix result = Identity;
            result.M41 = xPosition;
            result.M42 = yPosition;
            result.M43 = zPosition;
            return result;
        }

        /// <summary>
        /// A uniform scaling matrix.
        /// </summary>
        public static Matrix CreateScale(float scale)
        {
            return CreateScale(scale, scale, scale);
        }

        /// <summary>
        /// A scaling matrix.
        /// </summary>
        public static Matrix CreateScale(float xScale, float yScale, float zScale)
        {
            Matrix result = Identity;
            result.M11 = xScale;
            result.M22 = yScale;
            result.M33 = zScale;
            return result;
        }

        /// <summary>
        /// A rotation about the x axis (radians).
        /// </summary>
        public static Matrix CreateRotationX(float radians)
        {
            float c = (float)Math.Cos((double)radians);
            float s = (float)Math.Sin((double)radians);
            Matrix result = Identity;
            result.M22 = c;
            result.M23 = s;
            result.M32 = -s;
            result.M33 = c;
            return result;
        }

        /// <summary>
        /// A rotation about the y axis (radians).
        /// </summary>
        public static Matrix CreateRotationY(float radians)
        {
            float c = (float)Math.Cos((double)radians);
            float s = (float)Math.Sin((double)radians);
            Matrix result = Identity;
            result.M11 = c;
            result.M13 = -s;
            result.M31 = s;
            result.M33 = c;
            return result;
        }

        /// <summary>
        /// A rotation about the z axis (radians).
        /// </summary>
        public static Matrix CreateRotationZ(float radians)
        {
            float c = (float)Math.Cos((double)radians);
            float s = (float)Math.Sin((double)radians);
            Matrix result = Identity;
            result.M11 = c;
            result.M12 = s;
            result.M21 = -s;
            result.M22 = c;
            return result;
        }

        /// <summary>
        /// A rotation of angle radians about a unit axis.
        /// </summary>
        public static Matrix CreateFromAxisAngle(Vector3 axis, float angle)
        {
            float x = axis.X;
            float y = axis.Y;
            float z = axis.Z;
            float s = (float)Math.Sin((double)angle);
            float c = (float)Math.Cos((double)angle);
            float t = 1.0f - c;
            Matrix result = Identity;
            result.M11 = t * x * x + c;
            result.M12 = t * x * y + s * z;
            result.M13 = t * x * z - s * y;
            result.M21 = t * x * y - s * z;
            result.M22 = t * y * y + c;
            result.M23 = t * y * z + s * x;
            result.M31 = t * x * z + s * y;
            result.M32 = t * y * z - s * x;
            result.M33 = t * z * z + c;
            return result;
        }

        /// <summary>
        /// A rotation that applies roll (about z), then pitch (about x), then yaw (about y).
        /// </summary>
        public static Matrix CreateFromYawPitchRoll(float yaw, float pitch, float roll)
        {
            return CreateRotationZ(roll) * CreateRotationX(pitch) * CreateRotationY(yaw);
        }

        /// <summary>
        /// A right-handed view matrix looking from cameraPosition at cameraTarget.
        /// </summary>
        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 zAxis = Vector3.Normalize(cameraPosition - cameraTarget);
            Vector3 xAxis = Vector3.Normalize(Vector3.Cross(cameraUpVector, zAxis));
            Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
            Matrix result;
            result.M11 = xAxis.X;
            result.M12 = yAxis.X;
            result.M13 = zAxis.X;
            result.M14 = 0.0f;
            result.M21 = xAxis.Y;
            result.M22 = yAxis.Y;
            result.M23 = zAxis.Y;
            result.M24 = 0.0f;
            result.M31 = xAxis.Z;
            result.M32 = yAxis.Z;
            result.M33 = zAxis.Z;
            result.M34 = 0.0f;
            result.M41 = -Vector3.Dot(xAxis, cameraPosition);
            result.M42 = -Vector3.Dot(yAxis, cameraPosition);
            result.M43 = -Vector3.Dot(zAxis, cameraPosition);
            result.M44 = 1.0f;
            return result;
        }

        /// <summary>
        /// A right-handed perspective projection (depth 0 at the near plane, 1 at the far plane).
        /// </summary>
        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            float yScale = 1.0f / (float)Math.Tan((double)(fieldOfView * 0.5f));
            float xScale = yScale / aspectRatio;
            Matrix result = new Matrix();
            result.M11 = xScale;
            result.M22 = yScale;
            result.M33 = farPlaneDistance / (nearPlaneDistance - farPlaneDistance);
            result.M34 = -1.0f;
            result.M43 = nearPlaneDistance * farPlaneDistance / (nearPlaneDistance - farPlaneDistance);
            return result;
        }

        /// <summary>
        /// The transpose of a matrix.
        /// </summary>
        public static Matrix Transpose(Matrix matrix)
        {
            return new Matrix(matrix.M11, matrix.M21, matrix.M31, matrix.M41,
                              matrix.M12, matrix.M22, matrix.M32, matrix.M42,
                              matrix.M13, matrix.M23, matrix.M33, matrix.M43,
                              matrix.M14, matrix.M24, matrix.M34, matrix.M44);
        }

        /// <summary>
        /// The inverse of a matrix (by cofactors).
        /// </summary>
        public static Matrix Invert(Matrix matrix)
        {
            float a0 = matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21;
            float a1 = matrix.M11 * matrix.M23 - matrix.M13 * matrix.M21;
            float a2 = matrix.M11 * matrix.M24 - matrix.M14 * matrix.M21;
            float a3 = matrix.M12 * matrix.M23 - matrix.M13 * matrix.M22;
            float a4 = matrix.M12 * matrix.M24 - matrix.M14 * matrix.M22;
            float a5 = matrix.M13 * matrix.M24 - matrix.M14 * matrix.M23;
            float b0 = matrix.M31 * matrix.M42 - matrix.M32 * matrix.M41;
            float b1 = matrix.M31 * matrix.M43 - matrix.M33 * matrix.M41;
            float b2 = matrix.M31 * matrix.M44 - matrix.M34 * matrix.M41;
            float b3 = matrix.M32 * matrix.M43 - matrix.M33 * matrix.M42;
            float b4 = matrix.M32 * matrix.M44 - matrix.M34 * matrix.M42;
            float b5 = matrix.M33 * matrix.M44 - matrix.M34 * matrix.M43;
            float det = a0 * b5 - a1 * b4 + a2 * b3 + a3 * b2 - a4 * b1 + a5 * b0;
            float inv = 1.0f / det;

            Matrix result;
            result.M11 = (matrix.M22 * b5 - matrix.M23 * b4 + matrix.M24 * b3) * inv;
            result.M12 = (-matrix.M12 * b5 + matrix.M13 * b4 - matrix.M14 * b3) * inv;
            result.M13 = (matrix.M42 * a5 - matrix.M43 * a4 + matrix.M44 * a3) * inv;
            result.M14 = (-matrix.M32 * a5 + matrix.M33 * a4 - matrix.M34 * a3) * inv;
            result.M21 = (-matrix.M21 * b5 + matrix.M23 * b2 - matrix.M24 * b1) * inv;
            result.M22 = (matrix.M11 * b5 - matrix.M13 * b2 + matrix.M14 * b1) * inv;
            result.M23 = (-matrix.M41 * a5 + matrix.M43 * a2 - matrix.M44 * a1) * inv;
            result.M24 = (matrix.M31 * a5 - matrix.M33 * a2 + matrix.M34 * a1) * inv;
            result.M31 = (matrix.M21 * b4 - matrix.M22 * b2 + matrix.M24 * b0) * inv;
            result.M32 = (-matrix.M11 * b4 + matrix.M12 * b2 - matrix.M14 * b0) * inv;
            result.M33 = (matrix.M41 * a4 - matrix.M42 * a2 + matrix.M44 * a0) * inv;
            result.M34 = (-matrix.M31 * a4 + matrix.M32 * a2 - matrix.M34 * a0) * inv;
            result.M41 = (-matrix.M21 * b3 + matrix.M22 * b1 - matrix.M23 * b0) * inv;
            result.M42 = (matrix.M11 * b3 - matrix.M12 * b1 + matrix.M13 * b0) * inv;
            result.M43 = (-matrix.M41 * a3 + matrix.M42 * a1 - matrix.M43 * a0) * inv;
            result.M44 = (matrix.M31 * a3 - matrix.M32 * a1 + matrix.M33 * a0) * inv;
            return result;
        }

        /// <summary>
        /// The product of two matrices: transforms by matrix1, then matrix2.
        /// </summary>
        public static Matrix operator *(Matrix matrix1, Matrix matrix2)
        {
            Matrix r;
            r.M11 = matrix1.M11 * matrix2.M11 + matrix1.M12 * matrix2.M21 + matrix1.M13 * matrix2.M31 + matrix1.M14 * matrix2.M41;
            r.M12 = matrix1.M11 * matrix2.M12 + matrix1.M12 * matrix2.M22 + matrix1.M13 * matrix2.M32 + matrix1.M14 * matrix2.M42;
            r.M13 = matrix1.M11 * matrix2.M13 + matrix1.M12 * matrix2.M23 + matrix1.M13 * matrix2.M33 + matrix1.M14 * matrix2.M43;
            r.M14 = matrix1.M11 * matrix2.M14 + matrix1.M12 * matrix2.M24 + matrix1.M13 * matrix2.M34 + matrix1.M14 * matrix2.M44;
            r.M21 = matrix1.M21 * matrix2.M11 + matrix1.M22 * matrix2.M21 + matrix1.M23 * matrix2.M31 + matrix1.M24 * matrix2.M41;
            r.M22 = matrix1.M21 * matrix2.M12 + matrix1.M22 * matrix2.M22 + matrix1.M23 * matrix2.M32 + matrix1.M24 * matrix2.M42;
            r.M23 = matrix1.M21 * matrix2.M13 + matrix1.M22 * matrix2.M23 + matrix1.M23 * matrix2.M33 + matrix1.M24 * matrix2.M43;
            r.M24 = matrix1.M21 * matrix2.M14 + matrix1.M22 * matrix2.M24 + matrix1.M23 * matrix2.M34 + matrix1.M24 * matrix2.M44;
            r.M31 = matrix1.M31 * matrix2.M11 + matrix1.M32 * matrix2.M21 + matrix1.M33 * matrix2.M31 + matrix1.M34 * matrix2.M41;
            r.M32 = matrix1.M31 * matrix2.M12 + matrix1.M32 * matrix2.M22 + matrix1.M33 * matrix2.M32 + matrix1.M34 * matrix2.M42;
            r.M33 = matrix1.M31 * matrix2.M13 + matrix1.M32 * matrix2.M23 + matrix1.M33 * matrix2.M33 + matrix1.M34 * matrix2.M43;
            r.M34 = matrix1.M31 * matrix2.M14 + matrix1.M32 * matrix2.M24 + matrix1.M33 * matrix2.M34 + matrix1.M34 * matrix2.M44;
            r.M41 = matrix1.M41 * matrix2.M11 + matrix1.M42 * matrix2.M21 + matrix1.M43 * matrix2.M31 + matrix1.M44 * matrix2.M41;
            r.M42 = matrix1.M41 * matrix2.M12 + matrix1.M42 * matrix2.M22 + matrix1.M43 * matrix2.M32 + matrix1.M44 * matrix2.M42;
            r.M43 = matrix1.M41 * matrix2.M13 + matrix1.M42 * matrix2.M23 + matrix1.M43 * matrix2.M33 + matrix1.M44 * matrix2.M43;
            r.M44 = matrix1.M41 * matrix2.M14 + matrix1.M42 * matrix2.M24 + matrix1.M43 * matrix2.M34 + matrix1.M44 * matrix2.M44;
            return r;
        }

        /// <summary>
        /// Element-wise equality.
        /// </summary>
        public static bool operator ==(Matrix matrix1, Matrix matrix2)
        {
            return matrix1.M11 == matrix2.M11 && matrix1.M12 == matrix2.M12 && matrix1.M13 == matrix2.M13 && matrix1.M14 == matrix2.M14
                && matrix1.M21 == matrix2.M21 && matrix1.M22 == matrix2.M22 && matrix1.M23 == matrix2.M23 && matrix1.M24 == matrix2.M24
                && matrix1.M31 == matrix2.M31 && matrix1.M32 == matrix2.M32 && matrix1.M33 == matrix2.M33 && matrix1.M34 == matrix2.M34
                && matrix1.M41 == matrix2.M41 && matrix1.M42 == matrix2.M42 && matrix1.M43 == matrix2.M43 && matrix1.M44 == matrix2.M44;
        }

        /// <summary>
        /// Element-wise inequality.
        /// </summary>
        public static bool operator !=(Matrix matrix1, Matrix matrix2)
        {
            return !(matrix1 == matrix2);
        }

        /// <summary>
        /// Element-wise equality.
        /// </summary>
        public bool Equals(Matrix other)
        {
            return this == other;
        }

        /// <summary>
        /// Equality with a boxed Matrix.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Matrix) && this == (Matrix)obj;
        }

        /// <summary>
        /// Hash of the elements.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 31 + M11.GetHashCode();
            hash = hash * 31 + M12.GetHashCode();
            hash = hash * 31 + M13.GetHashCode();
            hash = hash * 31 + M14.GetHashCode();
            hash = hash * 31 + M21.GetHashCode();
            hash = hash * 31 + M22.GetHashCode();
            hash = hash * 31 + M23.GetHashCode();
            hash = hash * 31 + M24.GetHashCode();
            hash = hash * 31 + M31.GetHashCode();
            hash = hash * 31 + M32.GetHashCode();
            hash = hash * 31 + M33.GetHashCode();
            hash = hash * 31 + M34.GetHashCode();
            hash = hash * 31 + M41.GetHashCode();
            hash = hash * 31 + M42.GetHashCode();
            hash = hash * 31 + M43.GetHashCode();
            hash = hash * 31 + M44.GetHashCode();
            return hash;
        }

        /// <summary>
        /// The four rows, "{ {M11:.. M12:.. M13:.. M14:..} ... }".
        /// </summary>
        public override string ToString()
        {
            CultureInfo c = CultureInfo.CurrentCulture;
            return "{ " +
                string.Format(c, "{{M11:{0} M12:{1} M13:{2} M14:{3}}} ", M11, M12, M13, M14) +
                string.Format(c, "{{M21:{0} M22:{1} M23:{2} M24:{3}}} ", M21, M22, M23, M24) +
                string.Format(c, "{{M31:{0} M32:{1} M33:{2} M34:{3}}} ", M31, M32, M33, M34) +
                string.Format(c, "{{M41:{0} M42:{1} M43:{2} M44:{3}}} ", M41, M42, M43, M44) +
                "}";
        }
    }
}
