/*
 * The game's named colours and the conversion of a Color to the Vector4 tint the shaders take.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pelravo.Helpers
{
    class ColorHelper
    {
        /// <summary>
        /// Block colour of the orange levels and the menu platform.
        /// </summary>
        public static readonly Color Orange = new Color(255, 140, 0);

        /// <summary>
        /// Light blues of the toon backgrounds and the player explosion, lightest first.
        /// </summary>
        public static readonly Color BabyBlue = new Color(150, 215, 235);
        public static readonly Color BabyBlue2 = new Color(120, 195, 225);
        public static readonly Color BabyBlue3 = new Color(90, 170, 210);

        /// <summary>
        /// Paper tones of the sketch background.
        /// </summary>
        public static readonly Color SketchBackground1 = new Color(235, 230, 215);
        public static readonly Color SketchBackground2 = new Color(215, 210, 195);
        public static readonly Color SketchBackground4 = new Color(175, 170, 160);

        /// <summary>
        /// Each channel scaled from 0..255 to 0..1, alpha included.
        /// </summary>
        public static Vector4 ConvertColorToVector4(Color color)
        {
            return new Vector4(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, color.A / 255.0f);
        }
    }
}
