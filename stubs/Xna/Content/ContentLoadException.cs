/*
 * Stand-in for XNA Framework 3.1: ContentLoadException, thrown when an asset cannot be loaded.
 */
using System;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// An asset could not be loaded.
    /// </summary>
    public class ContentLoadException : Exception
    {
        /// <summary>
        /// Creates the exception with a message.
        /// </summary>
        public ContentLoadException(string message)
            : base(message)
        {
        }
    }
}
