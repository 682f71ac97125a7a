/*
 * Stand-in for XNA Framework 3.1: Vector3.
 * A mutable three-component float vector with real arithmetic in XNA's
 * right-handed convention (Forward is (0,0,-1)); only what the game calls.
 */
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A vector with three float components.
    /// </summary>
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        /// <summary>
        /// The x component.
        /// </summary>
        public float X;

        /// <summary>
        /// The y component.
        /// </summary>
        public float Y;

        /// <summary>
        /// The z component.
        /// </summary>
        public float Z;

        /// <summary>
        /// Creates a vector from three components.
        /// </summary>
        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Creates a vector with all components set to value.
        /// </summary>
        public Vector3(float value)
        {
            X = value;
            Y = value;
            Z = value;
        }

        /// <summary>
        /// (0, 0, 0).
        /// </summary>
        public static Vector3 Zero
        {
            get { return new Vector3(0.0f, 0.0f, 0.0f); }
        }

        /// <summary>
        /// (1, 1, 1).
        /// </summary>
        public static Vector3 One
        {
            get { return new Vector3(1.0f, 1.0f, 1.0f); }
        }

        /// <summary>
        /// (0, 1, 0).
        /// </summary>
        public static Vector3 Up
        {
            get { return new Vector3(0.0f, 1.0f, 0.0f); }
        }

        /// <summary>
        /// (1, 0, 0).
        /// </summary>
        public static Vector3 Right
        {
            get { return new Vector3(1.0f, 0.0f, 0.0f); }
        }

        /// <summary>
        /// (0, 0, -1): right-handed.
        /// </summary>
        public static Vector3 Forward
        {
            get { return new Vector3(0.0f, 0.0f, -1.0f); }
        }

        /// <summary>
        /// The length of the vector.
        /// </summary>
        public float Length()
        {
            return (float)Math.Sqrt((double)(X * X + Y * Y + Z * Z));
        }

        /// <summary>
        /// Scales this vector to unit length.
        /// </summary>
        public void Normalize()
        {
            float inv = 1.0f / Length();
            X *= inv;
            Y *= inv;
            Z *= inv;
        }

        /// <summary>
        /// Returns a unit-length copy of value.
        /// </summary>
        public static Vector3 Normalize(Vector3 value)
        {
            value.Normalize();
            return value;
        }

        /// <summary>
        /// The dot product of two vectors.
        /// </summary>
        public static float Dot(Vector3 vector1, Vector3 vector2)
        {
            return vector1.X * vector2.X + vector1.Y * vector2.Y + vector1.Z * vector2.Z;
        }

        /// <summary>
        /// The cross product of two vectors (right-handed).
        /// </summary>
        public static Vector3 Cross(Vector3 vector1, Vector3 vector2)
        {
            return new Vector3(
                vector1.Y * vector2.Z - vector1.Z * vector2.Y,
                vector1.Z * vector2.X - vector1.X * vector2.Z,
                vector1.X * vector2.Y - vector1.Y * vector2.X);
        }

        /// <summary>
        /// Transforms a point by a matrix (row vector, w = 1).
        /// </summary>
        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(
                position.X * matrix.M11 + position.Y * matrix.M21 + position.Z * matrix.M31 + matrix.M41,
                position.X * matrix.M12 + position.Y * matrix.M22 + position.Z * matrix.M32 + matrix.M42,
                position.X * matrix.M13 + position.Y * matrix.M23 + position.Z * matrix.M33 + matrix.M43);
        }

        /// <summary>
        /// Transforms a direction by a matrix, ignoring translation (w = 0).
        /// </summary>
        public static Vector3 TransformNormal(Vector3 normal, Matrix matrix)
        {
            return new Vector3(
                normal.X * matrix.M11 + normal.Y * matrix.M21 + normal.Z * matrix.M31,
                normal.X * matrix.M12 + normal.Y * matrix.M22 + normal.Z * matrix.M32,
                normal.X * matrix.M13 + normal.Y * matrix.M23 + normal.Z * matrix.M33);
        }

        /// <summary>
        /// Component-wise sum.
        /// </summary>
        public static Vector3 operator +(Vector3 value1, Vector3 value2)
        {
            return new Vector3(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z);
        }

        /// <summary>
        /// Component-wise difference.
        /// </summary>
        public static Vector3 operator -(Vector3 value1, Vector3 value2)
        {
            return new Vector3(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z);
        }

        /// <summary>
        /// Scaling by a factor.
        /// </summary>
        public static Vector3 operator *(Vector3 value, float scaleFactor)
        {
            return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor);
        }

        /// <summary>
        /// Scaling by a factor.
        /// </summary>
        public static Vector3 operator *(float scaleFactor, Vector3 value)
        {
            return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor);
        }

        /// <summary>
        /// Division by a scalar.
        /// </summary>
        public static Vector3 operator /(Vector3 value, float divider)
        {
            float inv = 1.0f / divider;
            return new Vector3(value.X * inv, value.Y * inv, value.Z * inv);
        }

        /// <summary>
        /// Component-wise equality.
        /// </summary>
        public static bool operator ==(Vector3 value1, Vector3 value2)
        {
            return value1.X == value2.X && value1.Y == value2.Y && value1.Z == value2.Z;
        }

        /// <summary>
        /// Component-wise inequality.
        /// </summary>
        public static bool operator !=(Vector3 value1, Vector3 value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Component-wise equality.
        /// </summary>
        public bool Equals(Vector3 other)
        {
            return this == other;
        }

        /// <summary>
        /// Equality with a boxed Vector3.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Vector3) && this == (Vector3)obj;
        }

        /// <summary>
        /// Hash of the components.
        /// </summary>
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        }

        /// <summary>
        /// "{X:x Y:y Z:z}".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{{X:{0} Y:{1} Z:{2}}}", X, Y, Z);
        }
    }
}
