namespace Dravotec.AV_Origin
{
    /// <summary>
    /// The pause menu's windows. Options and controls are the same windows as in the main menu, with their <see cref="StateID"/>.
    /// </summary>
    public enum EInGameMenuState
    {
        Landing = 31,
        Options = StateID.OptionsState,
        Controls = StateID.ControlsState
    }
}
