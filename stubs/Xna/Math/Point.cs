/*
 * Stand-in for XNA Framework 3.1: Point.
 * A mutable pair of ints; only what the game calls.
 */
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A point with integer coordinates.
    /// </summary>
    [Serializable]
    public struct Point : IEquatable<Point>
    {
        /// <summary>
        /// The x coordinate.
        /// </summary>
        public int X;

        /// <summary>
        /// The y coordinate.
        /// </summary>
        public int Y;

        /// <summary>
        /// Creates a point.
        /// </summary>
        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Coordinate-wise equality.
        /// </summary>
        public static bool operator ==(Point a, Point b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        /// <summary>
        /// Coordinate-wise inequality.
        /// </summary>
        public static bool operator !=(Point a, Point b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Coordinate-wise equality.
        /// </summary>
        public bool Equals(Point other)
        {
            return this == other;
        }

        /// <summary>
        /// Equality with a boxed Point.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Point) && this == (Point)obj;
        }

        /// <summary>
        /// Hash of the coordinates.
        /// </summary>
        public override int GetHashCode()
        {
            return X ^ (Y * 397);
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
