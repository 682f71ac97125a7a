/*
 * Stand-in for XNA Framework 3.1: EffectTechnique and EffectTechniqueCollection. An effect's
 * collection answers any name with one persistent technique of that name (one pass), made on
 * first use, since the placeholder effects declare none.
 */
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A named technique of an effect.
    /// </summary>
    public class EffectTechnique
    {
        private string name;
        private EffectPassCollection passes;

        internal EffectTechnique(string name)
        {
            this.name = name;
            List<EffectPass> list = new List<EffectPass>();
            list.Add(new EffectPass("P0"));
            passes = new EffectPassCollection(list);
        }

        /// <summary>
        /// The technique's name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The technique's passes.
        /// </summary>
        public EffectPassCollection Passes
        {
            get { return passes; }
        }
    }

    /// <summary>
    /// The techniques of an effect.
    /// </summary>
    public class EffectTechniqueCollection : IEnumerable<EffectTechnique>
    {
        private List<EffectTechnique> techniques = new List<EffectTechnique>();

        internal EffectTechniqueCollection()
        {
        }

        /// <summary>
        /// The technique with a name, made on first use.
        /// </summary>
        public EffectTechnique this[string name]
        {
            get
            {
                foreach (EffectTechnique technique in techniques)
                {
                    if (technique.Name == name)
                        return technique;
                }
                EffectTechnique created = new EffectTechnique(name);
                techniques.Add(created);
                return created;
            }
        }

        /// <summary>
        /// Enumerates the techniques.
        /// </summary>
        public IEnumerator<EffectTechnique> GetEnumerator()
        {
            return techniques.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return techniques.GetEnumerator();
        }
    }
}
