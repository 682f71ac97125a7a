/*
 * Base for scenery drawn behind a level: its Update and Render do nothing, and subclasses that
 * load an instanced model get rendering settings passed through to it.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

using Pelravo.Graphics;

namespace Pelravo.Game.Backgrounds
{
    public class Background
    {
        protected RenderingTechnique renderTechnique;
        protected InstancedModel instancedModel;
        /// <summary>
        /// Shared instance storage for subclasses; nothing here fills it.
        /// </summary>
        protected List<ObjectInstance> instances;
        protected Matrix[] instanceTransforms;
        protected Vector4[] tintInstances;

        public virtual RenderingTechnique RenderingTechnique
        {
            get { return renderTechnique; }
            set
            {
                renderTechnique = value;

                // The technique is stored even without a model, but the two setters below drop
                // their value when instancedModel is null.
                if(instancedModel != null)
                    instancedModel.RenderingTechnique = renderTechnique;
            }
        }

        public virtual float VertexOffset
        {
            set
            {
                if(instancedModel != null)
                    instancedModel.VertexOffset = value;
            }
        }

        public virtual Texture2D RandomTexture
        {
            set
            {
                if (instancedModel != null)
                    instancedModel.RandomTexture = value;
            }
        }

        public Background()
        {

        }
        
        public virtual void Update()
        {

        }

        public virtual void Render()
        {

        }
    }
}
