namespace Pelravo.Graphics
{
    /// <summary>
    /// An emum containing all the lighting methods that can be applied in the engine.
    /// </summary>
    public enum RenderingTechnique
    {
        /// <summary>
        /// Lambert is the first member and therefore the default technique when none is set.
        /// </summary>
        Lambert,
        Toon,
        NormalDepth,
        Black
    }

    /// <summary>
    /// An emum with the different way that models can be drawn to increase performance.
    /// </summary>
    public enum InstancingTechnique
    {
        /// <summary>
        /// This is the preferred choice.
        /// </summary>
        VFetchInstancing,
    }
}
