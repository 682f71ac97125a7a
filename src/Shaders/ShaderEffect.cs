/*
 * Base class for a shader loaded from the content folder by the name of its .fx file. It looks up
 * the parameters every such shader shares (the diffuse texture, the ambient colour and the
 * projection) once after loading, through the virtual GetParameters, which subclasses extend.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Game;
using Pelravo.Helpers;

namespace Pelravo.Shaders
{
    public class ShaderEffect
    {
        /// <summary>
        /// The loaded effect; null once disposed.
        /// </summary>
        protected Effect effect;

        /// <summary>
        /// Parameters bound by GetParameters.
        /// </summary>
        protected EffectParameter diffuseTexture;
        protected EffectParameter ambientColor;
        protected EffectParameter projection;

        /// <summary>
        /// The colour last given to AmbientColor, so a subclass can draw again with it.
        /// </summary>
        protected Color lastUsedAmbientColor = Color.White;

        /// <summary>
        /// Loads the effect named by the file name without its .fx extension, then binds its
        /// parameters.
        /// </summary>
        public ShaderEffect(string shaderFilename)
        {
            effect = BaseGame.Content.Load<Effect>(Path.Combine(Directories.ContentDirectory, Path.GetFileNameWithoutExtension(shaderFilename)));
            GetParameters();
        }

        /// <summary>
        /// True while an effect is loaded.
        /// </summary>
        public bool Valid
        {
            get { return effect != null; }
        }

        /// <summary>
        /// Sets the ambientColor parameter and remembers the colour in lastUsedAmbientColor.
        /// </summary>
        public Color AmbientColor
        {
            set
            {
                lastUsedAmbientColor = value;
                ambientColor.SetValue(ColorHelper.ConvertColorToVector4(value));
            }
        }

        /// <summary>
        /// Sets the projection parameter.
        /// </summary>
        public Matrix ProjectionMatrix
        {
            set { projection.SetValue(value); }
        }

        /// <summary>
        /// Looks up the shared parameters by name.
        /// </summary>
        protected virtual void GetParameters()
        {
            diffuseTexture = effect.Parameters["diffuseTexture"];
            ambientColor = effect.Parameters["ambientColor"];
            projection = effect.Parameters["projection"];
        }

        /// <summary>
        /// Releases the effect; Valid is false afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && effect != null)
            {
                effect.Dispose();
                effect = null;
            }
        }
    }
}
