/*
 * A game component that counts the frames run in each second of game time.
 */
using Microsoft.Xna.Framework;

namespace Pelravo.Game
{
    public class FpsCounter : GameComponent
    {
        float elapsedMs = 0;
        int framesThisSecond = 0;
        /// <summary>
        /// Frames counted in the last full second.
        /// </summary>
        int fps = 0;

        /// <summary>
        /// Touches nothing of the device, since it is created before the game initialises.
        /// </summary>
        public FpsCounter(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Counts this frame and, once a second has passed, keeps the count.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            framesThisSecond++;
            elapsedMs += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (elapsedMs >= 1000.0f)
            {
                fps = framesThisSecond;
                framesThisSecond = 0;
                elapsedMs -= 1000.0f;
            }
            base.Update(gameTime);
        }
    }
}
