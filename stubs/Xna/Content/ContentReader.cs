/*
 * Stand-in for XNA Framework 3.1: ContentReader, the BinaryReader over an asset's file that a
 * ContentTypeReader reads from.
 */
using System.IO;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Reads an asset's file.
    /// </summary>
    public sealed class ContentReader : BinaryReader
    {
        private ContentManager contentManager;
        private string assetName;

        internal ContentReader(ContentManager contentManager, Stream input, string assetName)
            : base(input)
        {
            this.contentManager = contentManager;
            this.assetName = assetName;
        }

        /// <summary>
        /// The content manager loading the asset.
        /// </summary>
        public ContentManager ContentManager
        {
            get { return contentManager; }
        }

        /// <summary>
        /// Reads the name of another asset and loads it through the content manager.
        /// </summary>
        public T ReadExternalReference<T>()
        {
            string name = ReadString();
            return contentManager.Load<T>(name);
        }
    }
}
