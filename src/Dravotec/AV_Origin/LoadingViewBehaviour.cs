/*
 * A loading screen that shows and hides by toggling every child Graphic rather than the root
 * object, with IsOpen tracking the last call. Awake activates the root, caches the graphics under
 * it and closes, so the view starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class LoadingViewBehaviour : MonoBehaviour, ILoadingView
    {
        [SerializeField]
        private GameObject _loadingViewRoot;

        private Graphic[] _childGraphics;
        private bool _isOpen;

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
        }

        private void Awake()
        {
            // Activated first because GetComponentsInChildren skips inactive objects by default.
            _loadingViewRoot.SetActive(true);

            // Graphics added after Awake are not in this cache and are not toggled.
            _childGraphics = _loadingViewRoot.GetComponentsInChildren<Graphic>();

            Close();
        }

        public void Open()
        {
            _isOpen = true;
            for (int i = 0; i < _childGraphics.Length; i++)
            {
                _childGraphics[i].enabled = true;
            }
        }

        public void SetPercentage(int percentage)
        {
        }

        public void Close()
        {
            _isOpen = false;
            for (int i = 0; i < _childGraphics.Length; i++)
            {
                _childGraphics[i].enabled = false;
            }
        }
    }
}
