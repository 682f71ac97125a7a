/*
 * Stand-in for XNA Framework 3.1: Rectangle.
 * A mutable integer rectangle (X, Y, Width, Height); only what the game calls.
 */
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// An axis-aligned rectangle with integer position and size.
    /// </summary>
    [Serializable]
    public struct Rectangle : IEquatable<Rectangle>
    {
        /// <summary>
        /// The x coordinate of the top-left corner.
        /// </summary>
        public int X;

        /// <summary>
        /// The y coordinate of the top-left corner.
        /// </summary>
        public int Y;

        /// <summary>
        /// The width.
        /// </summary>
        public int Width;

        /// <summary>
        /// The height.
        /// </summary>
        public int Height;

        /// <summary>
        /// Creates a rectangle.
        /// </summary>
        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Field-wise equality.
        /// </summary>
        public static bool operator ==(Rectangle a, Rectangle b)
        {
            return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        }

        /// <summary>
        /// Field-wise inequality.
        /// </summary>
        public static bool operator !=(Rectangle a, Rectangle b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Field-wise equality.
        /// </summary>
        public bool Equals(Rectangle other)
        {
            return this == other;
        }

        /// <summary>
        /// Equality with a boxed Rectangle.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Rectangle) && this == (Rectangle)obj;
        }

        /// <summary>
        /// Hash of the fields.
        /// </summary>
        public override int GetHashCode()
        {
            return X ^ (Y * 397) ^ (Width * 7919) ^ (Height * 104729);
        }

        /// <summary>
        /// "{X:x Y:y Width:w Height:h}".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{{X:{0} Y:{1} Width:{2} Height:{3}}}", X, Y, Width, Height);
        }
    }
}
