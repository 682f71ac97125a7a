/*
 * Base class of the game: sets up the 1280x720 device and gamer services, and keeps in statics what
 * screens, levels and renderers read (device, content, screen size, camera matrices, viewports,
 * frame time). Each Update refreshes the frame time, the input and the sound engine before the
 * components run. Each Draw runs the virtual Render, then draws on top what was queued during it:
 * textures, lines, text and the fade to white. It also wraps the Guide: sign-in, the trial check
 * and the marketplace.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Sounds;

namespace Pelravo.Game
{
    public class BaseGame : Microsoft.Xna.Framework.Game
    {
        // The back-buffer size every screen's layout assumes.
        const int DefaultWidth = 1280;
        const int DefaultHeight = 720;

        // Vertical field of view and clip planes of the projections; the far plane lies beyond
        // the widest background (about 6000 units across).
        const float FieldOfView = MathHelper.PiOver4;
        const float NearPlane = 1.0f;
        const float FarPlane = 10000.0f;

        /// <summary>
        /// One queued line, in back-buffer pixels.
        /// </summary>
        internal class LineToRender
        {
            public Point Start;
            public Point End;
            public Color Color;

            public LineToRender(Point setStart, Point setEnd, Color setColor)
            {
                Start = setStart;
                End = setEnd;
                Color = setColor;
            }
        }

        /// <summary>
        /// Lines queued in this frame, in call order. Emptied before each Render.
        /// </summary>
        internal static List<LineToRender> QueuedLines = new List<LineToRender>();

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// A white pixel, stretched for lines and the fade to white.
        /// </summary>
        Texture2D whitePixel;

        static GraphicsDevice device;
        static ContentManager content;
        static int width;
        static int height;
        static float elapsedTimeThisFrameInMs;
        static Matrix defaultProjectionMatrix;
        static Matrix halfProjectionMatrix;
        static Viewport defaultViewport;
        static Viewport leftViewport;
        static Viewport rightViewport;
        static float fadeOutToWhite = 0;
        static float fadeOutToWhiteTotal = 0;
        static List<IGraphicContent> graphicContentObjects = new List<IGraphicContent>();
        /// <summary>
        /// Set by SignInGame, so only the sign-in it asked for loads the settings and leaves Press
        /// Start.
        /// </summary>
        static bool signInRequested = false;

        static BaseGame()
        {
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
        }

        /// <summary>
        /// Asks for a 1280x720 back buffer and adds the gamer services.
        /// </summary>
        public BaseGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = DefaultWidth;
            graphics.PreferredBackBufferHeight = DefaultHeight;

            Components.Add(new GamerServicesComponent(this));
        }

        #region Static properties

        public static GraphicsDevice Device
        {
            get { return device; }
        }

        /// <summary>
        /// The content manager; assets are loaded by absolute path from Directories.
        /// </summary>
        public static new ContentManager Content
        {
            get { return content; }
        }

        /// <summary>
        /// Back-buffer size in pixels.
        /// </summary>
        public static int Width
        {
            get { return width; }
        }

        public static int Height
        {
            get { return height; }
        }

        /// <summary>
        /// Length of the last frame in milliseconds.
        /// </summary>
        public static float ElapsedTimeThisFrameInMs
        {
            get { return elapsedTimeThisFrameInMs; }
        }

        /// <summary>
        /// Length of the last frame in seconds, the factor for movement given per second.
        /// </summary>
        public static float MoveFactorPerSecond
        {
            get { return elapsedTimeThisFrameInMs / 1000.0f; }
        }

        /// <summary>
        /// The camera matrices every draw reads; cameras and screens set them.
        /// </summary>
        public static Matrix ViewMatrix;
        public static Matrix ProjectionMatrix;

        /// <summary>
        /// Projection for the whole back buffer.
        /// </summary>
        public static Matrix DefaultProjectionMatrix
        {
            get { return defaultProjectionMatrix; }
        }

        /// <summary>
        /// Projection for a viewport half as wide, for split screen.
        /// </summary>
        public static Matrix HalfProjectionMatrix
        {
            get { return halfProjectionMatrix; }
        }

        /// <summary>
        /// The whole back buffer, and its left and right halves.
        /// </summary>
        public static Viewport DefaultViewport
        {
            get { return defaultViewport; }
        }

        public static Viewport LeftViewport
        {
            get { return leftViewport; }
        }

        public static Viewport RightViewport
        {
            get { return rightViewport; }
        }

        /// <summary>
        /// Switches alpha blending (source alpha over inverse source alpha) on or off.
        /// </summary>
        public static bool AlphaBlending
        {
            set
            {
                device.RenderState.AlphaBlendEnable = value;
                device.RenderState.SourceBlend = Blend.SourceAlpha;
                device.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            }
        }

        /// <summary>
        /// Milliseconds of fade to white: the screen turns white over that time, drawn on top of
        /// everything else.
        /// </summary>
        public static float FadeOutToWhite
        {
            set
            {
                fadeOutToWhite = value;
                fadeOutToWhiteTotal = value;
            }
        }

        /// <summary>
        /// Set when player one's profile signs out; YourGame.Update reads and clears it.
        /// </summary>
        public static bool HandlePlayerSignOut = false;

        /// <summary>
        /// The Guide's answer: true while the game has not been bought.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return Guide.IsTrialMode; }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Keeps an object whose graphic content is loaded and released with the device.
        /// </summary>
        public static void RegisterGraphicContentObject(IGraphicContent graphicContent)
        {
            graphicContentObjects.Add(graphicContent);
        }

        /// <summary>
        /// Queues a one-pixel line between two points in back-buffer pixels.
        /// </summary>
        public static void DrawLine(Point start, Point end, Color color)
        {
            QueuedLines.Add(new LineToRender(start, end, color));
        }

        /// <summary>
        /// True if a profile is signed in on that pad.
        /// </summary>
        public static bool CheckSignedInGamer(PlayerIndex index)
        {
            return Gamer.SignedInGamers[index] != null;
        }

        /// <summary>
        /// Asks the Guide to sign a profile in; the SignedIn event then loads the settings and
        /// tells the main menu.
        /// </summary>
        public static void SignInGame()
        {
            signInRequested = true;
            Guide.ShowSignIn(1, false);
        }

        /// <summary>
        /// Loads player one's saved settings.
        /// </summary>
        public static void InitialiseGameSettings()
        {
            GameSettings.Load();
        }

        /// <summary>
        /// True if player one's profile may buy content.
        /// </summary>
        public static bool CheckAllowedToPurchase()
        {
            SignedInGamer gamer = Gamer.SignedInGamers[Input.PlayerOneIndex];
            return gamer != null && gamer.Privileges.AllowPurchaseContent;
        }

        /// <summary>
        /// Opens the marketplace for player one's pad.
        /// </summary>
        public static void ShowMarketplace()
        {
            Guide.ShowMarketplace(Input.PlayerOneIndex);
        }

        static void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            if (signInRequested)
            {
                signInRequested = false;
                InitialiseGameSettings();
                MainMenu.HasSignedIn = true;
            }
        }

        static void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            if (e.Gamer.PlayerIndex == Input.PlayerOneIndex)
            {
                HandlePlayerSignOut = true;
            }
        }

        #endregion

        /// <summary>
        /// Fills the statics from the device, then initialises the components.
        /// </summary>
        protected override void Initialize()
        {
            device = GraphicsDevice;
            content = base.Content;
            width = device.PresentationParameters.BackBufferWidth;
            height = device.PresentationParameters.BackBufferHeight;

            defaultProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(FieldOfView, (float)width / height, NearPlane, FarPlane);
            halfProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(FieldOfView, (float)(width / 2) / height, NearPlane, FarPlane);
            ProjectionMatrix = defaultProjectionMatrix;

            defaultViewport = device.Viewport;
            leftViewport = defaultViewport;
            leftViewport.Width = width / 2;
            rightViewport = defaultViewport;
            rightViewport.X = width / 2;
            rightViewport.Width = width / 2;

            spriteBatch = new SpriteBatch(device);
            whitePixel = new Texture2D(device, 1, 1, 1, TextureUsage.None, SurfaceFormat.Color);
            whitePixel.SetData<Color>(new Color[] { Color.White });
            TextureFont.Load();

            base.Initialize();
        }

        /// <summary>
        /// Takes the frame time, updates input and sound, then runs the components.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            elapsedTimeThisFrameInMs = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            Input.Update();
            Sound.Update();

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the frame; does nothing here, subclasses run their screens in it.
        /// </summary>
        protected virtual void Render(GameTime gameTime)
        {
        }

        /// <summary>
        /// Runs Render, then draws over the whole back buffer what it queued: textures, lines,
        /// text, then the fade to white.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // The queues keep the last frame until here, so what a frame drew can still be read.
            Texture.QueuedTextures.Clear();
            QueuedLines.Clear();
            TextureFont.QueuedTexts.Clear();

            Render(gameTime);

            device.Viewport = defaultViewport;
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            Texture.RenderQueued(spriteBatch);

            foreach (LineToRender line in QueuedLines)
            {
                float dx = line.End.X - line.Start.X;
                float dy = line.End.Y - line.Start.Y;
                int length = (int)Math.Round(Math.Sqrt(dx * dx + dy * dy));
                float angle = (float)Math.Atan2(dy, dx);
                spriteBatch.Draw(whitePixel, new Rectangle(line.Start.X, line.Start.Y, length, 1), null, line.Color, angle, Vector2.Zero, SpriteEffects.None, 0);
            }

            TextureFont.RenderQueued(spriteBatch);

            if (fadeOutToWhite > 0)
            {
                // Opacity rises from 0 to 1 as the time left runs down.
                float alpha = 1.0f - fadeOutToWhite / fadeOutToWhiteTotal;
                spriteBatch.Draw(whitePixel, new Rectangle(0, 0, width, height), null, new Color(255, 255, 255, (byte)(255 * alpha)));
                fadeOutToWhite -= elapsedTimeThisFrameInMs;
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
