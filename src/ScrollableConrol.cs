/*
 * Keeps a two-axis scroll offset, in pixels, for a viewport rectangle over larger content, and
 * derives the scrollable distance as content size minus viewport size, floored at 0. All position
 * setters and scroll helpers end in SetAbsoluteScrollbarPosition, which stamps the time of each
 * axis that changed and clamps only when AutoClampScrolling is on. Relative positions are
 * fractions of the scrollable distance. With clamping off the offset may pass either end, and the
 * bounds properties report by how much.
 */
using UnityEngine;

/// <summary>
/// ScrollableContol is an abstraction for a scrollable Grid instead of a flat list of values, for example:
/// 
/// +------------------------------+
/// |                              |
/// +------------------------------+
/// |                              |
/// |  Scroll Viewed                |
/// |  Region                      |
/// |                              |
/// +------------------------------+
/// |                              |
/// +------------------------------+
/// 
/// the smaller gray area is the actual scrollable region, the max scrollable distance is the content size minus the size of the region.
/// both the region dimensions as also the content dimensone are expressed in absolute pixel values.
/// the actual scroll position is a absolute value of pixels or a realtive value in [0,1] for the horizontal and vertical axis.
/// </summary>
public class ScrollableConrol
{
    /// <summary>
    /// Content size in pixels; together with scrollviewRect it sets ScrollableDistance, so both
    /// must be assigned before relative positions mean anything.
    /// </summary>
    private Vector2 scrollviewContentSize = Vector2.zero;
    /// <summary>
    /// Only width and height are used here for distances; the position is kept for callers such as
    /// the digit selector's mouse hit test.
    /// </summary>
    private Rect scrollviewRect = new Rect(0, 0, 0, 0);

    private Vector2 currentAbsoluteScrollbarPosition = Vector2.zero;// Current offset when displayed as an absolute value
    private bool allowHorizontalScrolling = false;                 
    private bool allowVerticalScrolling = false;

    /// <summary>
    /// Off by default, so positions outside [0, ScrollableDistance] are kept until a Clamp method
    /// is called.
    /// </summary>
    private bool autoClampScrolling = false;

    private Vector2 lastScrollTimes = Vector2.zero;                 // The last time the horizontal and vertical scrolling were executed
    public ScrollableConrol(bool allowHorizontalScrolling = true, bool allowVerticalScrolling = true)
    {

        this.allowHorizontalScrolling = allowHorizontalScrolling;              
        this.allowVerticalScrolling = allowVerticalScrolling;

    }

    /// <summary>
    /// Uses &lt;= 0, so an offset pulled below zero also counts as being at the beginning.
    /// </summary>
    public bool IsAtScrollHorizontalBegin
    {
        get{
            return this.currentAbsoluteScrollbarPosition.x <= 0;
        }
    }

    /// <summary>
    /// With content no larger than the viewport the distance is 0, so an offset of 0 is at both the
    /// beginning and the end.
    /// </summary>
    public bool IsAtScrollHorizontalEnd
    {
        get{
            return this.currentAbsoluteScrollbarPosition.x >= this.ScrollableDistance.x;
        }
    }

    public bool IsAtScrollVerticalBegin
    {
        get{
            return this.currentAbsoluteScrollbarPosition.y <= 0;
        }
    }

    public bool IsAtScrollVerticalEnd
    {
        get{
            return this.currentAbsoluteScrollbarPosition.y >= this.ScrollableDistance.y;
        }
    }

    public bool AllowHorizontalScrolling
    {
        get
        {
            return allowHorizontalScrolling;
        }
        set
        {
            allowHorizontalScrolling = value;
        }
    }

    /// <summary>
    /// When this is false, the SetScrollbarPosition and SetAbsolute...ScrollbarPosition setters
    /// write 0 for this axis instead of keeping its value. With clamping off, an allowed axis
    /// counts as scrollable even if its content fits.
    /// </summary>
    public bool CanScrollHorizontally
    {
        get
        {
            //允许进行水平滑动，并且scrollviewContentSize.x(显示内容大小X值)大于scrollviewRect.width或未开启自动限位
            return allowHorizontalScrolling && (scrollviewContentSize.x > scrollviewRect.width || !AutoClampScrolling);
        }
    }

    public bool AllowVerticalScrolling
    {
        get
        {
            return allowVerticalScrolling;
        }
        set
        {
            allowVerticalScrolling = value;
        }
    }

    public bool CanScrollVertically
    {
        get
        {
            return allowVerticalScrolling && (scrollviewContentSize.y > scrollviewRect.height || !AutoClampScrolling);
        }
    }

    public bool AutoClampScrolling
    {
        get
        {
            return autoClampScrolling;
        }
        set
        {
            autoClampScrolling = value;
        }
    }

