namespace Pelravo.Shaders
{
    /// <summary>
    /// An enum of the different types of skybox cubes in the game, as well as the background ones.
    /// </summary>
    public enum SkyCube
    {
        Toon,
        Sketch,
        Neon,
        Blocky,

        /// <summary>
        /// The thunder cubes sit apart from the four themed cubes above as the background set.
        /// </summary>
        Thunder,
        ThunderMenu,
        
        BuyCube,
    }
}
