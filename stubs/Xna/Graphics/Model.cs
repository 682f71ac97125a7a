/*
 * Stand-in for XNA Framework 3.1: Model, a hierarchy of bones with meshes. The content
 * placeholder has one root bone and one mesh with one part; nothing is drawn.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A model: bones and meshes.
    /// </summary>
    public class Model
    {
        private ModelBoneCollection bones;
        private ModelMeshCollection meshes;

        internal Model(IList<ModelBone> bones, IList<ModelMesh> meshes)
        {
            this.bones = new ModelBoneCollection(bones);
            this.meshes = new ModelMeshCollection(meshes);
        }

        /// <summary>
        /// Builds the placeholder model: a root bone and one mesh with one BasicEffect part.
        /// </summary>
        internal static Model CreatePlaceholder(GraphicsDevice graphicsDevice)
        {
            List<ModelBone> bones = new List<ModelBone>();
            bones.Add(new ModelBone(0, "Root", null, Matrix.Identity));
            List<ModelMeshPart> parts = new List<ModelMeshPart>();
            parts.Add(new ModelMeshPart(new BasicEffect(graphicsDevice)));
            List<ModelMesh> meshes = new List<ModelMesh>();
            meshes.Add(new ModelMesh("Mesh", bones[0], parts));
            return new Model(bones, meshes);
        }

        /// <summary>
        /// The model's bones; the first is the root.
        /// </summary>
        public ModelBoneCollection Bones
        {
            get { return bones; }
        }

        /// <summary>
        /// The model's meshes.
        /// </summary>
        public ModelMeshCollection Meshes
        {
            get { return meshes; }
        }

        /// <summary>
        /// Writes each bone's transform relative to the model (its own transform times its
        /// parents') into an array indexed by bone; parents come before their children.
        /// </summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            if (destinationBoneTransforms.Length < bones.Count)
                throw new ArgumentOutOfRangeException("destinationBoneTransforms");
            foreach (ModelBone bone in bones)
            {
                if (bone.Parent == null)
                    destinationBoneTransforms[bone.Index] = bone.Transform;
                else
                    destinationBoneTransforms[bone.Index] = bone.Transform * destinationBoneTransforms[bone.Parent.Index];
            }
        }
    }
}
