/*
 * Stand-in for XNA Framework 3.1: Vector4.
 * A mutable four-component float vector with real arithmetic; only what the game calls.
 */
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A vector with four float components.
    /// </summary>
    [Serializable]
    public struct Vector4 : IEquatable<Vector4>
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
        /// The w component.
        /// </summary>
        public float W;

        /// <summary>
        /// Creates a vector from four components.
        /// </summary>
        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>
        /// Scaling by a factor.
        /// </summary>
        public static Vector4 operator *(float scaleFactor, Vector4 value)
        {
            return new Vector4(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor, value.W * scaleFactor);
        }

        /// <summary>
        /// Component-wise equality.
        /// </summary>
        public static bool operator ==(Vector4 value1, Vector4 value2)
        {
            return value1.X == value2.X && value1.Y == value2.Y && value1.Z == value2.Z && value1.W == value2.W;
        }

        /// <summary>
        /// Component-wise inequality.
        /// </summary>
        public static bool operator !=(Vector4 value1, Vector4 value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Component-wise equality.
        /// </summary>
        public bool Equals(Vector4 other)
        {
            return this == other;
        }

        /// <summary>
        /// Equality with a boxed Vector4.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Vector4) && this == (Vector4)obj;
        }

        /// <summary>
        /// Hash of the components.
        /// </summary>
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919) ^ (W.GetHashCode() * 104729);
        }

        /// <summary>
        /// "{X:x Y:y Z:z W:w}".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{{X:{0} Y:{1} Z:{2} W:{3}}}", X, Y, Z, W);
        }
    }
}
