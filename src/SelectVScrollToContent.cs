/*
 * Scrolls the enclosing ScrollRect vertically just enough to bring this element into view when it
 * is selected by navigation. It aligns the element's bottom or top with whichever viewport edge it
 * was beyond.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class SelectVScrollToContent : MonoBehaviour, ISelectHandler 
{
    private RectTransform _rectTransform;
    private ScrollRect _parentScrollRect;

	private void Awake () 
    {
        _rectTransform = this.transform as RectTransform;
	}

    private void Start()
    {
        _parentScrollRect = GetComponentInParent<ScrollRect>();
    }
    
    public void OnSelect(BaseEventData eventData)
    {
        // Axis events come from directional navigation, so pointer selection never scrolls.
        if(eventData is AxisEventData)
        {
            SetScrollRectToComponent();
        }
    }
    
    private void SetScrollRectToComponent()
    {
        if (_rectTransform == null)
        {
            return;
        }
        
        if(_parentScrollRect == null)
        {
            return;
        }
        
        if(_parentScrollRect.content == null)
        {
            return;
        }
        
        var parentRectTransform = _parentScrollRect.transform as RectTransform;

        var contentRect = _parentScrollRect.content.rect;
        var relativeBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(_parentScrollRect.content.transform, _rectTransform);

        float totalSpace = contentRect.height - parentRectTransform.rect.height;

        // Absolute values are read as distances down from the content's top, which holds while the
        // element lies below the content's origin.
        var maxOffsetFromTop = Mathf.Abs(relativeBounds.max.y);
        var maxOffsetFromBottom = Mathf.Abs(relativeBounds.min.y);

        if (totalSpace < 0)
        {
            return;
        }

        // Pixels scrolled from the top; a normalized position of 1 is the top.
        var scrollOffset = totalSpace - (_parentScrollRect.verticalNormalizedPosition * totalSpace);
        var totalVisibleHeight = scrollOffset + parentRectTransform.rect.height;
        if (maxOffsetFromBottom > totalVisibleHeight)
        {
            // Worked example: content 1000 and viewport 400 give 600 of travel. At the top, an
            // element ending 550 down is below 400, so the position becomes 1 - 150/600 = 0.75.
            var newNormal = 1f - Mathf.Clamp01((maxOffsetFromBottom - parentRectTransform.rect.height) / totalSpace);
            _parentScrollRect.verticalNormalizedPosition = newNormal;
        }
        else if (maxOffsetFromTop < scrollOffset)
        {
            var newNormal = 1f - Mathf.Clamp01(maxOffsetFromTop / totalSpace);
            _parentScrollRect.verticalNormalizedPosition = newNormal;
        }
    } 
}
