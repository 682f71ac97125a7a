    /*
     * Wraps a content-pipeline model with a colour tint and draws it with shader effects. The
     * constructor loads the model by name from the content directory, registers it with BaseGame
     * and caches its absolute bone transforms. Render combines those transforms with the caller's
     * world matrix. On every effect, Render selects a named technique and sets Tint, World, View
     * and Projection, so the effects must expose those parameters. ChangeEffectUsedByModel is the
     * way to put such effects in place of the model's BasicEffects.
     */
    using System.IO;
    using System.Collections.Generic;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    using Pelravo.Game;
    using Pelravo.Helpers;

    namespace Pelravo.Graphics
    {
        public class Model : IGraphicContent
        {
            private Microsoft.Xna.Framework.Graphics.Model xnaModel = null;
            /// <summary>
            /// Absolute transform of each bone, filled once in the constructor and indexed by a
            /// mesh's parent bone in Render.
            /// </summary>
            Matrix[] transforms;

            string name = "";

            Matrix objectMatrix = Matrix.Identity;

            public Texture2D RandomTexture;
            /// <summary>
            /// Passed to the shader as Offset, but only while RandomTexture is set.
            /// </summary>
            public float VertexOffset = 0;

            Vector4 tint;


            public string Name { get { return name; } }

            public Microsoft.Xna.Framework.Graphics.Model XnaModel{ get { return xnaModel; } }

            /// <summary>
            /// Returns only the first effect of the first mesh, even though other meshes may hold
            /// different effects.
            /// </summary>
            public Effect Effect{ get { return xnaModel.Meshes[0].Effects[0]; } }
 

            public Vector4 Tint
            {
                get { return tint; }
                set { tint = value; }
            }

            public Model(string setModelName,Vector4 setTint)
            {
                name = setModelName;
                tint = setTint;
                // Load needs name to be set first, and the bone array needs the loaded model, so
                // this order matters.
                Load();
                BaseGame.RegisterGraphicContentObject(this);

                transforms = new Matrix[xnaModel.Bones.Count];
                xnaModel.CopyAbsoluteBoneTransformsTo(transforms);
            }

            /// <summary>
            /// Defaults the tint to (1,1,0,1).
            /// </summary>
            public Model(string setModelName)
                :this(setModelName, new Vector4(1,1,0,1))
            {

            }

            public void Load()
            {
                // Loads only when no model is held, so repeated calls keep the current model.
                // After Dispose, it loads again by the same name.
                if (xnaModel == null)
                {
                    xnaModel = BaseGame.Content.Load<Microsoft.Xna.Framework.Graphics.Model>(Path.Combine(Directories.ContentDirectory, name));
                }
                
            }

            public void ChangeEffectUsedByModel(Effect replacementEffect)
			{
				// Maps each original BasicEffect to its clone, so an effect shared by several mesh
				// parts gets only one clone.
				Dictionary<Effect, Effect> clonedEffects = new Dictionary<Effect, Effect>();
				foreach (ModelMesh modelMesh in this.xnaModel.Meshes)
				{
					foreach (Effect effect in modelMesh.Effects)
					{
						// The exact type check skips effects that were already replaced and any
						// subclass of BasicEffect.
						if (effect.GetType() == typeof(BasicEffect) && !clonedEffects.ContainsKey(effect))
						{
							BasicEffect basicEffect = (BasicEffect)effect;
							// The replacement is cloned per effect so each copy keeps its own
							// texture. The replacement must declare Texture and TextureEnabled
							// parameters.
							Effect clonedEffect = replacementEffect.Clone(replacementEffect.GraphicsDevice);
							clonedEffect.Parameters["Texture"].SetValue(basicEffect.Texture);
							clonedEffect.Parameters["TextureEnabled"].SetValue(basicEffect.TextureEnabled);
							clonedEffects.Add(basicEffect, clonedEffect);
						}
					}
					foreach (ModelMeshPart modelMeshPart in modelMesh.MeshParts)
					{
						// Each BasicEffect part is looked up in the map built from its mesh's
						// effects, so every such part finds its clone.
						if (modelMeshPart.Effect.GetType() == typeof(BasicEffect))
						{
							modelMeshPart.Effect = clonedEffects[modelMeshPart.Effect];
						}
					}
				}
			}

            public void Dispose()
            {
                // Only drops the model reference, which makes Render return early; the cached bone
                // transforms are kept.
                xnaModel = null;
            }

            public void Render(Matrix renderMatrix, string techniqueName)
            {
                if (xnaModel == null)
                {
                    return;
                }

                foreach (ModelMesh mesh in xnaModel.Meshes)
                {
                    // The bone transform comes first, so each mesh is placed within the model
                    // before the model is placed in the world.
                    Matrix EntityMatrix = transforms[mesh.ParentBone.Index] * renderMatrix;
                    foreach (Effect effect in mesh.Effects)
                    {
                        // Every effect must contain a technique with this name, or the lookup
                        // fails.
                        effect.CurrentTechnique = effect.Techniques[techniqueName];
                        if (RandomTexture != null)
                        {
                            effect.Parameters["Offset"].SetValue(VertexOffset);
                            effect.Parameters["RandomTex"].SetValue(RandomTexture);
                        }

                        effect.Parameters["Tint"].SetValue(Tint);
                        effect.Parameters["World"].SetValue(EntityMatrix);
                        effect.Parameters["View"].SetValue(BaseGame.ViewMatrix);
                        effect.Parameters["Projection"].SetValue(BaseGame.ProjectionMatrix);
                    }
                    mesh.Draw();
                }
            }

            public void Render(Vector3 renderPos, string techniqueName)
            {
                // Draws at a position with no rotation or scale.
                Render(Matrix.CreateTranslation(renderPos), techniqueName);
            }

        }
    }
