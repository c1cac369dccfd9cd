/*
 * Drives a chapter-select window that pages through the levels held by the game's LevelsBehaviour,
 * one at a time, and starts a new game on the chosen level. Input comes from the left, right and
 * select buttons and from LevelSelectSelectionHandler events, and both paths go through
 * SelectPreviousLevel, SelectNextLevel and StartLevel. Changing level runs a fade on the
 * FadeBehaviour's fader: selectedLevel is updated at once, but the image and title are only
 * rewritten in FaderDoneFadingInEvent, before the fader fades back out. Starting a level asks for
 * confirmation in a dialog and then raises OnStartNewGameEvent with the level ID and saving
 * disabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class LevelSelectMenuWindowBehaviour : BaseMenuWindowBehaviour
    {
        /// <summary>
        /// Triggered when the user tries to start a new game by entering the relevant level ID.
        /// </summary>
        public event EventHandler<StartNewGameEventArgs> OnStartNewGameEvent;
        [SerializeField]
        private float levelSwitchFadeInTime;
        [SerializeField]
        private float levelSwitchFadeOutTime;
        [SerializeField]
        private Image levelItemImage;
        [SerializeField]
        private LocalizedText levelItemTitleText;
        [SerializeField]
        private CanvasGroup levelItemGroup;
        [SerializeField]
        private FadeBehaviour fadeBehaviour;
        [SerializeField]
        private Button navLeft;
        [SerializeField]
        private Button navRight;
        [SerializeField]
        private Button selectLevel;
        [SerializeField]
        private LevelSelectSelectionHandler levelSelectSelectionHandler;
        [SerializeField]
        private Transform bannerOptionsParent;
        [SerializeField]
        private string levelSelectLocalizationCategory;
        [SerializeField]
        private AudioSource audioSourcePress;
        [SerializeField]
        private Button _backButtonPrefab;
        [SerializeField]
        private Transform _backButtonParent;

        private LevelsBehaviour levelsBehaviour;
        /// <summary>
        /// Level whose content is shown, or will be shown once the running fade completes; null
        /// when there are no levels.
        /// </summary>
        private LevelSettings selectedLevel;

        private float fadeInTimeLeft;
        private float fadeOutTimeLeft;
        private IString lockedText;
        private int selectedIndex;
        private bool isHovered;
        /// <summary>
        /// True from the start of a fade-in in SelectLevel until FaderDoneFadingInEvent runs, so
        /// rapid navigation does not restart the fade.
        /// </summary>
        private bool isFading;

        protected override int SelfMenuStateID { get { return MenuStateMachineBehaviour.HashChapterSelectState; } }
        protected override int BackMenuStateID { get { return MenuStateMachineBehaviour.HashMainState; } }
        protected override GameObject DefaultSelectedGameObject { get { return levelSelectSelectionHandler.gameObject; } }

        /// <summary>
        /// Index into levelsBehaviour of the current level; after Start only SelectPreviousLevel
        /// and SelectNextLevel change it, and only within 0 to NumberOfLevels-1.
        /// </summary>
        public int SelectedIndex { get; private set; }
        public bool CanSelectPrevious { get { return SelectedIndex > 0; } }
        /// <summary>
        /// With 3 levels this is true at indices 0 and 1 and false at 2; with no levels 0 &lt; -1
        /// is false, so moving right is never offered.
        /// </summary>
        public bool CanSelectNext { get { return SelectedIndex < levelsBehaviour.NumberOfLevels - 1; } }

        protected override void Awake()
        {
            base.Awake();
        }
        
        // Use this for initialization
        void Start ()
        {
            levelsBehaviour = GameBehaviour.GetGameBehaviour().levelsBehaviour;
            lockedText = new LocalizedString("LOCKED", levelSelectLocalizationCategory);
            levelItemGroup.alpha = 0.0f;
            SelectedIndex = 0;
            // The guard keeps selectedLevel null when there are no levels, and SwitchContent and
            // StartLevel both do nothing for null.
            selectedLevel = (levelsBehaviour.NumberOfLevels > 0) ? levelsBehaviour.GetLevel(0) : null;

            // The first level is shown directly without waiting on a fade, and the fader then
            // fades out over the fade-in duration.
            SwitchContent(selectedLevel);
            fadeBehaviour.Fader.FadeOut(levelSwitchFadeInTime);

            navLeft.onClick.AddListener(() => { SelectPreviousLevel(); });
            navRight.onClick.AddListener(() => { SelectNextLevel(); });
            selectLevel.onClick.AddListener(() => { StartLevel(); });
            // Controller and keyboard navigation arrives through the selection handler and maps to
            // the same methods as the on-screen buttons.
            levelSelectSelectionHandler.navigationLeftEvent += NavigationLeftEvent;
            levelSelectSelectionHandler.navigationRightEvent += NavigationRightEvent;
            levelSelectSelectionHandler.levelSelectedEvent += LevelSelectedEvent;

            InstantiateBackButton();
        }

        private void OnDestroy()
        {            
            if (bannerOptionsParent != null && bannerOptionsParent.gameObject != null)
            {
                bannerOptionsParent.gameObject.SetActive(false);
            }
            
            if (fadeBehaviour != null && fadeBehaviour.Fader != null)
            {
                // Detached here too, so a window destroyed in the middle of a level switch is not
                // called back by the fader.
                fadeBehaviour.Fader.doneFadingEvent -= FaderDoneFadingInEvent;
            }

            if (levelSelectSelectionHandler != null)
            {
                levelSelectSelectionHandler.navigationLeftEvent -= NavigationLeftEvent;
                levelSelectSelectionHandler.navigationRightEvent -= NavigationRightEvent;
                levelSelectSelectionHandler.levelSelectedEvent -= LevelSelectedEvent;
            }
        }

        public override int OnUpdate()
        {
            GameBehaviour gameBehaviour = GameBehaviour.GetGameBehaviour();

            if (!gameBehaviour.dialogController.IsOpen)
            {
                // Keeps the selection handler focused every frame so its navigation events keep
                // firing, but leaves focus alone while a dialog is open so the dialog's buttons
                // can be selected.
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(levelSelectSelectionHandler.gameObject);
            }

            // The arrows are hidden at the ends of the list; for example, the left arrow is hidden
            // at index 0.
            navLeft.gameObject.SetActive(CanSelectPrevious);
            navRight.gameObject.SetActive(CanSelectNext);

            return base.OnUpdate();            
        }

        public override void Open()
        {
            base.Open();
            // Refreshes the shown level without a fade, which picks up a lock state that may have
            // changed while the window was closed.
            SwitchContent(selectedLevel);
            bannerOptionsParent.gameObject.SetActive(true);
        }

        public override void Close()
        {
            base.Close();
            bannerOptionsParent.gameObject.SetActive(false);
        }

        void NavigationRightEvent(object sender, EventArgs e)
        {
            SelectNextLevel();
        }

        void NavigationLeftEvent(object sender, EventArgs e)
        {
            SelectPreviousLevel();
        }

        void LevelSelectedEvent(object sender, EventArgs e)
        {
            StartLevel();
        }

        public void SelectPreviousLevel()
        {
            if (CanSelectPrevious)
            {
                audioSourcePress.Play();

                // The index moves before the fade, so presses during a fade still step through the
                // list, and only the latest level is displayed when the fade ends.
                --SelectedIndex;
                SelectLevel(levelsBehaviour.GetLevel(SelectedIndex));
            }
        }

        public void SelectNextLevel()
        {
            if (CanSelectNext)
            {
                audioSourcePress.Play();

                ++SelectedIndex;
                SelectLevel(levelsBehaviour.GetLevel(SelectedIndex));
            }
        }

        void StartLevel()
        {
            // Locked levels and an empty list do nothing. The Yes action reads selectedLevel when
            // it is clicked, not when the dialog opens.
            if (selectedLevel != null && selectedLevel.IsUnlocked)
            {
                GameBehaviour.GetGameBehaviour().dialogController.OpenDialog(new DialogInfo
                    (
                        null,
                        new LocalizedString("DIALOG_START_EPISODE_MESSAGE_2", "interface"),
                        null,
                        new System.Collections.Generic.Dictionary<IString, Action>
                        {
                            { AVLocalization.YesString, () => { LoadLevel(selectedLevel.LevelID); } },
                            { AVLocalization.NoString, null }
                        }
                    ));
            }
        }

        void SelectLevel(LevelSettings levelSettings)
        {            
            selectedLevel = levelSettings;
            
            // While a fade is running, only selectedLevel is replaced, and the completion handler
            // then shows whatever level is latest.
            if (!isFading)
            {
                // Removing before adding keeps exactly one subscription, even if the handler is
                // still attached.
                fadeBehaviour.Fader.doneFadingEvent -= FaderDoneFadingInEvent;
                fadeBehaviour.Fader.doneFadingEvent += FaderDoneFadingInEvent;
                isFading = true;
                fadeBehaviour.Fader.FadeIn(levelSwitchFadeInTime);
            }
        }

        void SwitchContent(LevelSettings levelSettings)
        {
            if (levelSettings != null)
            {
                // The sprite and the title both follow the lock state at the moment of the call.
                levelItemImage.sprite = levelSettings.IsUnlocked ? levelSettings.UnlockedImage : levelSettings.LockedImage;

                IString levelItemText = new LocalizedString(levelSettings.LevelLocalizationKey, levelSelectLocalizationCategory);
                
                if (levelSettings.IsUnlocked)
                {
                    levelItemTitleText.SetLocalization("{0}", levelItemText);
                }
                else
                {
                    IString lockedText = this.lockedText;
                    // A locked level shows its name with the shared LOCKED text in parentheses
                    // after it.
                    levelItemTitleText.SetLocalization("{0} ({1})", levelItemText, lockedText);
                }
            }
        }

        void FaderDoneFadingInEvent(object sender, System.EventArgs e)
        {
            // One-shot handler: it detaches itself and clears isFading so the next SelectLevel can
            // start a new fade.
            fadeBehaviour.Fader.doneFadingEvent -= FaderDoneFadingInEvent;
            isFading = false;

            SwitchContent(selectedLevel);
            fadeBehaviour.Fader.FadeOut(levelSwitchFadeOutTime);
        }

        void LoadLevel(string levelID)
        {                        
            // Games started from level select always pass allowSaving false, whereas a new game
            // from the main menu passes true.
            EventHelper.RaiseEvent<StartNewGameEventArgs>(this, OnStartNewGameEvent, new StartNewGameEventArgs(levelID, false));
        }

        private void InstantiateBackButton()
        {
            Button _childSubOptionsBackButton = Instantiate<Button>(_backButtonPrefab);
            _childSubOptionsBackButton.gameObject.name = "BACK";
            Transform t = _childSubOptionsBackButton.transform;
            // Parenting with worldPositionStays false and then resetting the local transform
            // places the button at the parent's origin at unit scale.
            t.SetParent(_backButtonParent, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            LocalizedText text = _childSubOptionsBackButton.GetComponentInChildren<LocalizedText>(true);
            text.SetLocalization("BACK");
            // Clicking runs the base window's GoBack.
            _childSubOptionsBackButton.onClick.AddListener(GoBack);
        }
    }

    /// <summary>
    /// Immutable payload: both values are set only by the constructor.
    /// </summary>
    public class StartNewGameEventArgs : EventArgs
    {
        public StartNewGameEventArgs(string levelID, bool allowSaving)
        {
            LevelID = levelID;
            AllowSaving = allowSaving;
        }

        public string LevelID { get; private set; }
        public bool AllowSaving { get; private set; }
    }

    public class LoadGameEventArgs : EventArgs
    {
        public LoadGameEventArgs(bool allowSaving)
        {
            AllowSaving = allowSaving;
        }

        public bool AllowSaving { get; private set; }
    }
}
