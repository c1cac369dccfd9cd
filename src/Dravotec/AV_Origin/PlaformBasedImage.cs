/*
 * Keeps an Image showing the sprite that matches the current input device. It looks up a named
 * sprite set from the platform object manager and assigns the set's first sprite every LateUpdate.
 * The lookup is retried on Start and OnEnable until the manager exists, and nothing changes while
 * no set is found.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(Image))]
    public class PlaformBasedImage : MonoBehaviour
    {
        [SerializeField]
        private string _spriteName;

        private PlatformSpecificObject<Sprite[]> _platformBasedSprites;
        private Image _image;

        /// <summary>
        /// Fetched lazily so the property works even before Start or OnEnable has run.
        /// </summary>
        public Image Image
        {
            get
            {
                if (_image == null)
                {
                    _image = GetComponent<Image>();
                }

                return _image;
            }
        }

        private void Start()
        {
            Initialize();
        }

        private void OnEnable()
        {
            Initialize();
            UpdateSprite();
        }

        private void Initialize()
        {
            if (_platformBasedSprites == null && PlatformSpecificObjectManager.HasInstance)
            {
                _platformBasedSprites = PlatformSpecificObjectManager.Instance.GetPlatformSpecificSprites(_spriteName);
            }
        }

        private void LateUpdate()
        {
            UpdateSprite();
        }

        private void UpdateSprite()
        {
            if (_platformBasedSprites == null) return;

            // Only the first sprite of the selected array is used; an empty array throws here.
            Sprite newSprite = _platformBasedSprites.GetObject()[0];
            if (Image != null && newSprite != null)
            {
                Image.sprite = newSprite;
            }
        }
    }
}
