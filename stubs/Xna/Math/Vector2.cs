/*
 * Stand-in for XNA Framework 3.1: Vector2.
 * A mutable two-component float vector with real arithmetic; only what the game calls.
 */
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A vector with two float components.
    /// </summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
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
        /// Creates a vector from two components.
        /// </summary>
        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Creates a vector with both components set to value.
        /// </summary>
        public Vector2(float value)
        {
            X = value;
            Y = value;
        }

        /// <summary>
        /// (0, 0).
        /// </summary>
        public static Vector2 Zero
        {
            get { return new Vector2(0.0f, 0.0f); }
        }

        /// <summary>
        /// The length of the vector.
        /// </summary>
        public float Length()
        {
            return (float)Math.Sqrt((double)(X * X + Y * Y));
        }

        /// <summary>
        /// Component-wise difference.
        /// </summary>
        public static Vector2 operator -(Vector2 value1, Vector2 value2)
        {
            return new Vector2(value1.X - value2.X, value1.Y - value2.Y);
        }

        /// <summary>
        /// Negation.
        /// </summary>
        public static Vector2 operator -(Vector2 value)
        {
            return new Vector2(-value.X, -value.Y);
        }

        /// <summary>
        /// Scaling by a factor.
        /// </summary>
        public static Vector2 operator *(Vector2 value, float scaleFactor)
        {
            return new Vector2(value.X * scaleFactor, value.Y * scaleFactor);
        }

        /// <summary>
        /// Component-wise equality.
        /// </summary>
        public static bool operator ==(Vector2 value1, Vector2 value2)
        {
            return value1.X == value2.X && value1.Y == value2.Y;
        }

        /// <summary>
        /// Component-wise inequality.
        /// </summary>
        public static bool operator !=(Vector2 value1, Vector2 value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Component-wise equality.
        /// </summary>
        public bool Equals(Vector2 other)
        {
            return this == other;
        }

        /// <summary>
        /// Equality with a boxed Vector2.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Vector2) && this == (Vector2)obj;
        }

        /// <summary>
        /// Hash of the components.
        /// </summary>
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397);
        }

        /// <summary>
        /// "{X:x Y:y}".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{{X:{0} Y:{1}}}", X, Y);
        }
    }
}
