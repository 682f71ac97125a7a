namespace Pelravo.Levels
{
    /// <summary>
    /// The type of block
    /// </summary>
    public enum BlockType
    {
        /// <summary>
        /// Block types are numbered one to four by name, but their underlying values start at zero.
        /// </summary>
        One,
        Two,
        Three,
        Four        
    }

    /// <summary>
    /// An enum for which blocks should be rendered.
    /// </summary>
    public enum BlocksToRender
    {
        /// <summary>
        /// Display the blocks owned by player one.
        /// </summary>
        PlayerOnes = 0,

        /// <summary>
        /// Display the blocks owned by player two.
        /// </summary>
        PlayerTwos = 1,

        /// <summary>
        /// Display the blocks that are not jumped on yet.
        /// </summary>
        NotJumpedOn = 2,
    }
}
