/*
 * Stand-in for XNA Framework 3.1: Effect. A placeholder effect declares nothing: its parameters
 * and techniques answer any name and keep what is set on them. It starts with one technique,
 * current, so code drawing with the default technique works. Clone copies the parameter values
 * into an independent effect. Begin, End and CommitChanges apply nothing.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A shader effect: parameters and techniques only, no shaders.
    /// </summary>
    public class Effect : GraphicsResource
    {
        private const string FirstTechniqueName = "Technique1";

        private EffectParameterCollection parameters = new EffectParameterCollection(true);
        private EffectTechniqueCollection techniques = new EffectTechniqueCollection();
        private EffectTechnique currentTechnique;

        internal Effect(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            currentTechnique = techniques[FirstTechniqueName];
        }

        /// <summary>
        /// Creates an effect holding a copy of another effect's parameters and techniques, with
        /// the same technique current.
        /// </summary>
        protected Effect(GraphicsDevice graphicsDevice, Effect cloneSource)
            : base(graphicsDevice)
        {
            foreach (EffectParameter parameter in cloneSource.parameters)
                parameters.Add(new EffectParameter(parameter));
            foreach (EffectTechnique technique in cloneSource.techniques)
            {
                EffectTechnique copy = techniques[technique.Name];
                if (technique == cloneSource.currentTechnique)
                    currentTechnique = copy;
            }
            if (currentTechnique == null && cloneSource.currentTechnique != null)
                currentTechnique = techniques[cloneSource.currentTechnique.Name];
        }

        /// <summary>
        /// The effect's parameters.
        /// </summary>
        public EffectParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// The effect's techniques.
        /// </summary>
        public EffectTechniqueCollection Techniques
        {
            get { return techniques; }
        }

        /// <summary>
        /// The technique used to draw.
        /// </summary>
        public EffectTechnique CurrentTechnique
        {
            get { return currentTechnique; }
            set { currentTechnique = value; }
        }

        /// <summary>
        /// Makes an independent copy of the effect.
        /// </summary>
        public virtual Effect Clone(GraphicsDevice device)
        {
            return new Effect(device, this);
        }

        /// <summary>
        /// Starts drawing with the current technique.
        /// </summary>
        public void Begin()
        {
        }

        /// <summary>
        /// Ends drawing.
        /// </summary>
        public void End()
        {
        }

        /// <summary>
        /// Applies parameter changes made inside a pass.
        /// </summary>
        public void CommitChanges()
        {
        }
    }
}
