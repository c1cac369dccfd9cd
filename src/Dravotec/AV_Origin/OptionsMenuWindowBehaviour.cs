/*
 * Runs the options window as a two-level menu: a column of category buttons built in Start, and a
 * panel of MenuOptionView rows built from UserSettings when a category is clicked. _currentState
 * records which level is active, and it decides the back target, the default selection and whether
 * OnUpdate keeps focus on the selected row. Each category click destroys the previous rows and
 * spacers, creates rows for its own settings and calls ShowOptions, which highlights the category
 * button and selects the first row. Rows raise events to move the selection, and these go through
 * SelectOption, which keeps at most one row marked. Initialize must supply the settings before a
 * category is opened or the window is closed.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class OptionsMenuWindowBehaviour : BaseMenuWindowBehaviour
    {
        private enum EOptionsState
        {
            CATEGORY_SELECT,
            OPTIONS
        }

        #region Inspector Variables

        [Header("Categories")]
        [SerializeField]
        private Button _subOptionsButtonPrefab;
        [SerializeField]
        private Transform _subOptionsParent;

        [Header("Options")]
        [SerializeField]
        private GameObject _optionsSettingsParent;
        [SerializeField]
        private MenuOptionView _optionPrefab;
        [SerializeField]
        private GameObject _optionSpacePrefab;

        #endregion

        #region Private Variables

        private UserSettings _userSettings;
        private ISettingManager _settingManager;

        /// <summary>
        /// Rows of the open category in display order. _selectedOptionIndex indexes this list,
        /// which is why spacers are kept apart in _currentSpaces.
        /// </summary>
        private List<MenuOptionView> _currentOptions = new List<MenuOptionView>();
        private List<GameObject> _currentSpaces = new List<GameObject>();

        /// <summary>
        /// Category button that had focus when a category was opened; HandleBackEvent returns focus
        /// to it.
        /// </summary>
        private GameObject lastSelectedCategory;

        /// <summary>
        /// Filled in Start in display order, and each category handler reaches its own button by a
        /// fixed index; for example, Video is index 2.
        /// </summary>
        private List<Button> _instantiatedSubOptionsButtons;

		private EOptionsState _currentState;

		/// <summary>
		/// Out-of-range values such as -1 mean no row is selected.
		/// </summary>
		private int _selectedOptionIndex;

        private bool HasSelectedOption
        {
            get { return _selectedOptionIndex >= 0 && _selectedOptionIndex < _currentOptions.Count; }
        }

        private MenuOptionView SelectedOption
        {
            // Not bounds-checked; every caller tests HasSelectedOption first.
            get { return _currentOptions[_selectedOptionIndex]; }
        }

        #endregion

        #region Private Properties

        private bool IsMainMenuOptions { get { return GameBehaviour.GetGameBehaviour().MenuState.IsLoaded; } }

        protected override int SelfMenuStateID { get { return MenuStateMachineBehaviour.HashOptionsState; } }
        protected override int BackMenuStateID
        {
            // During category selection, back leads to the main menu when the menu state is loaded
            // and to the pause menu otherwise. While a category is open, it points at this window
            // itself, and HandleBackEvent closes the category.
            get { return _currentState == EOptionsState.CATEGORY_SELECT ? IsMainMenuOptions ? MenuStateMachineBehaviour.HashMainState : MenuStateMachineBehaviour.HashPauseState : SelfMenuStateID; }
        }

        protected override GameObject DefaultSelectedGameObject
        {
            get
            {
                switch (_currentState)
                {
                    case EOptionsState.CATEGORY_SELECT:
                        // Returns the first created category button (Gameplay), or null before
                        // Start has built them.
                        return (_instantiatedSubOptionsButtons != null && _instantiatedSubOptionsButtons.Count > 0) ? _instantiatedSubOptionsButtons[0].gameObject : null;
                    case EOptionsState.OPTIONS:
                        return null;
                    default:
                        return null;
                }
            }
        }

        #endregion

        #region MonoBehaviour Methods

        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            _instantiatedSubOptionsButtons = new List<Button>();

            InstantiateSubOptionButton("OPTIONS_GAMEPLAY",              OnOptionsGameplayClick);
            InstantiateSubOptionButton("OPTIONS_AUDIO",                 OnOptionsAudioClick);
            InstantiateSubOptionButton("OPTIONS_VIDEO",                 OnOptionsVideoClick);

            // Language is added only when the selector is enabled, which moves Controls and Back
            // down one place. When Language exists it is always at index 3, which matches
            // OnOptionsLanguageClick.
            if (GameBehaviour.GetGameBehaviour().IsUsingLanguageSelector)
            {
                InstantiateSubOptionButton("OPTIONS_LANGUAGE", OnOptionsLanguageClick);
            }
            InstantiateSubOptionButton("CONTROLS", OnOptionsControlsClick);
            InstantiateSubOptionButton("BACK", OnOptionsBackClick);

            // Subscribed so that a back press while a category is open can close it; OnDestroy
            // removes it again.
            OnBackEvent += HandleBackEvent;
        }

        /// <summary>
        /// Must run before Close or any category click, because both dereference the stored
        /// settings and manager.
        /// </summary>
        public void Initialize(UserSettings userSettings, ISettingManager settingManager, bool mainMenu)
        {
            if (userSettings == null)
            {
                throw new ArgumentNullException("userSettings");
            }
            if (settingManager == null)
            {
                throw new ArgumentNullException("settingManager");
            }

            _userSettings = userSettings;
            _settingManager = settingManager;
        }

        private void InstantiateSubOptionButton(string localizationKey, UnityEngine.Events.UnityAction onClick)
        {
            // Each button is named after its localization key and appended to
            // _instantiatedSubOptionsButtons, so the call order in Start fixes its index.
            Button subOptionsButtonPrefab = Instantiate(_subOptionsButtonPrefab);
            subOptionsButtonPrefab.name = localizationKey;

            Transform t = subOptionsButtonPrefab.transform;
            // Parenting without keeping world position and resetting the local transform puts the
            // button at the parent's origin at unit scale.
            t.SetParent(_subOptionsParent, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            // Searches inactive children too, so the label is set even if it starts disabled.
            LocalizedText text = subOptionsButtonPrefab.GetComponentInChildren<LocalizedText>(true);
            text.SetLocalization(localizationKey);

            subOptionsButtonPrefab.onClick.AddListener(onClick);

            _instantiatedSubOptionsButtons.Add(subOptionsButtonPrefab);
        }

		private void InstatiateOption(ISetting setting)
		{
			var optionPrefab = Instantiate(_optionPrefab);

			var t = optionPrefab.transform;
			t.SetParent(_optionsSettingsParent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;

            // The three subscriptions made here are removed in DestroyCurrentOptions before the
            // row is destroyed.
            optionPrefab.Initialize(setting, true);
            optionPrefab.OnSelectPrevOptionEvent += HandleSelectPrevOptionEvent;
            optionPrefab.OnSelectNextOptionEvent += HandleSelectNextOptionEvent;
            optionPrefab.OnSelectThisOptionEvent += HandleSelectThisOptionEvent;                   

            _currentOptions.Add(optionPrefab);
		}

        void InstantiateSpace()
        {
            var optionSpace = Instantiate(_optionSpacePrefab);

            var t = optionSpace.transform;
            t.SetParent(_optionsSettingsParent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            // Spacers are tracked apart from rows so they take no index in _currentOptions.
            _currentSpaces.Add(optionSpace);
        }

        void DestroyCurrentOptions()
        {
            // Clears the selection first so the old row is unmarked while it is still in the list;
            // afterwards the index stays -1 on the emptied list.
            SelectOption(-1);

            for (int i = _currentOptions.Count - 1; i >= 0; --i)
            {
                // Unity's null comparison skips rows already destroyed, and Destroy itself is
                // deferred to the end of the frame, so the list is cleared explicitly.
                if (_currentOptions[i] != null)
                {
                    _currentOptions[i].OnSelectPrevOptionEvent -= HandleSelectPrevOptionEvent;
                    _currentOptions[i].OnSelectNextOptionEvent -= HandleSelectNextOptionEvent;
                    _currentOptions[i].OnSelectThisOptionEvent -= HandleSelectThisOptionEvent;
                    Destroy(_currentOptions[i].gameObject);
                }
            }
            _currentOptions.Clear();
        }

        void DestroyCurrentSpaces()
        {
            for (int i = _currentSpaces.Count - 1; i >= 0; --i)
            {
                if (_currentSpaces[i] != null)
                {
                    Destroy(_currentSpaces[i]);
                }
            }
            _currentSpaces.Clear();
        }

        private void OnDestroy()
        {
            if (_instantiatedSubOptionsButtons != null)
            {
                for (int i = 0; i < _instantiatedSubOptionsButtons.Count; i++)
                {
                    if (_instantiatedSubOptionsButtons[i] != null)
                    {
                        // Clears the listeners added in InstantiateSubOptionButton.
                        _instantiatedSubOptionsButtons[i].onClick.RemoveAllListeners();
                    }
                }
            }
            OnBackEvent -= HandleBackEvent;
        }

        #endregion

        #region Private Methods

        public override void Open()
        {
            base.Open();
            // Every open starts at the category list.
            _currentState = EOptionsState.CATEGORY_SELECT;
        }

        public override void Close()
        {
            base.Close();

            // HideOptions tells the setting manager a category closed only if one was open, and
            // OnCloseOptions then follows for the window as a whole.
            HideOptions();
            _settingManager.OnCloseOptions();
            SelectOption(-1);
        }

        public override int OnUpdate()
        {
            if (_currentState == EOptionsState.OPTIONS && HasSelectedOption)
            {
                // Forces EventSystem focus onto the selected row every frame while a category is
                // open.
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(SelectedOption.gameObject);
            }

            return base.OnUpdate();
        }

        private void DeselectButtons()
        {
            for (int i = 0; i < _instantiatedSubOptionsButtons.Count; i++)
            {
                var animator = _instantiatedSubOptionsButtons[i].GetComponent<Animator>();
                // Animators that are not initialized are skipped.
                if (animator.isInitialized)
                {
                    // Clears Selected and fires Normal on every category button, so only the
                    // button passed to SelectButton afterwards stays highlighted.
                    animator.SetBool("Selected", false);
                    animator.SetTrigger("Normal");
                }
            }
        }

        private void SelectButton(Button button)
        {
            var animator = button.GetComponent<Animator>();
            if (animator.isInitialized)
            { 
                animator.SetBool("Selected", true);
                animator.SetTrigger("Highlighted");
            }
        }

        private void ShowOptions(Button categoryButton)
        {
            // Recorded before the highlight changes so HandleBackEvent can restore focus to the
            // category that was used.
            lastSelectedCategory = EventSystem.current.currentSelectedGameObject;
            DeselectButtons();
            SelectButton(categoryButton);
            _optionsSettingsParent.SetActive(true);
            _currentState = EOptionsState.OPTIONS;
            // Selects the first row; with no rows, index 0 is out of range and nothing is marked.
            SelectOption(0);
        }

        private void HideOptions()
        {
            DeselectButtons();
            DestroyCurrentOptions();
            DestroyCurrentSpaces();
            _optionsSettingsParent.SetActive(false);

            // Checked before the state resets, so OnCloseOptionsCategory fires once per opened
            // category and not on every Close.
            if (_currentState == EOptionsState.OPTIONS)
            {
                _settingManager.OnCloseOptionsCategory();
            }

            _currentState = EOptionsState.CATEGORY_SELECT;
        }

        private void SelectOption(int index)
        {
            // For example, moving from 1 to 2 unmarks row 1 and then marks row 2, while passing -1
            // only unmarks.
            if (HasSelectedOption)
            {
                SelectedOption.SetSelected(false);                
            }

            _selectedOptionIndex = index;

            if (HasSelectedOption)
            {
                SelectedOption.SetSelected(true);
            }
        }

        private void OnOptionsGameplayClick()
		{
            // Removing the previous rows first means that switching directly from another category
            // leaves only this category's rows.
            DestroyCurrentOptions();
            DestroyCurrentSpaces();
            InstatiateOption(_userSettings.LookSensitivity);                          
            InstatiateOption(_userSettings.InvertYAxis);

            ShowOptions(_instantiatedSubOptionsButtons[0]);
		}

		private void OnOptionsAudioClick()
		{
            DestroyCurrentOptions();
            DestroyCurrentSpaces();
            InstatiateOption(_userSettings.MasterVolume);
            InstatiateOption(_userSettings.AmbienceVolume);
            InstatiateOption(_userSettings.MusicVolume);
            InstatiateOption(_userSettings.VoiceVolume);
            InstatiateOption(_userSettings.EnableSubtitles);
            
            ShowOptions(_instantiatedSubOptionsButtons[1]);
        }
        
		private void OnOptionsVideoClick()
		{
            DestroyCurrentOptions();
            DestroyCurrentSpaces();
            InstatiateOption(_userSettings.Resolution);
            InstatiateOption(_userSettings.Fullscreen);
            InstatiateOption(_userSettings.VSync);
            // Spacer between VSync and Quality; Quality still gets row index 3.
            InstantiateSpace();
            InstatiateOption(_userSettings.Quality);
            InstatiateOption(_userSettings.ImageEffects);
            InstatiateOption(_userSettings.AntiAliasing);
            InstatiateOption(_userSettings.Gamma);

            ShowOptions(_instantiatedSubOptionsButtons[2]);
        }
		
        private void OnOptionsLanguageClick()
        {
            DestroyCurrentOptions();
            DestroyCurrentSpaces();
            InstatiateOption(_userSettings.Language);

            ShowOptions(_instantiatedSubOptionsButtons[3]);
        }

        void OnOptionUserClick()
        {
            SetNextMenuState(MenuStateMachineBehaviour.HashOptionUserState);
        }

        void OnOptionsControlsClick()
        {
            // Controls moves to its own menu state instead of showing rows in this window.
            SetNextMenuState(MenuStateMachineBehaviour.HashOptionControlsState);
        }

        void HandleBackEvent(object sender, EventArgs e)
        {
            // Acts only while a category is open: it removes the rows and returns focus to the
            // category button recorded in ShowOptions.
            if (_currentState == EOptionsState.OPTIONS)
            {
                HideOptions();
                EventSystem.current.SetSelectedGameObject(lastSelectedCategory);
            }
        }

        void OnOptionsBackClick()
        {
            GoBack();
        }

        void HandleSelectPrevOptionEvent(MenuOptionView option)
        {
            // Stops at the first row without wrapping.
            if (_selectedOptionIndex > 0)
            {
                SelectOption(_selectedOptionIndex - 1);
            }
        }

        void HandleSelectNextOptionEvent(MenuOptionView option)
        {
            // With five audio rows, index 4 is the last, and a further request to move down is
            // ignored.
            if (_selectedOptionIndex < _currentOptions.Count - 1)
            {
                SelectOption(_selectedOptionIndex + 1);
            }
        }

        void HandleSelectThisOptionEvent(MenuOptionView option)
        {
            // A row that is not in the list gives IndexOf -1, which clears the selection.
            SelectOption(_currentOptions.IndexOf(option));
        }
        #endregion
    }
}
