/*
 * Stand-in for XNA Framework 3.1: EffectPass and EffectPassCollection. Each technique of a
 * placeholder effect has one pass; Begin and End apply nothing.
 */
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// One rendering pass of a technique.
    /// </summary>
    public class EffectPass
    {
        private string name;

        internal EffectPass(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Starts the pass (applies nothing in the stand-in).
        /// </summary>
        public void Begin()
        {
        }

        /// <summary>
        /// Ends the pass.
        /// </summary>
        public void End()
        {
        }
    }

    /// <summary>
    /// The passes of a technique.
    /// </summary>
    public class EffectPassCollection : IEnumerable<EffectPass>
    {
        private List<EffectPass> passes;

        internal EffectPassCollection(List<EffectPass> passes)
        {
            this.passes = passes;
        }

        /// <summary>
        /// The pass at an index.
        /// </summary>
        public EffectPass this[int index]
        {
            get { return passes[index]; }
        }

        /// <summary>
        /// Enumerates the passes.
        /// </summary>
        public IEnumerator<EffectPass> GetEnumerator()
        {
            return passes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return passes.GetEnumerator();
        }
    }
}