    public Vector2 CurrentAbsoluteScrollbarPosition
    {
        get
        {
            return currentAbsoluteScrollbarPosition;
        }
    }

    /// <summary>
    /// Converts the absolute offset to a fraction of the scrollable distance: distance 400 and
    /// offset 100 give 0.25.
    /// </summary>
    public Vector2 CurrentScrollbarPosition
    {
        get
        {
            return new  Vector2(currentAbsoluteScrollbarPosition.x / ScrollableDistance.x,
                                currentAbsoluteScrollbarPosition.y / ScrollableDistance.y);
        }
    }

    public Rect ScrollViewRect
    {
        get
        {
            return scrollviewRect;
        }
        set
        {
            scrollviewRect = value;
        }
    }

    public Vector2 ScrollViewContentSize
    {
        get
        {
            return scrollviewContentSize;
        }
        set
        {
            scrollviewContentSize = value;
        }
    }

    /// <summary>
    /// Example: content 1000 wide in a 600-wide rect gives 400; content 500 wide gives 0, not -100.
    /// </summary>
    public Vector2 ScrollableDistance
    {
        get
        {
            return new Vector2(Mathf.Max(0, scrollviewContentSize.x - scrollviewRect.width), Mathf.Max(0, scrollviewContentSize.y - scrollviewRect.height));
        }
    }

    /// <summary>
    /// Per axis, the Time.time at which that axis last took a different value.
    /// </summary>
    public Vector2 LastScrollTimes
    {
        get
        {
            return lastScrollTimes;
        }
    }

    /// <summary>
    /// Below zero the negative offset itself is returned; past the end, the positive excess;
    /// otherwise 0. With distance 400, x = 450 gives 50 and x = -20 gives -20.
    /// </summary>
    public Vector2 DistanceOutsideBounds
    {
        get
        {
            return new Vector2
            (
                currentAbsoluteScrollbarPosition.x < 0 ? currentAbsoluteScrollbarPosition.x : Mathf.Max(0, currentAbsoluteScrollbarPosition.x - ScrollableDistance.x),
                currentAbsoluteScrollbarPosition.y < 0 ? currentAbsoluteScrollbarPosition.y : Mathf.Max(0, currentAbsoluteScrollbarPosition.y - ScrollableDistance.y)
            );
        }
    }

    /// <summary>
    /// Expresses the overshoot as a fraction of the viewport size: 60 pixels beyond the end in a
    /// 600-wide rect gives 0.1.
    /// </summary>
    public Vector2 DistanceOutsideBoundsRelative
    {
        get
        {
            Vector2 outSide = this.DistanceOutsideBounds;
            return new Vector2
            (
                outSide.x / this.ScrollViewRect.width,
                outSide.y / this.ScrollViewRect.height
            );
        }
    }

    public bool IsOutsideBounds
    {
        get
        {
            return IsOutsideBoundsHorizontal || IsOutsideBoundsVertical;
        }
    }

    /// <summary>
    /// Comparisons are strict, so an offset exactly at 0 or at ScrollableDistance is inside bounds.
    /// </summary>
    public bool IsOutsideBoundsHorizontal
    {
        get
        {
            return currentAbsoluteScrollbarPosition.x < 0 || currentAbsoluteScrollbarPosition.x > ScrollableDistance.x;
        }
    }

    public bool IsOutsideBoundsVertical
    {
        get
        {
            return currentAbsoluteScrollbarPosition.y < 0 || currentAbsoluteScrollbarPosition.y > ScrollableDistance.y;
        }
    }
    
    #region Setter for various scroll positions
    public void SetHorizontalScrollbarPosition(float scrollbarPosition)
    {
        // The other axis keeps its absolute value, so an axis with no scrollable distance stays
        // finite.
        SetAbsoluteHorizontalScrollbarPosition(ScrollableDistance.x * scrollbarPosition);
    }

    /// <summary>
    /// The fraction is scaled by the vertical distance: 0.5 with distance 400 requests 200 pixels.
    /// </summary>
    public void SetVerticalScrollbarPosition(float scrollbarPosition)
    {
        SetAbsoluteVerticalScrollbarPosition(ScrollableDistance.y * scrollbarPosition);
    }

    /// <summary>
    /// Starts from zero, so an axis that cannot scroll is reset to 0 rather than kept.
    /// </summary>
    public void SetScrollbarPosition(Vector2 scrollbarPosition)
    {
        Vector2 newPosition = Vector2.zero;

        if (CanScrollHorizontally)
        {
            newPosition.x = ScrollableDistance.x * scrollbarPosition.x;
        }

        if (CanScrollVertically)
        {
            newPosition.y = ScrollableDistance.y * scrollbarPosition.y;
        }

        SetAbsoluteScrollbarPosition(newPosition);
    }

