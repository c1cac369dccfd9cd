/*
 * One tutorial row: a localized text plus a strip of images whose sprites come from a
 * platform-specific sprite set. SetSpriteString clears the old images, looks up the sprite set for
 * the ID, creates one image per sprite and assigns the sprites. Update re-reads the set every
 * frame and rebuilds the images when the sprite count changes. This keeps the row in step with
 * whatever GetObject returns.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SpriteStringViewItem : MonoBehaviour
    {
        [SerializeField]
        private Transform _imageRootTransform;

        [SerializeField]
        private TutorialImage _imagePrefab;

        [SerializeField]
        private LocalizedText _localizedText;

        [SerializeField]
        private GameObject _flexSpace;

        /// <summary>
        /// Stays null when no PlatformSpecificObjectManager exists, and Update then does nothing.
        /// </summary>
        private PlatformSpecificObject<Sprite[]> _platformBasedSprites;
        private TutorialImage[] images;

        private void Awake()
        {
        }

        public void SetSpriteString(string spriteId, string textKey, bool enableFlexSpace)
        {
            // Clears the images from a previous call before new ones are made.
            _imageRootTransform.DestroyChildren();

            if (_flexSpace != null)
            {
                _flexSpace.SetActive(enableFlexSpace);
            }

            // Without a manager, the previous sprite set, if any, is kept.
            if (PlatformSpecificObjectManager.HasInstance == true)
            {
                _platformBasedSprites = PlatformSpecificObjectManager.Instance.GetPlatformSpecificSprites(spriteId);
            }

            _localizedText.SetLocalization(textKey);

            // CreateChildren throws ArgumentNullException if no sprite set was ever found.
            CreateChildren();
            UpdateSprites();
        }

        public void Update()
        {
            UpdateSprites();
        }


        private void CreateChildren()
        {
            if (_platformBasedSprites == null)
            {
                throw new ArgumentNullException("_platformBasedSprites");
            }

            Sprite[] sprites = _platformBasedSprites.GetObject();
            int spriteCount = sprites.Length;
            images = new TutorialImage[spriteCount];

            for (int i = 0; i < spriteCount; i++)
            {
                TutorialImage image = Instantiate(_imagePrefab);
                // Passing worldPositionStays false keeps the prefab's local layout values under
                // the new parent.
                image.transform.SetParent(_imageRootTransform, false);
                images[i] = image;
            }
        }

        private void UpdateSprites()
        {
            if (_platformBasedSprites == null)
            {
                return;
            }

            Sprite[] sprites = _platformBasedSprites.GetObject();

            // Example: the set had 2 sprites and now has 3, so every image is destroyed and 3 new
            // ones are created before the sprites are assigned.
            if (sprites.Length != images.Length)
            {
                _imageRootTransform.DestroyChildren();
                CreateChildren();
            }

            if (sprites != null)
            {
                for (int i = 0; i < sprites.Length; i++)
                {
                    // TutorialImage.SetSprite skips all work when the sprite is unchanged, so
                    // calling this every frame is cheap.
                    images[i].SetSprite(sprites[i]);
                }
            }
        }
    }
}
