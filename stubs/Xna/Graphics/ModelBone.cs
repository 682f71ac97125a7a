/*
 * Stand-in for XNA Framework 3.1: ModelBone and ModelBoneCollection, a model's transform
 * hierarchy.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A bone of a model: a transform relative to its parent.
    /// </summary>
    public class ModelBone
    {
        private int index;
        private string name;
        private ModelBone parent;
        private Matrix transform;

        internal ModelBone(int index, string name, ModelBone parent, Matrix transform)
        {
            this.index = index;
            this.name = name;
            this.parent = parent;
            this.transform = transform;
        }

        /// <summary>
        /// Position of the bone in the model's Bones.
        /// </summary>
        public int Index
        {
            get { return index; }
        }

        /// <summary>
        /// The parent bone, or null for the root.
        /// </summary>
        public ModelBone Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Transform relative to the parent bone.
        /// </summary>
        public Matrix Transform
        {
            get { return transform; }
        }
    }

    /// <summary>
    /// The bones of a model.
    /// </summary>
    public class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(IList<ModelBone> bones)
            : base(bones)
        {
        }
    }
}
