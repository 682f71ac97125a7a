/*
 * Holds a model made of several parts, read through the content pipeline, and draws many copies of
 * it in one call. Loading reads a part count and builds each part from the same reader. It then
 * sets the Lambert rendering technique and initializes every part with an instancing technique.
 * The property setters and DrawInstances pass each value or call on to every part, so all parts
 * get the same settings.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Graphics;
#endregion

namespace Pelravo.Graphics
{
    public class InstancedModel
    {
        /// <summary>
        /// Taken from the content manager's services at load time; clones share this same device
        /// reference.
        /// </summary>
        GraphicsDevice graphicsDevice;
        List<InstancedModelPart> modelParts = new List<InstancedModelPart>();

        RenderingTechnique renderingTechnique;

            public float VertexOffset {
                set {
                    for (int i = 0 ; i < modelParts.Count ; i++) {
                        modelParts[i].VertexOffset = value;
                    }
                }
            }

            public Texture2D RandomTexture {
                set {
                    for (int i = 0 ; i < modelParts.Count ; i++) {
                        modelParts[i].RandomTexture = value;
                    }
                }
            }

            /// <summary>
            /// Makes every part a shadow receiver and gives each part the caster's position; this
            /// setter only ever sets the receiver flag to true.
            /// </summary>
            public Vector3 ShadowCaster {
                set {
                    foreach (InstancedModelPart part in modelParts) {
                        part.shadowReceiver = true;
                        part.shadowCasterPosition = value;
                    }
                }
            }

            /// <summary>
            /// Writes only to the first part's effect "Texture" parameter, so any other parts keep
            /// their texture; a model with no parts throws on the index.
            /// </summary>
            public Texture2D ReplacementTexture {
                set {
                    modelParts[0].effect.Parameters["Texture"].SetValue(value);
                }
            }

        InstancingTechnique instancingTechnique;


        /// <summary>
        /// Used by Clone: each part is copied through the part's own copy constructor, while the
        /// graphics device reference is shared.
        /// </summary>
        internal InstancedModel(InstancedModel orig)
        {
            this.graphicsDevice = orig.graphicsDevice;

            foreach (InstancedModelPart part in orig.modelParts)
                this.modelParts.Add(new InstancedModelPart(part));
        }

        internal InstancedModel(ContentReader input)
        {
            graphicsDevice = GetGraphicsDevice(input);

            // The part count is an Int32 that comes before the parts, and each part then reads its
            // own data from the same reader, in order.
            int partCount = input.ReadInt32();

            for (int i = 0; i < partCount; i++)
            {
                modelParts.Add(new InstancedModelPart(input, this.graphicsDevice));
            }

            InstancingTechnique tech = InstancingTechnique.VFetchInstancing;

            // Set through the property rather than the field, so every part that was just read
            // gets its techniqueChanged flag raised.
            RenderingTechnique = RenderingTechnique.Lambert; // For sure it's not already going to be Lambert :)

            // Steps through the enum from VFetchInstancing until a supported value is found;
            // IsTechniqueSupported returns true for every value, so the loop body never runs and
            // VFetchInstancing is used.
            while (!IsTechniqueSupported(tech)) { tech++; }

            SetInstancingTechnique(tech);
        }

        static GraphicsDevice GetGraphicsDevice(ContentReader input)
        {
            IServiceProvider serviceProvider;

            serviceProvider = input.ContentManager.ServiceProvider;

            IGraphicsDeviceService graphicsDeviceService;

            graphicsDeviceService = (IGraphicsDeviceService)
                serviceProvider.GetService(typeof(IGraphicsDeviceService));

            // Loading needs a content manager whose service provider offers
            // IGraphicsDeviceService; without it GetService yields null and this line throws.
            return graphicsDeviceService.GraphicsDevice;
        }

        #region Render text passing

            public RenderingTechnique RenderingTechnique {
                get { return renderingTechnique; }
                set { renderingTechnique = value;
                    foreach (InstancedModelPart part in modelParts) {
                        part.techniqueChanged = true;
                    }
                }
            }

            public InstancingTechnique InstancingTechnique {
                get { return instancingTechnique; }
            }

            /// <summary>
            /// Stores the technique and re-initializes every part with it, so the technique can
            /// also be switched after loading.
            /// </summary>
            public void SetInstancingTechnique(InstancingTechnique technique) {
                instancingTechnique = technique;
                foreach (InstancedModelPart part in modelParts){
                    part.Initialize(technique);
                }
            }

            public bool IsTechniqueSupported(InstancingTechnique technique) {
                return true;
            }

            /// <summary>
            /// Efficiently draws several copies of a piece of geometry,
            /// where each copy has a different world transform and tint. For example:
            ///
            /// Matrix[] transforms = new Matrix[]
            /// {
            ///     Matrix.CreateTranslation(-10, 0, 0),
            ///     Matrix.CreateTranslation(10, 0, 0),
            /// };
            ///
            /// model.DrawInstances(transforms, tints, view, projection);
            /// </summary>
            public void DrawInstances(Matrix[] instanceTransforms, Vector4[] tintInstances, Matrix view, Matrix projection)
            {
                // With no transforms, the parts are not called at all.
                if (instanceTransforms.Length == 0)
                    return;

                foreach (InstancedModelPart part in modelParts) {
                    // Every part draws the full set of instances; for example, 3 parts and 2
                    // transforms draw each part twice, giving two whole models.
                    part.Draw(instancingTechnique, renderingTechnique, instanceTransforms, tintInstances, view, projection);    
                }

            }

        #endregion

        /// <summary>
        /// Clones the model. 
        /// </summary>
        /// <returns>The cloned model.</returns>
        public InstancedModel Clone()
        {
            return new InstancedModel(this);
        }

    }
}
