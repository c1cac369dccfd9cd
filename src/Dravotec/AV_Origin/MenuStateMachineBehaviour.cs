/*
 * Gives the menu windows their StateID values. The pause window is the exception: it takes the
 * value of EInGameMenuState.Landing cast to int.
 */
namespace Dravotec.AV_Origin
{
    /// <summary>
    /// The main menu's windows, by their <see cref="StateID"/>.
    /// </summary>
    public static class MenuStateMachineBehaviour
    {
        public const int HashMainState = StateID.MainMenuState;
        public const int HashChapterSelectState = StateID.LevelSelectState;
        public const int HashPauseState = (int)EInGameMenuState.Landing;
        public const int HashOptionsState = StateID.OptionsState;
        public const int HashOptionUserState = StateID.UserState;
        public const int HashOptionControlsState = StateID.ControlsState;
    }
}
