/*
 * Sets this object's ScrollRect to a fixed vertical position whenever the object is enabled, if
 * resetting on enable is chosen.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ResetScrollRect : MonoBehaviour
{
    [SerializeField]
    private bool _resetOnEnable;
    
    [SerializeField]
    private bool _resetOnDisable;
    
    [SerializeField, Range(0,1)]
    private float _resetValue;
    
    private ScrollRect _scrollRect;
    
    private void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
    }
    
    private void OnEnable()
    {
        if(_resetOnEnable)
        {
            ResetScroll();
        }
    }
    
    private void ResetScroll()
    {
        if(_scrollRect != null)
        {
            _scrollRect.verticalNormalizedPosition = _resetValue;
        }
    }
}
