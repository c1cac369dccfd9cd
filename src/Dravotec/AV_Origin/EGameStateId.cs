namespace Dravotec.AV_Origin
{
    /// <summary>
    /// The states of the top state machine that GameBehaviour runs.
    /// </summary>
    public enum EGameStateId
    {
        MainMenu = 10,
        Game = 20
    }
}
