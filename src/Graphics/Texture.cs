/*
 * A texture loaded by name from the content folder, drawn as screen rectangles. Screens and levels
 * call RenderOnScreen while a renderer may still have a render target bound, so each call is only
 * queued; BaseGame draws the queue on top of the frame once Render is done.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Game;
using Pelravo.Helpers;

namespace Pelravo
{
    public class Texture
    {
        /// <summary>
        /// One queued draw: the texture, where it goes on screen, which part of it and its tint.
        /// </summary>
        internal class TextureToRender
        {
            public Texture2D Texture;
            public Rectangle Destination;
            public Rectangle Source;
            public Color Color;

            public TextureToRender(Texture2D setTexture, Rectangle setDestination, Rectangle setSource, Color setColor)
            {
                Texture = setTexture;
                Destination = setDestination;
                Source = setSource;
                Color = setColor;
            }
        }

        /// <summary>
        /// Draws queued in this frame, in call order. BaseGame empties it before each Render.
        /// </summary>
        internal static List<TextureToRender> QueuedTextures = new List<TextureToRender>();

        Texture2D xnaTexture;

        /// <summary>
        /// Loads the Texture2D of that name from the content folder.
        /// </summary>
        public Texture(string setFilename)
        {
            xnaTexture = BaseGame.Content.Load<Texture2D>(Path.Combine(Directories.ContentDirectory, setFilename));
        }

        /// <summary>
        /// Queues the source part of the texture, tinted by color (alpha included), into the
        /// destination rectangle in back-buffer pixels.
        /// </summary>
        public void RenderOnScreen(Rectangle rect, Rectangle pixelRect, Color color)
        {
            QueuedTextures.Add(new TextureToRender(xnaTexture, rect, pixelRect, color));
        }

        /// <summary>
        /// Queues the source part of the texture, untinted.
        /// </summary>
        public void RenderOnScreen(Rectangle rect, Rectangle pixelRect)
        {
            RenderOnScreen(rect, pixelRect, Color.White);
        }

        /// <summary>
        /// Queues the source part given as x, y, width and height, untinted.
        /// </summary>
        public void RenderOnScreen(Rectangle rect, int pixelX, int pixelY, int pixelWidth, int pixelHeight)
        {
            RenderOnScreen(rect, new Rectangle(pixelX, pixelY, pixelWidth, pixelHeight), Color.White);
        }

        /// <summary>
        /// Queues the source part into the destination given as x, y, width and height, untinted.
        /// </summary>
        public void RenderOnScreen(int x, int y, int width, int height, Rectangle pixelRect)
        {
            RenderOnScreen(new Rectangle(x, y, width, height), pixelRect, Color.White);
        }

        /// <summary>
        /// Draws every queued texture in call order, inside a sprite batch the caller has begun.
        /// </summary>
        internal static void RenderQueued(SpriteBatch spriteBatch)
        {
            foreach (TextureToRender queued in QueuedTextures)
            {
                spriteBatch.Draw(queued.Texture, queued.Destination, queued.Source, queued.Color);
            }
        }

        /// <summary>
        /// Releases the loaded texture.
        /// </summary>
        public void Dispose()
        {
            xnaTexture.Dispose();
        }
    }
}
