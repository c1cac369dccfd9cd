namespace Dravotec.AV_Origin
{
    /// <summary>
    /// The IDs of the menu windows' sub-states. EStateList, MenuStateMachineBehaviour and EInGameMenuState name the same windows with these values.
    /// </summary>
    public static class StateID
    {
        public const int IntroLogosState = 0;
        public const int IntroSaveState = 1;
        public const int IntroPressStartState = 2;
        public const int IntroGammaAdjustmentState = 3;
        public const int LanguageSelectState = 4;
        public const int MainMenuState = 5;
        public const int LevelSelectState = 6;
        public const int InGameMenuState = 30;
        public const int OptionsState = 32;
        public const int ControlsState = 33;
        public const int UserState = 34;
    }
}
