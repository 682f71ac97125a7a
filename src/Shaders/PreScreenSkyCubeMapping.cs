using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Game;
using System.IO;
using Model = Microsoft.Xna.Framework.Graphics.Model;

namespace Pelravo.Shaders
{
    /// <summary>
    /// A shader that maps a cube texture to the world
    /// </summary>
    public class PreScreenSkyCubeMapping : ShaderEffect
    {
        #region Constants

        private static readonly Color DefaultSkyColor = new Color(255, 255, 255);
        private const string Filename = "PreScreenSkyCubeMapping.fx";
        private const string ToonCubeFilename = "ToonCube";
        private const string SketchCubeFilename = "SketchCube";
        private const string NeonCubeFilename = "NeonCube";
        private const string BlockyCubeFilename = "BlockyCube";
        private const string ThunderCubeFilename = "ThunderCube";
        private const string ThunderMenuCubeFilename = "ThunderMenuCube";
        private const string BuyCubeFilename = "BuyCube";

        #endregion

        #region Fields

        /// <summary>
        /// Texture cubes for the sky
        /// </summary>
        private TextureCube ToonCube;
        private TextureCube SketchCube;
        private TextureCube NeonCube;
        private TextureCube BlockyCube;
        private TextureCube ThunderCube;
        private TextureCube ThunderMenuCube;
        private TextureCube BuyCube;

        private float yRotationOffset = 0f;

        private Matrix rotationOffset;

        /// <summary>
        /// The texture cube being used for the mapping
        /// </summary>
        private TextureCube skyCubeMapTexture;

        private Model cube;

        #endregion

        #region Properties

        public SkyCube SkyCube
        {
            set
            {
                switch (value)
                {
                    case SkyCube.Toon:
                        // Every sky except Blocky uses no extra turn; an enum value not listed
                        // here leaves the texture unchanged but still rebuilds the offset from the
                        // last yRotationOffset.
                        yRotationOffset = 0f;
                        diffuseTexture.SetValue(ToonCube);
                        skyCubeMapTexture = ToonCube;
                        break;
                    case SkyCube.Sketch:
                        yRotationOffset = 0f;
                        diffuseTexture.SetValue(SketchCube);
                        skyCubeMapTexture = SketchCube;
                        break;
                    case SkyCube.Neon:
                        yRotationOffset = 0f;
                        diffuseTexture.SetValue(NeonCube);
                        skyCubeMapTexture = NeonCube;
                        break;
                    case SkyCube.Blocky:
                        // Blocky turns the sky a quarter of pi, 45 degrees, about the Y axis.
                        yRotationOffset = MathHelper.Pi / 4f;
                        diffuseTexture.SetValue(BlockyCube);
                        skyCubeMapTexture = BlockyCube;
                        break;
                    case SkyCube.Thunder:
                        yRotationOffset = 0f;
                        diffuseTexture.SetValue(ThunderCube);
                        skyCubeMapTexture = ThunderCube;
                        break;
                    case SkyCube.ThunderMenu:
                        yRotationOffset = 0f;
                        diffuseTexture.SetValue(ThunderMenuCube);
                        skyCubeMapTexture = ThunderMenuCube;
                        break;
                    case SkyCube.BuyCube:
                        yRotationOffset = 0f;
                        diffuseTexture.SetValue(BuyCube);
                        skyCubeMapTexture = BuyCube;
                        break;
                }
                // Sets the rotation offset
                rotationOffset = Matrix.CreateRotationY(yRotationOffset);
            }
        }

        public TextureCube SkyCubeMapTexture
        {
            get { return skyCubeMapTexture; }
        }

        #endregion

        #region Constructor

        public PreScreenSkyCubeMapping()
            : base(Filename)
        {
            // Load the sky cube model
            cube = BaseGame.Content.Load<Model>(Path.Combine(Directories.ContentDirectory, "SkyCube"));

            // All skies load up front, so switching SkyCube only swaps the bound texture and never
            // touches content at draw time.
            ToonCube = BaseGame.Content.Load<TextureCube>(Path.Combine(Directories.ContentDirectory, ToonCubeFilename));
            SketchCube = BaseGame.Content.Load<TextureCube>(Path.Combine(Directories.ContentDirectory, SketchCubeFilename));
            NeonCube = BaseGame.Content.Load<TextureCube>(Path.Combine(Directories.ContentDirectory, NeonCubeFilename));
            BlockyCube = BaseGame.Content.Load<TextureCube>(Path.Combine(Directories.ContentDirectory, BlockyCubeFilename));
            ThunderCube = BaseGame.Content.Load<TextureCube>(Path.Combine(Directories.ContentDirectory, ThunderCubeFilename));
            ThunderMenuCube = BaseGame.Content.Load<TextureCube>(Path.Combine(Directories.ContentDirectory, ThunderMenuCubeFilename));
            BuyCube = BaseGame.Content.Load<TextureCube>(Path.Combine(Directories.ContentDirectory, BuyCubeFilename));
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            // Each sky texture is disposed here before the base effect is released.
            ToonCube.Dispose();
            SketchCube.Dispose();
            NeonCube.Dispose();
            BlockyCube.Dispose();
            ThunderCube.Dispose();
            ThunderMenuCube.Dispose();
            BuyCube.Dispose();

            Dispose(true);
        }

        #endregion

        #region GetParameters

        /// <summary>
        /// Sets up parameters that require reflection and won't change much
        /// </summary>
        protected override void GetParameters()
        {
            base.GetParameters();
            // By default the ambient color for the sky should just be white
            AmbientColor = DefaultSkyColor;
        }

        #endregion

        #region Render

        /// <summary>
        /// Renders the sky cube mesh with the given color applied.
        /// </summary>
        /// <param name="setSkyColor">The color to give the sky cube</param>
        public void RenderSky(Color setSkyColor)
        {
            // Draws nothing while the effect is not valid, and the render states below stay
            // untouched.
            if (!Valid)
                return;
            // Changes to make the stars show on both sides of a flat cube
            BaseGame.Device.RenderState.DepthBufferEnable = false;
            // With depth testing and depth writes off, the sky never hides later geometry, so it
            // must be drawn before the scene.
            BaseGame.Device.RenderState.DepthBufferWriteEnable = false;
            // No culling shows the inside faces of the cube the camera sits in.
            BaseGame.Device.RenderState.CullMode = CullMode.None;
            // Blending is only switched off; it is not restored at the end, so later draws that
            // need it must enable it again.
            BaseGame.Device.RenderState.AlphaBlendEnable = false;

            AmbientColor = setSkyColor;

            // Changes the view for the rotation
            effect.Parameters["view"].SetValue(rotationOffset * BaseGame.ViewMatrix);
            ProjectionMatrix = BaseGame.ProjectionMatrix;

            // put the effect into the parameter for the Effect property.
            cube.Meshes[0].MeshParts[0].Effect = effect;
            cube.Meshes[0].Draw();

            // Changes them back
            BaseGame.Device.RenderState.DepthBufferEnable = true;
            BaseGame.Device.RenderState.DepthBufferWriteEnable = true;
            BaseGame.Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
        }

        public void RenderSky()
        {
            // Redraws with the colour of the previous call, so a sky tint persists until it is
            // passed again.
            RenderSky(lastUsedAmbientColor);
        }

        #endregion
    }
}
