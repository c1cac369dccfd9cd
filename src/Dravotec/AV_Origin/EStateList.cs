namespace Dravotec.AV_Origin
{
    /// <summary>
    /// The intro and menu windows, by their <see cref="StateID"/>.
    /// </summary>
    public enum EStateList
    {
        INTRO_POWERED_BY_DATA88 = StateID.IntroLogosState,
        INTRO_SAVING = StateID.IntroSaveState,
        INTRO_PRESS_START = StateID.IntroPressStartState,
        LANGUAGE_SELECT = StateID.LanguageSelectState,
        TITLE_SCREEN = StateID.MainMenuState,
        SYSTEM = StateID.OptionsState,
        CONTROLS = StateID.ControlsState
    }
}
