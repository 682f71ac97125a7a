/*
 * Lets the content pipeline load InstancedModel assets by passing the content stream to the
 * InstancedModel constructor, ignoring any existing instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace Pelravo.Graphics
{
    public class InstancedModelReader : ContentTypeReader<InstancedModel>
    {
        protected override InstancedModel Read(ContentReader input, InstancedModel existingInstance)
        {
            return new InstancedModel(input);
        }
    }

}
