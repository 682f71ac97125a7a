namespace Pelravo.Sounds
{
    /// <summary>
    /// A list of the able to be played sound files.
    /// </summary>
    public enum SoundFiles
    {
        Pelravo,

        /// <summary>
        /// Music tracks sit between the title sound and the short interface effects below.
        /// </summary>
        Breeze,
        Twilight,
        Metropolis,
        Interference,
        Maelstorm,
        Thunder,
        Static,

        Click,
        Swish,
        Bounce,
    }
}
