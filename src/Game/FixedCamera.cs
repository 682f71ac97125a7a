/*
 * Places the camera at a fixed offset in the player's own frame, aims it at the player and
 * publishes the view to the game.
 */
using Pelravo.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Pelravo.Game
{
    public class FixedCamera : Camera
    {
        public FixedCamera()
        {
        }

        public override void Update(float moveFactor)
        {
            Matrix m = Matrix.Identity;
            m.Forward = PlayerDirection;
            m.Up = PlayerUp;
            m.Right = Vector3.Cross(PlayerDirection, PlayerUp);
            // The offset is rotated into the player's basis, so it turns with the player.
            position = PlayerPosition + Vector3.TransformNormal(DesiredPositionOffset, m);

            view = Matrix.CreateLookAt(position, PlayerPosition, PlayerUp);
			BaseGame.ViewMatrix = view;
        }
    }
}
