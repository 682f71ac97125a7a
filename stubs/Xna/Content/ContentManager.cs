/*
 * Stand-in for XNA Framework 3.1: ContentManager. Loads are cached by asset name. The engine's
 * own types (Texture2D, Texture, TextureCube, Effect, Model) need no file: they come back as
 * blank placeholders (a 1x1 texture, a cube of edge 1, an effect declaring nothing, a model with
 * one bone and one mesh with one BasicEffect part). Any other type is read from
 * RootDirectory/<name>.xnb, beside the program, by the ContentTypeReader of that type found in
 * the loaded assemblies. There is no .xnb header or type-reader list: the file is what the
 * reader reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Loads and caches assets.
    /// </summary>
    public class ContentManager : IDisposable
    {
        private IServiceProvider serviceProvider;
        private string rootDirectory = string.Empty;
        private Dictionary<string, object> loadedAssets = new Dictionary<string, object>();

        /// <summary>
        /// Creates a content manager that finds services (the graphics device) in a provider.
        /// </summary>
        public ContentManager(IServiceProvider serviceProvider)
            : this(serviceProvider, string.Empty)
        {
        }

        /// <summary>
        /// Creates a content manager with a root directory.
        /// </summary>
        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");
            this.serviceProvider = serviceProvider;
            RootDirectory = rootDirectory;
        }

        /// <summary>
        /// The provider services are looked up in.
        /// </summary>
        public IServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
        }

        /// <summary>
        /// Folder, under the program's folder, that asset names are relative to.
        /// </summary>
        public string RootDirectory
        {
            get { return rootDirectory; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                rootDirectory = value;
            }
        }

        /// <summary>
        /// Loads an asset, or returns the one already loaded under that name.
        /// </summary>
        public virtual T Load<T>(string assetName)
        {
            if (assetName == null)
                throw new ArgumentNullException("assetName");
            object asset;
            if (loadedAssets.TryGetValue(assetName, out asset))
                return (T)asset;
            asset = CreatePlaceholder(typeof(T));
            if (asset == null)
                asset = ReadAsset<T>(assetName);
            loadedAssets.Add(assetName, asset);
            return (T)asset;
        }

        /// <summary>
        /// Disposes every asset loaded and empties the cache.
        /// </summary>
        public virtual void Unload()
        {
            foreach (object asset in loadedAssets.Values)
            {
                IDisposable disposable = asset as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            loadedAssets.Clear();
        }

        /// <summary>
        /// Unloads the assets.
        /// </summary>
        public void Dispose()
        {
            Unload();
        }

        private object CreatePlaceholder(Type type)
        {
            if (type == typeof(Texture2D) || type == typeof(Texture))
                return new Texture2D(GetGraphicsDevice(), 1, 1, 1, TextureUsage.None, SurfaceFormat.Color);
            if (type == typeof(TextureCube))
                return new TextureCube(GetGraphicsDevice(), 1, 1, TextureUsage.None, SurfaceFormat.Color);
            if (type == typeof(Effect))
                return new Effect(GetGraphicsDevice());
            if (type == typeof(Model))
                return Model.CreatePlaceholder(GetGraphicsDevice());
            return null;
        }

        private GraphicsDevice GetGraphicsDevice()
        {
            IGraphicsDeviceService service = (IGraphicsDeviceService)serviceProvider.GetService(typeof(IGraphicsDeviceService));
            if (service == null)
                throw new InvalidOperationException("No IGraphicsDeviceService is registered.");
            return service.GraphicsDevice;
        }

        private T ReadAsset<T>(string assetName)
        {
            ContentTypeReader<T> reader = FindReader<T>();
            if (reader == null)
                throw new ContentLoadException("No ContentTypeReader found for " + typeof(T).FullName + " (asset " + assetName + ").");
            string path = Path.Combine(AppContext.BaseDirectory, rootDirectory, assetName.Replace('\\', '/') + ".xnb");
            if (!File.Exists(path))
                throw new ContentLoadException("Error loading \"" + assetName + "\". File not found: " + path);
            using (FileStream stream = File.OpenRead(path))
            {
                using (ContentReader input = new ContentReader(this, stream, assetName))
                {
                    return reader.ReadAsset(input);
                }
            }
        }

        private static ContentTypeReader<T> FindReader<T>()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && !type.IsAbstract && typeof(ContentTypeReader<T>).IsAssignableFrom(type))
                        return (ContentTypeReader<T>)Activator.CreateInstance(type, true);
                }
            }
            return null;
        }
    }
}
