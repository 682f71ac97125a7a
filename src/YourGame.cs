/*
 * Sets up the game, loads the shared textures, renderers and menu game into fields that screens
 * and levels read, and runs a stack of screens. Initialize first lets the base class set up
 * components, then loads the assets, then pushes the storage selection screen as the first screen.
 * Each Update handles a sign-out by replacing the whole stack with the main menu, pops every
 * screen that has set Quit, and exits once the stack is empty. Render runs only the top screen.
 * The static InGame flag is recomputed whenever the stack changes through AddGameScreen or
 * RemoveCurrentGameScreen.
 */
using System.Collections.Generic;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Pelravo.Game;
using Pelravo.Shaders;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Color = Microsoft.Xna.Framework.Graphics.Color;

namespace Pelravo
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class YourGame : BaseGame
    {
        
        public Texture LevelSelectBackdrops;
        public Texture LevelSelectBackdrops2;
        public Texture LevelSelectBackdrops3;
        public Texture RankingsTexture;
        public Texture ComboMeterTexture;
        public Texture ControllerTexture;
        public Texture AchievementTexture;
        public Texture FlloydTexture;
        public Texture NoticeBgTexture;
        public Texture LogoTexture;
        /// <summary>
        /// Unlike the other textures this one is static, so it can be read without a YourGame
        /// instance; it stays null until LoadGameAssets runs.
        /// </summary>
        public static Texture LightningTexture = null;

        /// <summary>
        /// Fixed menu camera placement, set in LoadGameAssets and static so screens can read it.
        /// </summary>
        public static Vector3 MenuCameraPosition;
        public static Vector3 MenuCameraLookAt;

        /// <summary>
        /// A separate PelravoGame on the main menu level, with input, rumble, bounce sound and the
        /// attached camera switched off in LoadGameAssets.
        /// </summary>
        public static PelravoGame MenuGame = null;
        public static PreScreenSkyCubeMapping SkyCube = null;
        public static Renderer ToonRenderer = null;
        public static Renderer SketchRenderer = null;
        public static Renderer GrainRenderer = null;
        public static Renderer NeonRenderer = null;
        public static Renderer BlockyRenderer = null;
        public static Renderer ThunderRenderer = null;
        public static Renderer PencilRenderer = null;
        public static Renderer TransitionRenderer = null;

        GameComponent currentCamera;

        /// <summary>
        /// Only the top screen is updated through Quit checks and drawn; an empty stack ends the
        /// game.
        /// </summary>
        Stack<IGameScreen> gameScreens = new Stack<IGameScreen>();

        public YourGame() : base()

        {
            Components.Add(new FpsCounter(this));
            IsMouseVisible = false;


       }

        public void SetCamera(GameComponent camera)
        {
            // Only adds the component, so a camera added earlier stays in Components alongside the
            // new one.
            Components.Add(camera); 
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Runs before the assets load, so components are initialised first.
            base.Initialize();

            LoadGameAssets();


            // should be last
            gameScreens.Push(new StorageSelectionScreen());
        }

        private void LoadGameAssets()
        {
            LevelSelectBackdrops = new Texture("level_select");
            LevelSelectBackdrops2 = new Texture("level_select2");
            LevelSelectBackdrops3 = new Texture("level_select3");
            RankingsTexture = new Texture("ranks");
            ComboMeterTexture = new Texture("combo");
            ControllerTexture = new Texture("controller");
            FlloydTexture = new Texture("Flloyd");
            NoticeBgTexture = new Texture("notice_bg");
            LogoTexture = new Texture("logo");
            LightningTexture = new Texture("lightning");
            AchievementTexture = new Texture("achievement");
            
            SkyCube = new PreScreenSkyCubeMapping();

            // Built first because every other renderer is handed its RenderTargetOne and
            // RenderTargetTwo, so all of them draw into the same two targets.
            ToonRenderer = new ToonRenderer(null);
            SketchRenderer = new SketchRenderer2(null, ToonRenderer.RenderTargetOne,
                ToonRenderer.RenderTargetTwo);
            GrainRenderer = new SketchRenderer(null, ToonRenderer.RenderTargetOne, ToonRenderer.RenderTargetTwo);
            NeonRenderer = new NeonRenderer(null, ToonRenderer.RenderTargetOne, ToonRenderer.RenderTargetTwo);
            BlockyRenderer = new BlockyRenderer(null, ToonRenderer.RenderTargetOne, ToonRenderer.RenderTargetTwo);
            ThunderRenderer = new ThunderRenderer(null, ToonRenderer.RenderTargetOne, ToonRenderer.RenderTargetTwo);
            PencilRenderer = new PencilRenderer(null, ToonRenderer.RenderTargetOne, ToonRenderer.RenderTargetTwo);
            TransitionRenderer = new TransitionRenderer(null, ToonRenderer.RenderTargetOne, ToonRenderer.RenderTargetTwo);

            // Camera sits 150 units in front of the point it looks at and 20 units above it,
            // giving a slight downward view.
            MenuCameraPosition = new Vector3(-50, 60, 150);
            MenuCameraLookAt = new Vector3(-50, 40, 0);

            MenuGame = new PelravoGame(new Levels.MainMenuLevel());
            MenuGame.Player.RumbleEnabled = false;
            MenuGame.Player.BounceSoundEnabled = false;
            // The menu player starts 70 units up and bounces with an acceleration of 380.
            MenuGame.Player.Position = new Vector3(0, 70, 0);

            // A turn of Pi about the Y axis faces the player the other way.
            MenuGame.Player.rotation = new Vector3(0, MathHelper.Pi, 0);
            MenuGame.Player.BounceAcceleration = 380;
            MenuGame.Player.InputActive = false;
            MenuGame.Player.UseAttachedCamera = false;
        }

        /// <summary>
        /// Releases everything LoadGameAssets created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            LevelSelectBackdrops.Dispose();
            LevelSelectBackdrops2.Dispose();
            LevelSelectBackdrops3.Dispose();
            RankingsTexture.Dispose();
            ComboMeterTexture.Dispose();
            ControllerTexture.Dispose();
            FlloydTexture.Dispose();
            NoticeBgTexture.Dispose();
            LogoTexture.Dispose();
            LightningTexture.Dispose();
            AchievementTexture.Dispose();

            SkyCube.Dispose();
            NeonRenderer.Dispose();
            SketchRenderer.Dispose();
            GrainRenderer.Dispose();
            ToonRenderer.Dispose();
            BlockyRenderer.Dispose();
            ThunderRenderer.Dispose();
            PencilRenderer.Dispose();
            TransitionRenderer.Dispose();

            base.Dispose(disposing);
        }

        public static bool InGame
        {
            get
            {
                return inGame;
            }
        }

        static bool inGame = false;

        public void AddGameScreen(IGameScreen newGameScreen)
        {
            gameScreens.Push(newGameScreen);
            // Compares the exact type, so a subclass of SinglePlayerGame would leave InGame false.
            inGame = newGameScreen.GetType() == typeof(SinglePlayerGame);
        }

        public void RemoveCurrentGameScreen()
        {
            // Stack.Pop throws InvalidOperationException on an empty stack, so callers must only
            // call this while a screen remains; Update checks Count first.
            gameScreens.Pop();

            // The Count check keeps Peek from throwing when the last screen has just been removed.
            inGame = gameScreens.Count > 0 && gameScreens.Peek().GetType() == typeof(SinglePlayerGame);
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // On sign-out every screen is discarded and the main menu becomes the only screen;
            // clearing the flag keeps this from repeating next frame.
            if (HandlePlayerSignOut)
            {
                while (gameScreens.Count > 0)
                {
                    gameScreens.Pop();
                }
                AddGameScreen(new MainMenu());
                HandlePlayerSignOut = false;
            }
            // A loop rather than a single check, so several quitting screens can be removed in one
            // frame.
            while (gameScreens.Count > 0 && gameScreens.Peek().Quit)
            {
                RemoveCurrentGameScreen();
            }

            if (gameScreens.Count == 0)
            {
                // Exit is only requested here, so achievements and the base update still run for
                // this frame.
                Exit();
            }

            AchievementManager.Default.Update(gameTime);
            
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Render(GameTime gameTime)
        {
            if (gameScreens.Count > 0)
            {
                // Screens below the top are neither run nor drawn.
                gameScreens.Peek().Run(this);
            }
        }


        public static void StartGame()
        {
            // The using block disposes the game once Run returns.
            using (var game = new YourGame())
            {
                game.Run();
            }
        }


    }
}
