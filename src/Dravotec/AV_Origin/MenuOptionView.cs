/*
 * One menu row: it shows an optional localized label for a setting, creates the matching setting
 * widget from a prefab under _optionsRoot, and passes submit and left/right input to that widget.
 * Up and down input and pointer entry are not acted on here but raised as events, so the owning
 * menu can move the selection. Hover and selection both drive a single animator flag, so the row
 * looks selected while either is true.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dravotec.AV_Origin
{
	[RequireComponent(typeof (Animator))]
	public class MenuOptionView 
        : MonoBehaviour
        , ISubmitHandler
        , IMoveHandler
        , IPointerExitHandler
        , IPointerEnterHandler
    {
        [SerializeField]
        GameObject _optionsRoot;

        [SerializeField]
        private LocalizedText _localizedText;

        [Header("Settings")]
        [SerializeField]
        private BooleanSettingView _booleanSettingsPrefab;
        [SerializeField]
        private SliderSettingView _sliderSettingsPrefab;
        [SerializeField]
        private LanguageSettingView _languageSettingsPrefab;
        [SerializeField]
        private SequentialSettingView _sequentialSettingsPrefab;

        private Animator _animator;
        /// <summary>
        /// Fetched on first use and then cached; RequireComponent keeps an Animator on the same
        /// GameObject.
        /// </summary>
        private Animator Animator { get { return _animator ?? (_animator = GetComponent<Animator>()); } }

        private bool _isHover;
        private bool _isSelected;
        private ISettingsView _settingView;

        public event ContextEventHandler<MenuOptionView> OnSelectPrevOptionEvent;
        public event ContextEventHandler<MenuOptionView> OnSelectNextOptionEvent;
        public event ContextEventHandler<MenuOptionView> OnSelectThisOptionEvent;

        private void Awake()
        {
        }

		private void OnEnable()
		{
			_isHover = false;
		}

        /// <summary>
        /// The type checks run in order and the first match wins. LanguageSetting is also an
        /// ISequentialSetting (UserSettings puts Language in its SequentialSettings list), so it
        /// must be tested before ISequentialSetting to get the language view instead of the generic
        /// one. Any other type throws NotImplementedException.
        /// </summary>
        public void Initialize(ISetting setting, Boolean showSettingName = true)
        {
            _localizedText.gameObject.SetActive(showSettingName);

            if (showSettingName)
            {
                _localizedText.SetLocalization(setting.Name);
            }
            
            if (setting is IBooleanSetting)
            {
                InstantiateSettings(_booleanSettingsPrefab, setting);
            }
            else if (setting is IFloatSetting)
            {
                InstantiateSettings(_sliderSettingsPrefab, setting);
            }
            else if (setting is LanguageSetting)
            {
                InstantiateSettings(_languageSettingsPrefab, setting);
            }
            else if (setting is ISequentialSetting)
            {
                InstantiateSettings(_sequentialSettingsPrefab, setting);
            }
            else
            {
                throw new NotImplementedException("Unsupported setting type " + setting.GetType());
            }
        }

        /// <summary>
        /// Instantiate clones the prefab's whole GameObject and returns the copy's component. The
        /// copy is parented with worldPositionStays false and its local transform is reset, so it
        /// sits at the root's origin. The cast holds for the four prefab fields, whose types all
        /// implement ISettingsView. Calling Initialize again adds another widget, and only the
        /// newest one is kept in _settingView.
        /// </summary>
        private void InstantiateSettings(MonoBehaviour behaviour, ISetting setting)
        {
            var go = Instantiate(behaviour);
            var transform = go.transform;
            transform.SetParent(_optionsRoot.transform, false);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;

            _settingView = (ISettingsView)go;
            _settingView.Initialize(setting);
        }

	    private void UpdateSelected()
	    {           
	        // True while the row is selected or hovered; for example, a selected row stays
	        // highlighted after the pointer leaves.
	        Animator.SetBool("Selected", _isSelected || _isHover);
            Animator.SetTrigger("Normal");
	    }

        public void SetSelected(bool selected)
        {
            _isSelected = selected;
            UpdateSelected();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _isHover = true;
            UpdateSelected();
            EventHelper.RaiseEvent(this, OnSelectThisOptionEvent);
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            _isHover = false;
            UpdateSelected();
        }

        public void OnSubmit(BaseEventData eventData)
        {
            if(_settingView != null)
            _settingView.OnSubmit(eventData);
        }

        /// <summary>
        /// Other directions, such as None, are ignored. Left and right do nothing until a widget
        /// exists.
        /// </summary>
        public void OnMove(AxisEventData eventData)
        {
            switch(eventData.moveDir)
            {
                case MoveDirection.Down:
                     EventHelper.RaiseEvent(this, OnSelectNextOptionEvent);
                    break;
                
                case MoveDirection.Up:
                    EventHelper.RaiseEvent(this, OnSelectPrevOptionEvent);
                    break;

                case MoveDirection.Left:
                    if (_settingView != null)
                        _settingView.OnLeft(eventData);
                    break;
                case MoveDirection.Right:
                    if (_settingView != null)
                        _settingView.OnRight(eventData);
                    break;
            }
        }
	}
}
