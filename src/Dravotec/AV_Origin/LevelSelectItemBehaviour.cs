/*
 * One entry in a level selection list, wrapping a UI button. Both selectability and the object
 * used for navigation come from that button, and Select gives it focus. Its click listener is
 * added in Awake and removed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class LevelSelectItemBehaviour : MonoBehaviour
    {
        private const string _localizationCategory = "interface";

        public event EventHandler<LevelSelectEventArgs> OnSelectedLevel;

        /// <summary>
        /// Reads the Button component's enabled flag, not its interactable flag.
        /// </summary>
        public bool IsSelectable
        {
            get { return _button.enabled; }
        }

        public GameObject SelectionGameObject
        {
            get { return _button.gameObject; }
        }

        [SerializeField]
        private Button _button;

        [SerializeField]
        private Image _image;

        [SerializeField]
        private LocalizedText _levelNameLocalization;

        private LevelSettings selectedLevelSettings;

        private void Awake()
        {
            _button.onClick.AddListener(OnButtonClick);
        }

        private void OnDestroy()
        {
            _button.onClick.RemoveListener(OnButtonClick);
        }

        public void Initialize(LevelSettings levelSettings)
        {
        }

        public void Select()
        {
            _button.Select();
        }

        private void SetLocked(bool unlocked)
        {
        }

        private void OnButtonClick()
        {
        }

        /// <summary>
        /// Passes the unlockable's IsUnlocked value on to SetLocked.
        /// </summary>
        private void HandleLevelUnloadedEvent(IUnlockable unlockable)
        {
            SetLocked(unlockable.IsUnlocked);
        }
    }
}
