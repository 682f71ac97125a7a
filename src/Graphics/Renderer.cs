/*
 * Gives rendering passes a shared pair of off-screen surfaces, either built from the device's
 * current back-buffer settings or handed in by the caller. The renderTargetsCreated flag, set by
 * whichever constructor runs, is the one piece of state that Dispose reads to decide ownership.
 * Subclasses must supply Render and may override Update and Dispose.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Game;
using Pelravo.GameScreens;

namespace Pelravo.Graphics
{
    /// <summary>
    /// Base class for all Renderers to derive from
    /// </summary>
    public abstract class Renderer
    {
        /// <summary>
        /// Shared with subclasses, and set by both constructors or replaced later through
        /// GameInstance.
        /// </summary>
        protected PelravoGame Game;

        /// <summary>
        /// PelravoGame instance
        /// </summary>
        public PelravoGame GameInstance
        {
            // Write-only, so code outside the hierarchy can swap the game instance but never read
            // it back.
            set { Game = value; }
        }

        /// <summary>
        /// Whether this renderer created its own render targets and must release them
        /// </summary>
        protected bool renderTargetsCreated;

        /// <summary>
        /// Render target one that can be used by all subroutines
        /// </summary>
        protected RenderTarget2D rTargetOne;

        /// <summary>
        /// Render Target Two that can be used by all Subroutines
        /// </summary>
        protected RenderTarget2D rTargetTwo;

        /// <summary>
        /// Render Target One Accessor
        /// </summary>
        public RenderTarget2D RenderTargetOne
        {
            // Returns the allocated surface or the one passed in, which may be null if the caller
            // passed null.
            get { return rTargetOne; }
        }

        /// <summary>
        /// Render Target Two Accessor
        /// </summary>
        public RenderTarget2D RenderTargetTwo
        {
            get { return rTargetTwo; }
        }

        /// <summary>
        /// For effects that rely on normal and depth data in screen space
        /// This is combined normal and depth texture
        /// </summary>
        protected Texture2D normalDepthTexture;

        /// <summary>
        /// Constructor for NO given render targets
        /// </summary>
        /// <param name="Game">Game Instance</param>
        public Renderer(PelravoGame Game)
        {
            this.Game = Game;
            renderTargetsCreated = true;
            // Width, height, format and multisampling are copied once here, so later changes to
            // display settings do not resize these surfaces.
            PresentationParameters p = BaseGame.Device.PresentationParameters;
            // The 1 is the mip level count, so only the full-size level is created.
            rTargetOne = new RenderTarget2D(BaseGame.Device, p.BackBufferWidth,
                p.BackBufferHeight, 1, p.BackBufferFormat, p.MultiSampleType, p.MultiSampleQuality);
            rTargetTwo = new RenderTarget2D(BaseGame.Device, p.BackBufferWidth,
                p.BackBufferHeight, 1, p.BackBufferFormat, p.MultiSampleType, p.MultiSampleQuality);
        }

        /// <summary>
        /// Constructor for given instances of Render Targets
        /// </summary>
        /// <param name="Game">Game instance</param>
        public Renderer(PelravoGame Game, RenderTarget2D rOne, RenderTarget2D rTwo)
        {
            this.Game = Game;
            // Handed-in surfaces stay owned by the caller, so several renderers can share one pair
            // without releasing it under each other.
            renderTargetsCreated = false;
            rTargetOne = rOne;
            rTargetTwo = rTwo;
        }

        /// <summary>
        /// Releases the render targets
        /// </summary>
        public virtual void Dispose()
        {
            if (renderTargetsCreated)
            {
                // Only reached for the pair this instance allocated itself.
                rTargetOne.Dispose();
                rTargetTwo.Dispose();
            }
        }

        /// <summary>
        /// Updates the rendering
        /// </summary>
        public virtual void Update()
        {

        }

        /// <summary>
        /// Each pass draws here.
        /// </summary>
        public abstract void Render();
    }
}
