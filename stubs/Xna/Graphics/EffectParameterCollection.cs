/*
 * Stand-in for XNA Framework 3.1: EffectParameterCollection. An effect's collection answers any
 * name with one persistent parameter of that name, made on first use (the placeholder effects
 * declare none); an array's element collection is fixed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The parameters of an effect, or the elements of an array parameter.
    /// </summary>
    public class EffectParameterCollection : IEnumerable<EffectParameter>
    {
        private List<EffectParameter> parameters = new List<EffectParameter>();
        private bool createOnLookup;

        internal EffectParameterCollection(bool createOnLookup)
        {
            this.createOnLookup = createOnLookup;
        }

        internal void Add(EffectParameter parameter)
        {
            parameters.Add(parameter);
        }

        /// <summary>
        /// Number of parameters.
        /// </summary>
        public int Count
        {
            get { return parameters.Count; }
        }

        /// <summary>
        /// The parameter with a name (made on first use in an effect's collection, else null
        /// when missing).
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                foreach (EffectParameter parameter in parameters)
                {
                    if (parameter.Name == name)
                        return parameter;
                }
                if (!createOnLookup)
                    return null;
                EffectParameter created = new EffectParameter(name);
                parameters.Add(created);
                return created;
            }
        }

        /// <summary>
        /// Enumerates the parameters.
        /// </summary>
        public IEnumerator<EffectParameter> GetEnumerator()
        {
            return parameters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return parameters.GetEnumerator();
        }
    }
}