    /// <summary>
    /// The vertical offset is carried over only if that axis can scroll; otherwise it is written as
    /// 0.
    /// </summary>
    public void SetAbsoluteHorizontalScrollbarPosition(float absolutePosition)
    {
        Vector2 newPosition = Vector2.zero;

        if (CanScrollHorizontally)
        {
            newPosition.x = absolutePosition;
        }

        if (CanScrollVertically)
        {
            newPosition.y = currentAbsoluteScrollbarPosition.y;
        }

        SetAbsoluteScrollbarPosition(newPosition);
    }

    /// <summary>
    /// Mirror of the horizontal setter: the horizontal offset survives only if that axis can
    /// scroll.
    /// </summary>
    public void SetAbsoluteVerticalScrollbarPosition(float absolutePosition)
    {
        Vector2 newPosition = Vector2.zero;

        if (CanScrollHorizontally)
        {
            newPosition.x = currentAbsoluteScrollbarPosition.x;
        }

        if (CanScrollVertically)
        {
            newPosition.y = absolutePosition;
        }

        SetAbsoluteScrollbarPosition(newPosition);
    }

    /// <summary>
    /// Every setter and scroll helper in this class ends here.
    /// </summary>
    public void SetAbsoluteScrollbarPosition(Vector2 absolutePosition)
    {
        Vector2 newScrollbarPosition = absolutePosition;

        // The check runs before the assignment, so only an axis whose value actually changes gets
        // a new timestamp; the comparison is exact float equality.
        if (newScrollbarPosition.x != currentAbsoluteScrollbarPosition.x)
        {
            lastScrollTimes.x = Time.time;
        }

        if (newScrollbarPosition.y != currentAbsoluteScrollbarPosition.y)
        {
            lastScrollTimes.y = Time.time;
        }

        currentAbsoluteScrollbarPosition = newScrollbarPosition;

        // Clamping runs after the timestamps, so a request past the end still stamps the time even
        // when it is clamped back to the previous value.
        if(AutoClampScrolling)
        {
            ClampScrollbarPosition();
        }
    }
    #endregion

    /// <summary>
    /// Pulls both axes into [0, ScrollableDistance]; callers can use it to end an overshoot when
    /// auto clamping is off.
    /// </summary>
    public void ClampScrollbarPosition()
    {
        ClampHorizontalScrollbarPosition();
        ClampVerticalScrollbarPosition();
    }

    public void ClampHorizontalScrollbarPosition()
    {
        this.currentAbsoluteScrollbarPosition.x = 
            Mathf.Clamp(
                this.currentAbsoluteScrollbarPosition.x,
                0.0f,
                this.ScrollableDistance.x
            );
    }

    public void ClampVerticalScrollbarPosition()
    {
        this.currentAbsoluteScrollbarPosition.y = 
            Mathf.Clamp(
                this.currentAbsoluteScrollbarPosition.y,
                0.0f,
                this.ScrollableDistance.y
            );
    }

    #region Small API for common scrolling use-cases (ie. scrollbar buttons)
    /// <summary>
    /// Adds a fraction to the current fraction and rescales: distance 400, offset 100 (0.25) and an
    /// amount of 0.1 give 0.35 × 400 = 140 pixels.
    /// </summary>
    public void Scroll(Vector2 scrollAmount)
    {
        SetScrollbarPosition(scrollAmount + CurrentScrollbarPosition);
    }

    /// <summary>
    /// Goes through the relative horizontal setter, so the vertical offset is kept only if that
    /// axis can scroll.
    /// </summary>
    public void ScrollHorizontal(float scrollAmount)
    {
        SetHorizontalScrollbarPosition(scrollAmount + CurrentScrollbarPosition.x);
    }

    public void ScrollVertical(float scrollAmount)
    {
        SetVerticalScrollbarPosition(scrollAmount + CurrentScrollbarPosition.y);
    }

    /// <summary>
    /// Adds pixels directly and skips the CanScroll checks; the digit selector uses this for
    /// dragging, the wheel, inertia and snapping.
    /// </summary>
    public void ScrollAbsolute(Vector2 scrollAmount)
    {
        SetAbsoluteScrollbarPosition(scrollAmount + CurrentAbsoluteScrollbarPosition);
    }

    public void ScrollAbsoluteHorizontal(float scrollAmount)
    {
        // Routed through SetAbsoluteHorizontalScrollbarPosition, so the vertical axis is zeroed if
        // it cannot scroll.
        SetAbsoluteHorizontalScrollbarPosition(scrollAmount + CurrentAbsoluteScrollbarPosition.x);
    }

    public void ScrollAbsoluteVertical(float scrollAmount)
    {
        SetAbsoluteVerticalScrollbarPosition(scrollAmount + CurrentAbsoluteScrollbarPosition.y);
    }
    #endregion
}
