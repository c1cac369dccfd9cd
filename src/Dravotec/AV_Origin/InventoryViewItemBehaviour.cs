/*
 * Fades one inventory slot in or out through a CanvasGroup, stepped every frame by Update. SetItem
 * resets the slot to transparent, fills in the sprite and counters and starts a fade in. FadeOut
 * only flips the direction. Update deactivates the object once alpha drops near zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class InventoryViewItemBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Seconds for a full fade between alpha 0 and 1.
        /// </summary>
        private const float _fadeDuration = 1f;

        [Header("Components")]
        [SerializeField]
        private CanvasGroup _fadeGroup;

        [SerializeField]
        private Image _itemImage;

        [SerializeField]
        private GameObject _batchCounterRoot;

        [SerializeField]
        private Text _batchCounter;

        [SerializeField]
        private Text _totalCounter;

        private bool _isFadingIn = true;

        private void Awake()
        {
        }

        public void SetItem(InventoryViewBehaviour.InventoryItemConfig config, int itemCount)
        {
            _fadeGroup.alpha = 0f;
            _itemImage.sprite = config.ItemImage;

            // The counter only shows for items that need more than one.
            _batchCounterRoot.gameObject.SetActive(config.RequiredCount > 1);
            _batchCounter.text = itemCount.ToString();
            _totalCounter.text = config.RequiredCount.ToString();

            gameObject.SetActive(true);
            _isFadingIn = true;
        }

        public void FadeOut()
        {
            _isFadingIn = false;
        }

        public void Update()
        {
            // Signed step per frame. With a 1 second duration at 60 fps, alpha moves by about
            // 0.0167 each frame.
            float delta = (_isFadingIn ? 1 : -1) * Time.deltaTime / _fadeDuration;
            _fadeGroup.alpha = Mathf.Clamp01(_fadeGroup.alpha + delta);

            // A threshold is used instead of exact zero. Deactivating stops Update, so alpha stays
            // put until SetItem resets it to 0.
            if (_isFadingIn == false && _fadeGroup.alpha <= 0.01f)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
