/*
 * Stand-in for XNA Framework 3.1: SpriteBatch. It checks that draws come between Begin and End,
 * as XNA does, and draws nothing.
 */
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Draws batches of sprites (draws nothing in the stand-in).
    /// </summary>
    public class SpriteBatch : GraphicsResource
    {
        private bool inBeginEndPair;

        /// <summary>
        /// Creates a sprite batch for a device.
        /// </summary>
        public SpriteBatch(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }

        /// <summary>
        /// Starts a batch with a blend mode, sort mode and state-saving mode.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (inBeginEndPair)
                throw new InvalidOperationException("End must be called before Begin can be called again.");
            inBeginEndPair = true;
        }

        /// <summary>
        /// Queues a whole texture at a position.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Draw(texture, position, null, color);
        }

        /// <summary>
        /// Queues part of a texture (all of it when sourceRectangle is null) at a position.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            CheckDraw(texture);
        }

        /// <summary>
        /// Queues part of a texture stretched over a destination rectangle.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            CheckDraw(texture);
        }

        /// <summary>
        /// Queues part of a texture over a destination rectangle, rotated about an origin,
        /// flipped and at a layer depth.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            CheckDraw(texture);
        }

        private void CheckDraw(Texture2D texture)
        {
            if (!inBeginEndPair)
                throw new InvalidOperationException("Begin must be called before Draw.");
            if (texture == null)
                throw new ArgumentNullException("texture");
        }

        /// <summary>
        /// Ends the batch.
        /// </summary>
        public void End()
        {
            if (!inBeginEndPair)
                throw new InvalidOperationException("Begin must be called before End.");
            inBeginEndPair = false;
        }
    }
}
