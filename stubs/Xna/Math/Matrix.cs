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
