/*
 * Serializable holder for three values of one type, one per input family, plus a name for lookup.
 * GetObject returns the mouse-and-keyboard value whenever that input is active. Otherwise it picks
 * the Xbox or PlayStation value by the configured selection method. Validate requires the name and
 * all three values.
 */
using UnityEngine;
using System;

namespace Dravotec.AV_Origin
{
    [Serializable]
    public class PlatformSpecificObject<T>
    {
        [SerializeField]
        private string _name;

        [SerializeField]
        protected EControllerObjectSelectionType _otherControllerSelectionMethod;

        [SerializeField]
        private T _mouseKeyboard;

        [SerializeField]
        private T _xbox;

        [SerializeField]
        private T _playstation;

        public string Name
        {
            get { return _name; }
        }
       
        public void Validate()
        {
            if (string.IsNullOrEmpty(_name))
            {
                throw new ArgumentNullException("name");
            }

            if (_mouseKeyboard == null)
            {
                throw new ArgumentNullException("mouseKeyboard");
            }

            if (_xbox == null)
            {
                throw new ArgumentNullException("xbox");
            }

            if (_playstation == null)
            {
                throw new ArgumentNullException("playstation");
            }
        }      

        public T GetObject()
        {
            // Mouse and keyboard input takes precedence whatever the selection method is.
            if (InputController.CurrentInputState == InputController.EInputState.MouseKeyboard)
            {
                return _mouseKeyboard;
            }

            switch (_otherControllerSelectionMethod)
            {
                case EControllerObjectSelectionType.XBOX:
                    return _xbox;
                case EControllerObjectSelectionType.PLAYSTATION:
                    return _playstation;
                default:
                    // Any selection value other than the two console cases throws rather than
                    // falling back to a default.
                    throw new InvalidOperationException(string.Format("[PlatformSpecificObjectManager] Unsupported ControllerSelectionMethod {0}.", _otherControllerSelectionMethod.ToString()));
            }
        }
    }
}
