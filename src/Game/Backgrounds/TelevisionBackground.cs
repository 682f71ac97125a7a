/*
 * Defines a Background subclass whose constructor, Update and Render overrides are all empty,
 * adding no behaviour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pelravo.Game.Backgrounds
{
    public class TelevisionBackground : Background
    {
        public TelevisionBackground() 
        { }

        public override void Update()
        {
        }

        public override void Render()
        {
        }
    }
}
