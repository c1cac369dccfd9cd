namespace Dravotec.AV_Origin
{
    /// <summary>
    /// The sub-states of <see cref="GameState"/>.
    /// </summary>
    public enum EInGameState
    {
        Playing = 21,
        CreditsScreen = 22,
        InGameMenu = StateID.InGameMenuState,
        DeathMenu = 40
    }
}
