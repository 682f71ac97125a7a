using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Pelravo.Game;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Game.Backgrounds;
using Pelravo.Levels;
using Pelravo.Sounds;

namespace Pelravo.Levels
{
    /// <summary>
    /// Builds the menu level.
    /// </summary>
    public class MainMenuLevel : ILevel
    {
        public MainMenuLevel()
        {
            // One block only: the orange round platform the menu stands on.
            numBlocks = 1;
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "round_platform"));
            PreTint = ColorHelper.ConvertColorToVector4(ColorHelper.Orange);
            PostTint = ColorHelper.ConvertColorToVector4(ColorHelper.Orange);
            // The ring takes the platform tint, so both share the same orange.
            particleRing = new ParticleRing(100, PostTint);
        }

        #region Initialise
        /// <summary>
        /// Loads the components in the environment
        /// </summary>
        public override void Initialise()
        {
            // Sets the music for the level
            Sound.Play(SoundFiles.Pelravo);

            game.Background = new Background();

            // The menu always uses the sketch look, whatever renderer was active before.
            game.Renderer = YourGame.SketchRenderer;

            base.Initialise();
        }
        #endregion

        #region Reset
        /// <summary>
        /// Hides the start and goal blocks but shows the BaseLevel again
        /// </summary>
        public override void Reset()
        {
            // The start and goal blocks are moved 2000 units along Z, away from the scene, and are
            // not removed.
            startInstance.Position = new Vector3(0, 0, 2000);
            goalInstance.Position = new Vector3(0, 0, 2000);
            instances[0].Position = new Vector3(0, 0, 0);
            base.Reset();

            // Set after base.Reset so the platform already counts as jumped on and coloured, and
            // the reset does not clear it.
            beenJumpedOn[0] = true;
            blocksColoured = 1;
        }
        #endregion
    }
}
