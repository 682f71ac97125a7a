/*
 * Stand-in for XNA Framework 3.1: Game, the game loop. Run creates the graphics device through
 * the IGraphicsDeviceManager service, calls Initialize, then each frame advances the input
 * script (lines on standard input) and calls Update and Draw with a fixed step of game time,
 * until Exit is called or the script has played out. It keeps pace with the clock only when
 * standard input is a terminal; redirected input runs unthrottled. There is no window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The base class of a game: components, services, content and the game loop.
    /// </summary>
    public class Game : IDisposable
    {
        private GameComponentCollection components = new GameComponentCollection();
        private GameServiceContainer services = new GameServiceContainer();
        private ContentManager content;
        private bool isMouseVisible;
        private TimeSpan targetElapsedTime = TimeSpan.FromTicks(166667);
        private bool exitRequested;
        private bool initialized;
        private static Assembly titleAssembly;

        /// <summary>
        /// Creates the game with an empty component list and a content manager over its services.
        /// </summary>
        public Game()
        {
            content = new ContentManager(services);
            components.ComponentAdded += ComponentAdded;
            // The game's own class derives from Game directly; a subclass of it (a test's) keeps
            // the title of the game it extends.
            Type type = GetType();
            while (type.BaseType != typeof(Game))
            {
                type = type.BaseType;
            }
            titleAssembly = type.Assembly;
        }

        /// <summary>
        /// The assembly of the last game created (the entry assembly before any); storage names
        /// its folder after it.
        /// </summary>
        internal static Assembly TitleAssembly
        {
            get { return titleAssembly == null ? Assembly.GetEntryAssembly() : titleAssembly; }
        }

        /// <summary>
        /// The game's components.
        /// </summary>
        public GameComponentCollection Components
        {
            get { return components; }
        }

        /// <summary>
        /// The game's services.
        /// </summary>
        public GameServiceContainer Services
        {
            get { return services; }
        }

        /// <summary>
        /// The game's content manager.
        /// </summary>
        public ContentManager Content
        {
            get { return content; }
        }

        /// <summary>
        /// The device of the IGraphicsDeviceService registered in Services, or null.
        /// </summary>
        public GraphicsDevice GraphicsDevice
        {
            get
            {
                IGraphicsDeviceService service = (IGraphicsDeviceService)services.GetService(typeof(IGraphicsDeviceService));
                return service == null ? null : service.GraphicsDevice;
            }
        }

        /// <summary>
        /// Whether the mouse cursor shows; kept only.
        /// </summary>
        public bool IsMouseVisible
        {
            get { return isMouseVisible; }
            set { isMouseVisible = value; }
        }

        /// <summary>
        /// Runs the game loop until Exit is called or the input script has played out.
        /// </summary>
        public void Run()
        {
            exitRequested = false;
            InputScript script = InputScript.Begin();
            try
            {
                IGraphicsDeviceManager manager = (IGraphicsDeviceManager)services.GetService(typeof(IGraphicsDeviceManager));
                if (manager != null)
                {
                    manager.CreateDevice();
                }

                Initialize();

                bool paced = !Console.IsInputRedirected;
                Stopwatch clock = Stopwatch.StartNew();
                TimeSpan nextFrame = TimeSpan.Zero;
                TimeSpan lastRealTime = TimeSpan.Zero;
                TimeSpan totalGameTime = TimeSpan.Zero;
                bool firstFrame = true;
                while (!exitRequested)
                {
                    TimeSpan step = targetElapsedTime;
                    bool runningSlowly = false;
                    if (paced)
                    {
                        // One update per frame: a late frame is not caught up, the schedule moves on.
                        TimeSpan now = clock.Elapsed;
                        if (now < nextFrame)
                        {
                            Thread.Sleep(nextFrame - now);
                        }
                        else
                        {
                            runningSlowly = now - nextFrame > step;
                            nextFrame = now;
                        }
                        nextFrame += step;
                    }

                    if (!script.Advance(firstFrame ? TimeSpan.Zero : step))
                    {
                        break;
                    }
                    firstFrame = false;

                    TimeSpan realTime = clock.Elapsed;
                    totalGameTime += step;
                    GameTime gameTime = new GameTime(realTime, realTime - lastRealTime, totalGameTime, step, runningSlowly);
                    lastRealTime = realTime;

                    Update(gameTime);
                    if (exitRequested)
                    {
                        break;
                    }
                    if (BeginDraw())
                    {
                        Draw(gameTime);
                        EndDraw();
                    }
                }

                UnloadContent();
            }
            finally
            {
                initialized = false;
                script.End();
            }
        }

        /// <summary>
        /// Ends the loop after the current update.
        /// </summary>
        public void Exit()
        {
            exitRequested = true;
        }

        /// <summary>
        /// Initialises the components present, then calls LoadContent. Components added later
        /// are initialised as they are added.
        /// </summary>
        protected virtual void Initialize()
        {
            // Counting up to Count also reaches components added by an earlier Initialize.
            for (int i = 0; i < components.Count; i++)
            {
                components[i].Initialize();
            }
            initialized = true;
            LoadContent();
        }

        /// <summary>
        /// Called from Initialize once the device exists.
        /// </summary>
        protected virtual void LoadContent()
        {
        }

        /// <summary>
        /// Called when Run ends.
        /// </summary>
        protected virtual void UnloadContent()
        {
        }

        /// <summary>
        /// Updates the enabled IUpdateable components in UpdateOrder.
        /// </summary>
        protected virtual void Update(GameTime gameTime)
        {
            // A copy, so components may be added or removed while updating.
            List<IUpdateable> updateables = components.OfType<IUpdateable>().OrderBy(u => u.UpdateOrder).ToList();
            foreach (IUpdateable updateable in updateables)
            {
                if (updateable.Enabled)
                {
                    updateable.Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Called before Draw; false skips the frame's drawing.
        /// </summary>
        protected virtual bool BeginDraw()
        {
            IGraphicsDeviceManager manager = (IGraphicsDeviceManager)services.GetService(typeof(IGraphicsDeviceManager));
            return manager == null || manager.BeginDraw();
        }

        /// <summary>
        /// Draws the visible IDrawable components in DrawOrder.
        /// </summary>
        protected virtual void Draw(GameTime gameTime)
        {
            List<IDrawable> drawables = components.OfType<IDrawable>().OrderBy(d => d.DrawOrder).ToList();
            foreach (IDrawable drawable in drawables)
            {
                if (drawable.Visible)
                {
                    drawable.Draw(gameTime);
                }
            }
        }

        /// <summary>
        /// Called after Draw.
        /// </summary>
        protected virtual void EndDraw()
        {
            IGraphicsDeviceManager manager = (IGraphicsDeviceManager)services.GetService(typeof(IGraphicsDeviceManager));
            if (manager != null)
            {
                manager.EndDraw();
            }
        }

        /// <summary>
        /// Releases the game.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the components, the content and the graphics device manager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            IGameComponent[] present = components.ToArray();
            foreach (IGameComponent component in present)
            {
                IDisposable disposable = component as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            if (content != null)
            {
                content.Unload();
            }
            IDisposable manager = services.GetService(typeof(IGraphicsDeviceManager)) as IDisposable;
            if (manager != null)
            {
                manager.Dispose();
            }
        }

        private void ComponentAdded(object sender, GameComponentCollectionEventArgs e)
        {
            if (initialized)
            {
                e.GameComponent.Initialize();
            }
        }
    }
}
