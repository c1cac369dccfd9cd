/*
 * Plays an instrument's correct-answer animation by setting the PlayCorrect animator trigger, and
 * does nothing when no Animator is assigned.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Behaviour for a music puzzle instrument
    /// </summary>
    public class MusicPuzzleInstrumentBehaviour : MonoBehaviour
    {
        #region Components/Settings

        [SerializeField]
        private Animator _animator = null;

        #endregion // Components/Settings

        #region Public

        public void ActivateCorrect()
        {
            if (_animator != null)
            {
                _animator.SetTrigger("PlayCorrect");
            }
        }

        #endregion // Public
    }
}
