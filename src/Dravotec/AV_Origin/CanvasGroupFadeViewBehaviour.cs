/*
 * Copies the fader's current alpha onto a canvas group every LateUpdate, so the group shows this
 * frame's fade; nothing happens while either reference is unassigned.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class CanvasGroupFadeViewBehaviour : MonoBehaviour
    {
        [SerializeField]
        private FadeBehaviour _fadeBehaviour;
        [SerializeField]
        private CanvasGroup _canvasGroup;

        private void Awake()
        {

        }

        private void LateUpdate()
        {
            if (_fadeBehaviour != null && _canvasGroup != null)
            {
                _canvasGroup.alpha = _fadeBehaviour.Fader.Alpha;
            }
        }
    }
}
