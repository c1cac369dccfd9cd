/*
 * Shows or hides groups of GameObjects each frame according to a character's animation state.
 * Three kinds of group are supported: groups tied to a special idle id on the AI character, groups
 * tied to an animator bool parameter, and groups tied to a gesture state combined with a gesture
 * id float parameter. Awake hides every group, and all groups are hidden while the dialogue actor
 * is in a conversation.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{    
    public class SpecialIdleObjectViewBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Group shown while the character is in special idle with a matching id.
        /// </summary>
        [Serializable]
        private class SpecialIdleObjectSettings
        {
            public int id = -1;
            public GameObject[] objects = new GameObject[0];

            /// <summary>
            /// Starts true so that the first SetActive(false) in Awake really hides the objects.
            /// </summary>
            private bool _isActive = true;

            public void SetActive(bool active)
            {
                // Repeated calls with the same value return here, so LateUpdate only touches the
                // GameObjects when the state flips.
                if (_isActive == active)
                {
                    return;
                }

                _isActive = active;
                for (int i = 0; i < objects.Length; ++i)
                {
                    objects[i].SetActive(active);
                }
            }
        }

        /// <summary>
        /// Group shown while the named animator bool parameter is true.
        /// </summary>
        [Serializable]
        private class AnimatorBoolObjectSettings
        {
            public string param = string.Empty;
            public GameObject[] objects = new GameObject[0];

            /// <summary>
            /// Same caching as in SpecialIdleObjectSettings: starts true so Awake's hide takes
            /// effect, then skips unchanged calls.
            /// </summary>
            private bool _isActive = true;

            public void SetActive(bool active)
            {
                if (_isActive == active)
                {
                    return;
                }

                _isActive = active;
                for (int i = 0; i < objects.Length; ++i)
                {
                    objects[i].SetActive(active);
                }
            }
        }

        /// <summary>
        /// Group shown while layer 0 is in the named state and the float parameter named by
        /// gestureIdParam is close to id.
        /// </summary>
        [Serializable]
        private class AnimatorGestureObjectSettings
        {
            public string gestureState = string.Empty;

            public int gestureStateId
            {
                // Hashes the state name on every read instead of caching it.
                get { return Animator.StringToHash(gestureState); }
            }

            public string gestureIdParam = string.Empty;
            public int id = -1;
            public GameObject[] objects = new GameObject[0];

            /// <summary>
            /// Same caching as in SpecialIdleObjectSettings: starts true so Awake's hide takes
            /// effect, then skips unchanged calls.
            /// </summary>
            private bool _isActive = true;

            public void SetActive(bool active)
            {
                if (_isActive == active)
                {
                    return;
                }

                _isActive = active;
                for (int i = 0; i < objects.Length; ++i)
                {
                    objects[i].SetActive(active);
                }
            }
        }

        [SerializeField]
        private DialogueActorBehaviour _dialogueActor;

        [SerializeField]
        private AICharacter _aiCharacter;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private SpecialIdleObjectSettings[] _objectSettings;

        [SerializeField]
        private AnimatorBoolObjectSettings[] _boolSettings;

        [SerializeField]
        private AnimatorGestureObjectSettings[] _gestureSettings;

        private void Awake()
        {
            for (int i = 0; i < _objectSettings.Length; ++i)
            {
                _objectSettings[i].SetActive(false);
            }

            for (int i = 0; i < _boolSettings.Length; ++i)
            {
                _boolSettings[i].SetActive(false);
            }

            for (int i = 0; i < _gestureSettings.Length; ++i)
            {
                _gestureSettings[i].SetActive(false);
            }
        }

        private void LateUpdate()
        {
            // Without an AI character nothing is updated, and the groups keep their last
            // visibility.
            if (_aiCharacter == null)
            {
                return;
            }

            // A missing dialogue actor counts as never being in a conversation.
            var active = _dialogueActor == null || !_dialogueActor.DialogueActor.IsInConversation;

            for (int i = 0; i < _objectSettings.Length; ++i)
            {
                var controlActive = _aiCharacter.IsInSpecialIdle &&
                                         _objectSettings[i].id == _aiCharacter.SpecialIdleType;
                _objectSettings[i].SetActive(active && controlActive);
            }

            for (int i = 0; i < _boolSettings.Length; ++i)
            {
                var controlActive = _animator.GetBool(_boolSettings[i].param);
                _boolSettings[i].SetActive(active && controlActive);
            }

            for (int i = 0; i < _gestureSettings.Length; ++i)
            {
                // The float parameter is compared to the integer id with a tolerance under 0.1:
                // for id 2, values from just above 1.9 to just below 2.1 match.
                var controlActive = _animator.GetCurrentAnimatorStateInfo(0).IsState(_gestureSettings[i].gestureStateId) &&
                                    Mathf.Abs(_animator.GetFloat(_gestureSettings[i].gestureIdParam) -
                                              _gestureSettings[i].id) < 0.1f;
                _gestureSettings[i].SetActive(active && controlActive);
            }
        }
    }
}
