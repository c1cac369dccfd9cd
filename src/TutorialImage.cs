/*
 * Sizes a tutorial image to a fixed height, with the width following the sprite texture's aspect
 * ratio. It does this by writing min and preferred sizes to its LayoutElement.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image), typeof(LayoutElement))]
public class TutorialImage : MonoBehaviour
{
    [SerializeField]
    private float imageHeight = 50f;

    private Image _image;
    private LayoutElement _layoutElement;

    private void Awake()
    {
        _image = GetComponent<Image>();
        _layoutElement = GetComponent<LayoutElement>();
    }

    public void SetSprite(Sprite sprite)
    {
        // The same sprite skips the layout update.
        if (_image.sprite != sprite)
        {
            _image.sprite = sprite;

            var height = sprite.texture.height;
            var width = sprite.texture.width;

            // The float cast avoids integer division. A 200 by 100 texture at height 50 gives a
            // width of 100.
            var aspect = (float)width / height;
            var imageWidth = imageHeight * aspect;

            _layoutElement.minHeight = imageHeight;
            _layoutElement.preferredHeight = imageHeight;
            _layoutElement.minWidth = imageWidth;
            _layoutElement.preferredWidth = imageWidth;
        }
    }
}
