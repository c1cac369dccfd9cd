namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Enum representing the different audio languages the game supports
    /// </summary>
    public enum EAudioLanguage
    {
        /// <summary>
        /// This is the only audio language value.
        /// </summary>
        INT
    }
}
