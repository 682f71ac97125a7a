/*
 * Stand-in for XNA Framework 3.1: Color (namespace Microsoft.Xna.Framework.Graphics,
 * as in XNA 3.1). A packed 32-bit colour (A in the top byte, then R, G, B) built
 * from bytes or a [0, 1] Vector4; only the members and named colours the game uses.
 */
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A 32-bit colour with red, green, blue and alpha bytes.
    /// </summary>
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        private uint packedValue;

        /// <summary>
        /// Creates an opaque colour from bytes.
        /// </summary>
        public Color(byte r, byte g, byte b)
        {
            packedValue = Pack(r, g, b, 255);
        }

        /// <summary>
        /// Creates a colour from bytes.
        /// </summary>
        public Color(byte r, byte g, byte b, byte a)
        {
            packedValue = Pack(r, g, b, a);
        }

        /// <summary>
        /// Creates a colour from a vector (X red, Y green, Z blue, W alpha) in [0, 1].
        /// </summary>
        public Color(Vector4 vector)
        {
            packedValue = Pack(ToByte(vector.X), ToByte(vector.Y), ToByte(vector.Z), ToByte(vector.W));
        }

        private static uint Pack(byte r, byte g, byte b, byte a)
        {
            return ((uint)a << 24) | ((uint)r << 16) | ((uint)g << 8) | (uint)b;
        }

        private static byte ToByte(float value)
        {
            return (byte)(MathHelper.Clamp(value, 0.0f, 1.0f) * 255.0f + 0.5f);
        }

        /// <summary>
        /// The red component.
        /// </summary>
        public byte R
        {
            get { return (byte)(packedValue >> 16); }
        }

        /// <summary>
        /// The green component.
        /// </summary>
        public byte G
        {
            get { return (byte)(packedValue >> 8); }
        }

        /// <summary>
        /// The blue component.
        /// </summary>
        public byte B
        {
            get { return (byte)packedValue; }
        }

        /// <summary>
        /// The alpha component.
        /// </summary>
        public byte A
        {
            get { return (byte)(packedValue >> 24); }
        }

        /// <summary>
        /// Black (0, 0, 0, 255).
        /// </summary>
        public static Color Black
        {
            get { return new Color(0, 0, 0, 255); }
        }

        /// <summary>
        /// White (255, 255, 255, 255).
        /// </summary>
        public static Color White
        {
            get { return new Color(255, 255, 255, 255); }
        }

        /// <summary>
        /// Red (255, 0, 0, 255).
        /// </summary>
        public static Color Red
        {
            get { return new Color(255, 0, 0, 255); }
        }

        /// <summary>
        /// Green (0, 128, 0, 255).
        /// </summary>
        public static Color Green
        {
            get { return new Color(0, 128, 0, 255); }
        }

        /// <summary>
        /// Yellow (255, 255, 0, 255).
        /// </summary>
        public static Color Yellow
        {
            get { return new Color(255, 255, 0, 255); }
        }

        /// <summary>
        /// Wheat (245, 222, 179, 255).
        /// </summary>
        public static Color Wheat
        {
            get { return new Color(245, 222, 179, 255); }
        }

        /// <summary>
        /// Equality of the packed values.
        /// </summary>
        public static bool operator ==(Color a, Color b)
        {
            return a.packedValue == b.packedValue;
        }

        /// <summary>
        /// Inequality of the packed values.
        /// </summary>
        public static bool operator !=(Color a, Color b)
        {
            return a.packedValue != b.packedValue;
        }

        /// <summary>
        /// Equality of the packed values.
        /// </summary>
        public bool Equals(Color other)
        {
            return packedValue == other.packedValue;
        }

        /// <summary>
        /// Equality with a boxed Color.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Color) && this == (Color)obj;
        }

        /// <summary>
        /// Hash of the packed value.
        /// </summary>
        public override int GetHashCode()
        {
            return packedValue.GetHashCode();
        }

        /// <summary>
        /// "{R:r G:g B:b A:a}".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{{R:{0} G:{1} B:{2} A:{3}}}", R, G, B, A);
        }
    }
}
