namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Enum representing the different types of ways a player can die in the game.
    /// </summary>
    public enum DeathTypes
    {
        /// <summary>
        /// The values are set explicitly so telemetry keeps stable numbers; do not renumber them.
        /// </summary>
        Unknown = 0,
        Falling = 1,
        GuardCaught = 2
    }
}
