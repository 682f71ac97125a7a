using System;

namespace Pelravo.Graphics
{
    /// <summary>
    /// Dispose releases whatever Load acquired, so an implementer should free exactly those
    /// resources.
    /// </summary>
    public interface IGraphicContent : IDisposable
    {
        /// <summary>
        /// Load all the resources and start the item.
        /// </summary>
        void Load();
    }
}
