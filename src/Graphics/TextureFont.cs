/*
 * Writes text with a bitmap font laid out for a 1280x720 screen: y is the top of the text and x is
 * its left edge, its centre or its right edge depending on the method. The font texture holds the
 * printable ASCII glyphs 32..126 in rows of 16 cells; some cells hold button and bar icons
 * ($ A, ^ B, * navigate, " style button, i bar). Calls are queued, because levels write text while
 * a renderer has a render target bound; BaseGame draws the queue on top of the frame.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Game;
using Pelravo.Helpers;

namespace Pelravo.Graphics
{
    public static class TextureFont
    {
        // Content name of the font texture.
        const string FontFilename = "font";

        // Glyph cell size in the font texture, and so the line height on screen at scale 1.
        const int CellWidth = 32;
        const int CellHeight = 45;
        const int CellsPerRow = 16;

        // Advance of a glyph at scale 1; the narrow glyphs (the i bar among them) take half.
        const int GlyphWidth = 30;
        const int NarrowGlyphWidth = 15;
        const string NarrowGlyphs = "il.,:;'!|";

        /// <summary>
        /// One queued line of text with its left edge worked out. ExtraSpace widens every space
        /// of a justified line.
        /// </summary>
        internal class FontToRender
        {
            public int X;
            public int Y;
            public string Text;
            public Color Color;
            public float Scale;
            public float ExtraSpace;

            public FontToRender(int setX, int setY, string setText, Color setColor, float setScale, float setExtraSpace)
            {
                X = setX;
                Y = setY;
                Text = setText;
                Color = setColor;
                Scale = setScale;
                ExtraSpace = setExtraSpace;
            }
        }

        /// <summary>
        /// Text queued in this frame, in call order. BaseGame empties it before each Render.
        /// </summary>
        internal static List<FontToRender> QueuedTexts = new List<FontToRender>();

        static Texture2D fontTexture;

        /// <summary>
        /// Loads the font texture; BaseGame calls it once the content manager exists.
        /// </summary>
        internal static void Load()
        {
            fontTexture = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, FontFilename));
        }

        static int GetGlyphWidth(char c)
        {
            return NarrowGlyphs.IndexOf(c) >= 0 ? NarrowGlyphWidth : GlyphWidth;
        }

        // Width of the text on screen at that scale.
        static float GetTextWidth(string text, float scale)
        {
            float width = 0;
            foreach (char c in text)
            {
                width += GetGlyphWidth(c) * scale;
            }
            return width;
        }

        /// <summary>
        /// Left-aligned at x, at scale 1.
        /// </summary>
        public static void WriteText(int x, int y, string text, Color color)
        {
            WriteText(x, y, text, color, 1.0f);
        }

        /// <summary>
        /// Left-aligned at x.
        /// </summary>
        public static void WriteText(int x, int y, string text, Color color, float scale)
        {
            QueuedTexts.Add(new FontToRender(x, y, text, color, scale, 0));
        }

        /// <summary>
        /// One line spread from x to x + width by widening its spaces. A line without spaces is
        /// written at x.
        /// </summary>
        public static void WriteTextJustified(int x, int y, int width, string text, Color color, float scale)
        {
            int spaces = 0;
            foreach (char c in text)
            {
                if (c == ' ')
                {
                    spaces++;
                }
            }
            float extraSpace = spaces > 0 ? (width - GetTextWidth(text, scale)) / spaces : 0;
            QueuedTexts.Add(new FontToRender(x, y, text, color, scale, extraSpace));
        }

        /// <summary>
        /// Centred on x, at scale 1.
        /// </summary>
        public static void WriteTextViaCenterPosition(int x, int y, string text, Color color)
        {
            WriteTextViaCenterPosition(x, y, text, color, 1.0f);
        }

        /// <summary>
        /// Centred on x.
        /// </summary>
        public static void WriteTextViaCenterPosition(int x, int y, string text, Color color, float scale)
        {
            WriteText(x - (int)(GetTextWidth(text, scale) / 2), y, text, color, scale);
        }

        /// <summary>
        /// Right-aligned, ending at x.
        /// </summary>
        public static void WriteTextViaRightPosition(int x, int y, string text, Color color, float scale)
        {
            WriteText(x - (int)GetTextWidth(text, scale), y, text, color, scale);
        }

        /// <summary>
        /// Draws every queued line glyph by glyph, inside a sprite batch the caller has begun.
        /// </summary>
        internal static void RenderQueued(SpriteBatch spriteBatch)
        {
            foreach (FontToRender queued in QueuedTexts)
            {
                float x = queued.X;
                int height = (int)(CellHeight * queued.Scale);
                foreach (char c in queued.Text)
                {
                    int glyphWidth = GetGlyphWidth(c);
                    int cell = c - 32;
                    Rectangle source = new Rectangle((cell % CellsPerRow) * CellWidth, (cell / CellsPerRow) * CellHeight, glyphWidth, CellHeight);
                    spriteBatch.Draw(fontTexture, new Rectangle((int)x, queued.Y, (int)(glyphWidth * queued.Scale), height), source, queued.Color);
                    x += glyphWidth * queued.Scale;
                    if (c == ' ')
                    {
                        x += queued.ExtraSpace;
                    }
                }
            }
        }
    }
}
