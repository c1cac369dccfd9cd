/*
 * Holds inspector-assigned references to each menu window. Initialize only passes the user
 * settings and setting manager on to the options window; no other window is set up here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class MenuBehaviour : MonoBehaviour
    {
  
        public IntroLogosMenuWindowBehaviour        introLogosWindow;
        public IntroSavingMenuWindowBehaviour       introSavingWindow;
        public GammaAdjustMenuWindowBehaviour       introGammaAdjustWindow;
        public IntroPressStartMenuWindowBehaviour   introPressStartWindow;
        public LanguageSelectMenuWindowBehaviour    languageSelectMenuWindow;
        public MainMenuWindowBehaviour              mainMenuWindow;
        public LevelSelectMenuWindowBehaviour       levelSelectWindow;
        public OptionsMenuWindowBehaviour           optionsWindow;
        public UserMenuWindowBehaviour              userWindow;
        public ControlsMenuWindowBehaviour          controlsWindow;

        private void Awake()
        {
            // The return value is discarded; the call is made only so that
            // GameBehaviour.GetGameBehaviour runs as soon as the menu object wakes.
            GameBehaviour.GetGameBehaviour();
        }

        public void Initialize(UserSettings userSettings, ISettingManager settingManager)
        {
            optionsWindow.Initialize(userSettings, settingManager, true);
        }
    }
}
