/*
 * Stand-in for XNA Framework 3.1: ModelMesh, ModelMeshPart and their collections. A mesh's
 * Effects list follows the effects its parts carry. Draw begins and ends each effect's passes
 * and draws nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A mesh of a model: parts sharing one parent bone.
    /// </summary>
    public class ModelMesh
    {
        private string name;
        private ModelBone parentBone;
        private ModelMeshPartCollection meshParts;
        private List<Effect> effectList = new List<Effect>();
        private ModelEffectCollection effects;

        internal ModelMesh(string name, ModelBone parentBone, IList<ModelMeshPart> parts)
        {
            this.name = name;
            this.parentBone = parentBone;
            meshParts = new ModelMeshPartCollection(parts);
            effects = new ModelEffectCollection(effectList);
            foreach (ModelMeshPart part in parts)
                part.Mesh = this;
            UpdateEffects();
        }

        /// <summary>
        /// Rebuilds Effects from the parts' effects, each listed once.
        /// </summary>
        internal void UpdateEffects()
        {
            effectList.Clear();
            foreach (ModelMeshPart part in meshParts)
            {
                if (part.Effect != null && !effectList.Contains(part.Effect))
                    effectList.Add(part.Effect);
            }
        }

        /// <summary>
        /// The bone the mesh hangs from.
        /// </summary>
        public ModelBone ParentBone
        {
            get { return parentBone; }
        }

        /// <summary>
        /// The mesh's parts.
        /// </summary>
        public ModelMeshPartCollection MeshParts
        {
            get { return meshParts; }
        }

        /// <summary>
        /// The effects used by the mesh's parts.
        /// </summary>
        public ModelEffectCollection Effects
        {
            get { return effects; }
        }

        /// <summary>
        /// Draws every part with its effect (draws nothing in the stand-in).
        /// </summary>
        public void Draw()
        {
            foreach (ModelMeshPart part in meshParts)
            {
                Effect effect = part.Effect;
                effect.Begin();
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    pass.End();
                }
                effect.End();
            }
        }
    }

    /// <summary>
    /// A part of a mesh drawn with one effect.
    /// </summary>
    public class ModelMeshPart
    {
        private Effect effect;
        private ModelMesh mesh;

        internal ModelMeshPart(Effect effect)
        {
            this.effect = effect;
        }

        internal ModelMesh Mesh
        {
            set { mesh = value; }
        }

        /// <summary>
        /// The effect the part is drawn with.
        /// </summary>
        public Effect Effect
        {
            get { return effect; }
            set
            {
                effect = value;
                if (mesh != null)
                    mesh.UpdateEffects();
            }
        }
    }

    /// <summary>
    /// The meshes of a model.
    /// </summary>
    public class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> meshes)
            : base(meshes)
        {
        }
    }

    /// <summary>
    /// The parts of a mesh.
    /// </summary>
    public class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> parts)
            : base(parts)
        {
        }
    }

    /// <summary>
    /// The effects of a mesh.
    /// </summary>
    public class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(IList<Effect> effects)
            : base(effects)
        {
        }
    }
}
