/*
 * Runs a single-player game screen that owns one level, the player, a physics manager and the
 * shaders, and advances them each frame. The constructor loads the post-process and cartoon
 * effects, takes the sky cube from YourGame, binds the level to this screen and initialises it,
 * then switches the player's mesh to the cartoon shader. Each Run draws through the renderer
 * first, then updates the level and player, then asks the physics manager whether the player
 * touches the world. A renderer must be assigned through the Renderer property before Run is
 * called, since Run calls it without a null check.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Pelravo.Helpers;

using Pelravo.Graphics;
using Pelravo.Levels;
using Pelravo.Game.Backgrounds;
using Microsoft.Xna.Framework;
using System.IO;
using Microsoft.Xna.Framework.Input;
using Pelravo.Game;
using Pelravo.Shaders;

namespace Pelravo.GameScreens
{
    public class PelravoGame : IGameScreen
    {
        protected readonly float TransitionTime = 1000;
        public float MessageScreenPercentX;
        public float MessageScreenPercentY;
        public float MessageScreenPercentWidth;
        public float MessageScreenPercentHeight;

        public bool ScoreRender = true;
        public bool PercentColouredRender = true;
        public bool ComboRender = true;
        public bool EndScoreRender = true;

        public bool MessageRender = false;

        public bool ControllerRender = false;
        public Rectangle ControllerSource = new Rectangle();
        public Rectangle ControllerDest = new Rectangle();

        protected readonly Rectangle SourceNoticeBg = new Rectangle(0, 0, 256, 144);
        protected readonly Color NoticeBgColour = new Color(255, 255, 255, 196);

        public string AdditionalLoseText = "";

        public bool TooEarlyAtGoal = false;
        protected readonly Color TransparentColour = new Color(255, 0, 0, 0);

        protected bool paused = false;
        protected GameState gameState = GameState.Starting;

		public int NumPlayers
		{
			get { return numPlayers; }
		}
        protected int numPlayers = 1;

        public GameState CurrentGameState
        {
            get
            {
                return gameState;
            }
            set
            {
                gameState = value;
            }
        }
        protected ILevel level;
        public virtual ILevel Level
        {
            get { return level; }
        }
        protected bool isGame = false;
        protected Renderer renderer;
        /// <summary>
        /// Write-only; a non-null renderer is pointed back at this screen, and assigning null just
        /// clears the field.
        /// </summary>
        public Renderer Renderer
        {
            set
            {
                renderer = value;

                if (renderer != null)
                    renderer.GameInstance = this;
            }
        }

        protected PhysicsManager physicsManager;

		/// <summary>
		/// Built during field initialisation, before the constructor body runs, so the constructor
		/// can already change its mesh effect.
		/// </summary>
		public Player player = new Player(1, "art", new Vector3(0, 120, 0));

		public virtual Player Player
        {
            get { return player; }
        }

        // Background
        protected Background background;
        public Background Background
        {
            get { return background; }
            set { background = value; }
        }

        // the shader effect
        protected Effect shader;
        protected Effect postProcess;
        protected string techniqueName;

        protected SpriteBatch spriteBatch;
        public SpriteBatch DrawingBatch
        {
            get { return spriteBatch; }
        }
        
        protected PreScreenSkyCubeMapping skyCube;
        public Effect PostProcess
        {
            get { return postProcess; }
        }
        public PreScreenSkyCubeMapping SkyCube
        {
            get { return skyCube; }
            set { skyCube = value; }
        }
        public Color textColour = Color.Black;
        public Color volumeColour;
        protected int selectedOption = 0;
        protected float fadeInTime = 0;

        public bool IsPaused
        {
            get { return paused; }
        }

        public bool IsGame
        {
            get { return isGame; }
        }
		public int ActivePlayer = 0;

        /// <summary>
        /// Returns the same fixed string for every instance.
        /// </summary>
        public string Name
        {
            get
            {
                return "SinglePlayer";
            }
        }

        protected bool quit = false;
        public bool Quit
        {
            get { return quit; }
        }

        public PelravoGame(ILevel levelToLoad)
        {
            isGame = false;
            postProcess = BaseGame.Content.Load<Effect>(Path.Combine(Directories.ContentDirectory, "PostprocessEffect"));
            shader = BaseGame.Content.Load<Effect>(Path.Combine(Directories.ContentDirectory, "CartoonEffect"));
            this.techniqueName = "Lambert";
            
            physicsManager = new PhysicsManager();
            skyCube = YourGame.SkyCube;
            
            // The level's Game link is set before Initialise, so initialisation can already reach
            // this screen.
            level = levelToLoad;
            level.Game = this;
            level.Initialise();

            // Runs after the cartoon effect is loaded into shader, which it hands to the player's
            // model.
            player.mesh.ChangeEffectUsedByModel(shader);

            spriteBatch = new SpriteBatch(BaseGame.Device);

            this.paused = false;
        }

        /// <summary>
        /// Releases the level and the sprite batch created in the constructor; the effects are not
        /// disposed here.
        /// </summary>
        public virtual void Dispose()
        {
            this.level.Dispose();
            spriteBatch.Dispose();
        }

        

        public void RegisterPhysicalObject(CollisionBox cbox)
        {
            physicsManager.RegisterPhysicalObject(cbox);
        }

        /// <summary>
        /// The index is ignored; the view matrix changes only when the player uses its attached
        /// camera and otherwise keeps whatever value it had.
        /// </summary>
        public virtual void SetPlayerView(int index)
        {
            if(player.UseAttachedCamera){
                BaseGame.ViewMatrix = player.Camera.View;
            }
        }

        /// <summary>
        /// Does nothing for a single player, leaving the viewport as it is.
        /// </summary>
        public virtual void SetPlayerViewport(int index)
        {
            
        }

        
        /// <summary>
        /// Null tells callers there is no separate screen area for this player.
        /// </summary>
        public virtual Rectangle? RetrievePlayerRectangle(int index)
        {
            return null;
        }

        /// <summary>
        /// Order per frame: render, level update, player movement scaled by the per-second move
        /// factor, then the ground check against the updated position.
        /// </summary>
        public virtual void Run(YourGame game)
        {
            this.renderer.Render();
            level.Update();
            
            player.PlayerUpdate(BaseGame.MoveFactorPerSecond, this);

            int collisionIndex;
            
            // On any hit, vertical speed is zeroed every frame, but the landing effect fires only
            // on the change from airborne to grounded, so the particle ring starts once per
            // landing at the player's position.
            if (physicsManager.PlayerWorldIntersection(player, out collisionIndex))
            {
                player.movementSpeed.Y = 0;
            	if(!player.IsOnGround)
            	{
					player.IsOnGround = true;

                    level.particleRing.CenterPosition = player.Position;
                    level.particleRing.IsActive = true;
            	}

            }
        }

        

        /// <summary>
        /// With resetPlayer false the player keeps its state; the level, game state, fade-in timer
        /// and goal flag are always reset.
        /// </summary>
        public void Reset(bool resetPlayer)
        {
            if (resetPlayer)
            {
                player.Reset();
            }
            level.Reset();
            CurrentGameState = GameState.Starting;
            fadeInTime = 0;
            TooEarlyAtGoal = false;
        }
    }
}
