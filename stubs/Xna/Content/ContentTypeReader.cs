/*
 * Stand-in for XNA Framework 3.1: ContentTypeReader and ContentTypeReader<T>. ContentManager
 * finds the reader of a type among the loaded assemblies and calls Read with no existing
 * instance.
 */
using System;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Base class of the readers of asset types.
    /// </summary>
    public abstract class ContentTypeReader
    {
        private Type targetType;

        /// <summary>
        /// Creates a reader for a type.
        /// </summary>
        protected ContentTypeReader(Type targetType)
        {
            this.targetType = targetType;
        }
    }

    /// <summary>
    /// Reads assets of type T.
    /// </summary>
    public abstract class ContentTypeReader<T> : ContentTypeReader
    {
        /// <summary>
        /// Creates a reader for T.
        /// </summary>
        protected ContentTypeReader()
            : base(typeof(T))
        {
        }

        /// <summary>
        /// Reads an asset from the stream.
        /// </summary>
        protected abstract T Read(ContentReader input, T existingInstance);

        internal T ReadAsset(ContentReader input)
        {
            return Read(input, default(T));
        }
    }
}
