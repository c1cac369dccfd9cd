/*
 * Runs a scrollable region in Unity's immediate-mode GUI that moves its content by mouse wheel, by
 * mouse or touch drag with inertia and rubber-banding, by dragging its scrollbars, and by timed
 * animated scrolls to a target. Update advances motion by Time.deltaTime and measures mouse
 * movement against the previous call, so it runs once per frame; Draw runs in the GUI pass,
 * renders content and scrollbars, and on Repaint records the view rect in screen coordinates.
 * Scroll position, bounds and content size live in the ScrollableConrol; this class keeps the
 * HasTouch, IsScrolling and IsScrollingToOffset flags, the per-frame velocity and the blend
 * progress that decide which update step moves it. The content size is whatever the draw callback
 * last returned, so Update works with sizes from the previous GUI pass.
 */
using UnityEngine;

/// <summary>
/// Has no base class, so nothing calls it on its own: the owner calls Update every frame and Draw
/// from its GUI code, in that order of responsibility.
/// </summary>
public class TouchScrollView
{
    // Callback for drawing the ScrollView's contents
    public delegate Vector2 DrawScrollViewContent(Rect area);

    /// <summary>
    /// Chooses the easing for animated scrolls; GetBlendStrategy maps each value to a blend
    /// strategy object, and any other value falls back to FAST_TO_SLOW.
    /// </summary>
    public enum ScrollBlendType
    {
        LINEAR,
        FAST_TO_SLOW,
        SMOOTH
    }

    public enum ScrollViewAnchor
    {
        BEGIN,
        CENTER,
        END
    }

    // Scroll behaviour properties
    private bool allowMouseWheelScrolling = true;
    private bool allowDragging = true;
    private bool allowInertia = true;
    private bool allowScrollbarDragging = false;
    private bool scrollbarOverlappingContent = true; // if true, scrollbars are not appended outside internal rect
    private bool allowScrollOutsideBounds = true; // if true, we'll allow the content to be clamped outside the scrollable region

    // Outside bounds behaviour properties
    private bool enableOutsideBoundsCorrection = true; // if true, we'll attempt to snap back to the bounds when scrollr outside them
    private bool enableRubberBanding = true; // if true, we'll slow movement down when scrolling outside bounds

    // General scroll behaviour state
    private bool hasTouch;
    /// <summary>
    /// True while content is moving under a drag that has passed the dead area, under inertia, or
    /// at the start of an animated scroll; setting it to true cancels any running animated scroll.
    /// </summary>
    private bool isScrolling;
    /// <summary>
    /// True while UpdateScrollBlendToOffset drives the position; while set, the out-of-bounds
    /// correction does not start a new animation.
    /// </summary>
    private bool isScrollingToOffset;
    /// <summary>
    /// Set in Draw when the scrollbar's RepeatButton is pressed and kept true until the mouse
    /// button is released in UpdateDragging, so a drag that slides off the bar keeps driving the
    /// bar.
    /// </summary>
    private bool isHorizontalScrollbarSelected = false;
    private bool isVerticalScrollbarSelected = false;

    // Animated scroll behaviour properties
    private Vector2BlendStrategy scrollBlendStrategy;
    /// <summary>
    /// Runs from 0 to 1 and is fed to the blend strategy; it grows by Time.deltaTime /
    /// scrollBlendTime each frame.
    /// </summary>
    private float scrollBlendCurrentProgress;
    private float scrollBlendTime;

    // Dragging behaviour state
    private int mouseButtonID;
    /// <summary>
    /// Screen-space position where the current press began; the dead-area test measures distance
    /// from here, not from the previous frame.
    /// </summary>
    private Vector3 mouseDownPosition = Vector3.zero;
    private Vector3 prevMousePosition = Vector3.zero; // Mouse position during the previous Update event
    /// <summary>
    /// Defaults to 0, so on release any axis that can scroll passes the |velocity| &gt;= 0 test and
    /// the drag velocity is handed to inertia; inertia then stops it if it is at or below
    /// InertiaMinimumSpeed.
    /// </summary>
    private float minScrollVelocityBeforeInertia;
    /// <summary>
    /// Measured in pixels per frame, not per second: a drag stores that frame's mouse delta here
    /// and UpdateInertia applies it once per frame while scaling it down.
    /// </summary>
    private Vector2 currentScrollVelocity = Vector2.zero;

    //CScrollView that allows for listening to mouse and touch events and moving container
    private ScrollableConrol scrollableControl;

    // Scrollbar style behaviour properties and state


    private Vector2 scrollbarLengths = Vector2.zero; // Scrollbars lengths in pixels
    /// <summary>
    /// With a screen 800 pixels tall this gives 10 pixel thick scrollbars, a 4 pixel margin and a
    /// 40 pixel minimum bar length.
    /// </summary>
    private float scrollbarSizeFract = 0.0125f; // Scrollbars width/height fraction of total screen height
    private float scrollBarMarginFract = 0.005f; // Scrollbars left and right offset fraction of total screen height
    private float minScollbarLengthFract = 0.05f; // A scrollbar's width/height cannot be below this fraction of total screen height
    private bool shouldFadeScrollbar = true; // If true, scrollbars will fade out after use
    /// <summary>
    /// When true the scrollbars are drawn with alpha 0, and because selection requires alpha above
    /// 0 they also cannot be grabbed.
    /// </summary>
    private bool shouldHideScrollbar;
    private float scrollFadeTime = 1f; // How long, in seconds, it takes for scrollbars to fade out if shouldFadeScrollbar is true

    // Mouse wheel scrolling properties
    private float scrollwheelAbsoluteScrollDistance = 250f; // Scroll distance for a single direction of the mouse is 250

    // Drag scrolling properties
    private float dragScrollingDeadAreaFract = 0.025f; // Moving your cursor/finger in a region of 2.5% of the scrollable view height is considered a 'dead area'

    // Inertia properties
    private float inertiaDeceleration = 0.005f; // Get this close to 1 for ice, get this close to 0 for syrup.
    private float inertiaMinimumSpeed = 1f; // Scroll until we reach speeds slower than this threshold, then stop. Set to 0 for infinitely long inertia.
    private float inertiaMaximumSpeed = 5f; // Scroll no faster than this, in screens per second

    // Properties for scrolling outside of the bounds of our scroll area
    private float correctionScrollTime = 0.5f; // How long, in seconds, it should take for the scroll view to adjust itself until its inside bounds
    /// <summary>
    /// Multiplies the inertia base while outside the bounds and is divided by the squared distance
    /// outside, so the further out the content is, the smaller the base and the faster velocity
    /// dies.
    /// </summary>
    private float outsideBoundsInertiaDecelerationFactor = 0.005f;
    /// <summary>
    /// Relative distance outside the bounds at which dragging stops moving the content entirely;
    /// CalculateDragFriction scales drag by the square of how much of this distance is left.
    /// </summary>
    private float outsideBoundsDragResistanceFactor = 0.5f;

    /// <summary>
    /// Only the allowed axes are passed on; every other setting keeps its field default until set
    /// through the properties.
    /// </summary>
    public TouchScrollView(bool allowHorizontalScrolling, bool allowVerticalScrolling)
    {
        scrollableControl = new ScrollableConrol(allowHorizontalScrolling, allowVerticalScrolling);
    }

    #region Properties

    // Scroll Behaviour properties
    public bool AllowHorizontalScrolling
    {
        set
        {
            scrollableControl.AllowHorizontalScrolling = value;
        }
        get
        {
            return scrollableControl.AllowHorizontalScrolling;
        }
    }

    public bool AllowVerticalScrolling
    {
        set
        {
            scrollableControl.AllowVerticalScrolling = value;
        }
        get
        {
            return scrollableControl.AllowVerticalScrolling;
        }
    }

    public bool AllowMouseWheelScrolling
    {
        set
        {
            allowMouseWheelScrolling = value;
        }
        get
        {
            return allowMouseWheelScrolling;
        }
    }

    public bool AllowDragging
    {
        set
        {
            allowDragging = value;
        }
        get
        {
            return allowDragging;
        }
    }

    public bool AllowInertia
    {
        set
        {
            allowInertia = value;
        }
        get
        {
            return allowInertia;
        }
    }

    public bool AllowScrollbarDragging
    {
        set
        {
            allowScrollbarDragging = value;
        }
        get
        {
            return allowScrollbarDragging;
        }
    }

    public bool ScrollbarOverlappingContent
    {
        set
        {
            scrollbarOverlappingContent = value;
        }
        get
        {
            return scrollbarOverlappingContent;
        }
    }

    public bool AllowScrollOutsideBounds
    {
        set
        {
            allowScrollOutsideBounds = value;
            // The control clamps its own position only when going outside the bounds is not
            // allowed, so the two flags are kept as opposites here.
            scrollableControl.AutoClampScrolling = !value;
        }
        get
        {
            return allowScrollOutsideBounds;
        }
    }

    // Outside bounds behaviour properties
    public bool EnableOutsideBoundsCorrection
    {
        set
        {
            enableOutsideBoundsCorrection = value;
        }
        get
        {
            return enableOutsideBoundsCorrection;
        }
    }

    public bool EnableRubberBanding
    {
        set
        {
            enableRubberBanding = value;
        }
        get
        {
            return enableRubberBanding;
        }
    }

    // General scroll behaviour state
    public bool HasTouch
    {
        get
        {
            return hasTouch;
        }
        // Starting a touch cancels any animated scroll so the finger takes over from wherever the
        // animation had reached.
        protected set
        {
            hasTouch = value;
            if (hasTouch)
            {
                StopAdjusting();
            }
        }
    }

    public bool IsDragging
    {
        get
        {
            // True only when the pointer is held and the drag has passed the dead area (or inertia
            // or an animation is already running under the touch).
            return HasTouch && IsScrolling;
        }
    }

    public bool IsScrolling
    {
        get
        {
            return isScrolling;
        }
        protected set
        {
            isScrolling = value;
            // Because this calls StopAdjusting, any code that starts an animated scroll has to set
            // IsScrolling before setting IsScrollingToOffset, or the new animation would be
            // cancelled at once.
            if (isScrolling)
            {
                StopAdjusting();
            }
        }
    }

    public bool IsScrollingToOffset
    {
        get
        {
            return isScrollingToOffset;
        }
        protected set
        {
            isScrollingToOffset = value;
        }
    }

    public bool IsMouseOver
    {
        get
        {
            // Input.mousePosition has its origin at the bottom left while ScrollViewRect is stored
            // with a top-left origin, so y is flipped with Screen.height before the test.
            return scrollableControl.ScrollViewRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }
    }

    public Vector2 CurrentScrollingOffset
    {
        get
        {
            // Draw uses this value as a fraction of the scrollable range when placing the
            // scrollbars.
            return scrollableControl.CurrentScrollbarPosition;
        }
    }

    public Vector2 CurrentAbsoluteScrollingOffset
    {
        get
        {
            return scrollableControl.CurrentAbsoluteScrollbarPosition;
        }
    }

    public bool IsAtScrollHorizontalBegin
    {
        get
        {
            return scrollableControl.IsAtScrollHorizontalBegin;
        }
    }

    public bool IsAtScrollHorizontalEnd
    {
        get
        {
            return scrollableControl.IsAtScrollHorizontalEnd;
        }
    }

    public bool IsAtScrollVerticalBegin
    {
        get
        {
            return scrollableControl.IsAtScrollVerticalBegin;
        }
    }

    public bool IsAtScrollVerticalEnd
    {
        get
        {
            return scrollableControl.IsAtScrollVerticalEnd;
        }
    }

    // Scrollbar style behaviour properties
    public float ScrollbarSizeFract
    {
        set
        {
            scrollbarSizeFract = value;
        }
        get
        {
            return scrollbarSizeFract;
        }
    }

    public float ScrollBarMarginFract
    {
        set
        {
            scrollBarMarginFract = value;
        }
        get
        {
            return scrollBarMarginFract;
        }
    }

    public float MinScollbarLengthFract
    {
        set
        {
            minScollbarLengthFract = value;
        }
        get
        {
            return minScollbarLengthFract;
        }
    }

    public bool ShouldFadeScrollbar
    {
        set
        {
            shouldFadeScrollbar = value;
        }
        get
        {
            return shouldFadeScrollbar;
        }
    }

    public bool ShouldHideScrollbar
    {
        set
        {
            shouldHideScrollbar = value;
        }
        get
        {
            return shouldHideScrollbar;
        }
    }

    public float ScrollFadeTime
    {
        set
        {
            scrollFadeTime = value;
        }
        get
        {
            return scrollFadeTime;
        }
    }

    public float ScrollwheelAbsoluteScrollDistance
    {
        set
        {
            scrollwheelAbsoluteScrollDistance = value;
        }
        get
        {
            return scrollwheelAbsoluteScrollDistance;
        }
    }

    public int MouseButtonID
    {
        set
        {
            mouseButtonID = value;
        }
        get
        {
            return mouseButtonID;
        }
    }

    public float DragScrollingDeadAreaFract
    {
        set
        {
            dragScrollingDeadAreaFract = value;
        }
        get
        {
            return dragScrollingDeadAreaFract;
        }
    }

    public float MinScrollVelocityBeforeInertia
    {
        set
        {
            minScrollVelocityBeforeInertia = value;
        }
        get
        {
            return minScrollVelocityBeforeInertia;
        }
    }

    public float InertiaDeceleration
    {
        set
        {
            inertiaDeceleration = value;
        }
        get
        {
            return inertiaDeceleration;
        }
    }

    public float InertiaMinimumSpeed
    {
        set
        {
            inertiaMinimumSpeed = value;
        }
        get
        {
            return inertiaMinimumSpeed;
        }
    }

    public float InertiaMaximumSpeed
    {
        set
        {
            inertiaMaximumSpeed = value;
        }
        get
        {
            return inertiaMaximumSpeed;
        }
    }

    public float CorrectionScrollTime
    {
        set
        {
            correctionScrollTime = value;
        }
        get
        {
            return correctionScrollTime;
        }
    }

    public float OutsideBoundsInertiaDecelerationFactor
    {
        set
        {
            outsideBoundsInertiaDecelerationFactor = value;
        }
        get
        {
            return outsideBoundsInertiaDecelerationFactor;
        }
    }

    public float OutsideBoundsDragResistanceFactor
    {
        set
        {
            // Negative values are raised to 0; a factor of 0 makes CalculateDragFriction zero any
            // drag on an axis that is outside the bounds.
            outsideBoundsDragResistanceFactor = Mathf.Max(0, value);
        }
        get
        {
            return outsideBoundsDragResistanceFactor;
        }
    }
    #endregion

    #region Methods
    public void SetHorizontalScrollbarPosition(float scrollbarPosition)
    {
        // Stopping first clears velocity and any animation, otherwise the next Update would move
        // the content away from the position set here.
        StopScrolling();
        scrollableControl.SetHorizontalScrollbarPosition(scrollbarPosition);
    }

    public void SetVerticalScrollbarPosition(float scrollbarPosition)
    {
        StopScrolling();
        scrollableControl.SetVerticalScrollbarPosition(scrollbarPosition);
    }

    public void SetScrollbarPosition(Vector2 scrollbarPosition)
    {
        StopScrolling();
        scrollableControl.SetScrollbarPosition(scrollbarPosition);
    }

    public void SetAbsoluteHorizontalScrollbarPosition(float absolutePosition)
    {
        // Only an animated scroll is cancelled here; velocity is left as it is, so inertia still
        // running keeps moving from the new position.
        StopAdjusting();
        scrollableControl.SetAbsoluteHorizontalScrollbarPosition(absolutePosition);
    }

    public void SetAbsoluteVerticalScrollbarPosition(float absolutePosition)
    {
        StopScrolling();
        scrollableControl.SetAbsoluteVerticalScrollbarPosition(absolutePosition);
    }

    public void SetAbsoluteScrollbarPosition(Vector2 absolutePosition)
    {
        StopScrolling();
        scrollableControl.SetAbsoluteScrollbarPosition(absolutePosition);
    }

    public void Scroll(Vector2 scrollAmount)
    {
        // Adds to the current position without stopping inertia or an animation, which keep
        // running on top of this shift.
        scrollableControl.Scroll(scrollAmount);
    }

    public void ScrollAbsolute(Vector2 scrollAmount)
    {
        scrollableControl.ScrollAbsolute(scrollAmount);
    }

    public void ClampScrollView()
    {
        // Motion is stopped before clamping so inertia or a blend cannot carry the content back
        // outside on the next frame.
        StopScrolling();
        scrollableControl.ClampScrollbarPosition();
    }

    public void ScrollToFitArea(Rect relativeContentToFit, ScrollBlendType scrollBlendType, float scrollTime = 0.5f)
    {
        // Converts fractions of the content size to pixels: with content 2000 by 1600, a rect of
        // (0.5, 0.25, 0.1, 0.1) becomes (1000, 400, 200, 160).
        Rect rect = new Rect(relativeContentToFit.x * scrollableControl.ScrollViewContentSize.x,
                           relativeContentToFit.y * scrollableControl.ScrollViewContentSize.y,
                           relativeContentToFit.width * scrollableControl.ScrollViewContentSize.x,
                           relativeContentToFit.height * scrollableControl.ScrollViewContentSize.y);
        ScrollToFitAreaAbsolute(rect, scrollBlendType, scrollTime);
    }

    public void ScrollToFitAreaAbsolute(Rect contentToFit, ScrollBlendType scrollBlendType, float scrollTime = 0.5f)
    {
        // A rect with negative width is turned into the same area with positive width: x 100,
        // width -40 becomes x 60, width 40.
        if (contentToFit.width < 0)
        {
            contentToFit.x += contentToFit.width;
            contentToFit.width = -contentToFit.width;
        }

        if (contentToFit.height < 0)
        {
            contentToFit.y += contentToFit.height;
            contentToFit.height = -contentToFit.height;
        }

        Vector2 offset = new Vector2();
        Vector2 viewOffset = new Vector2();

        // Each axis picks the smallest move: an area larger than the view is aligned at its start,
        // one that begins before the visible part is aligned to the view's start edge, one that
        // ends past the visible part is aligned to the view's end edge, and one already inside
        // keeps the current position.
        if (contentToFit.width > scrollableControl.ScrollViewRect.width)
        {
            viewOffset.x = 0;
            offset.x = contentToFit.x;
        }
        else if ((contentToFit.x - scrollableControl.CurrentAbsoluteScrollbarPosition.x) < 0)
        {
            offset.x = contentToFit.x;
            viewOffset.x = 0;
        }
        else if (contentToFit.xMax > scrollableControl.ScrollViewRect.width + scrollableControl.CurrentAbsoluteScrollbarPosition.x)
        {
            // Anchoring the area's end at relative view offset 1 puts it on the right edge: view
            // width 400, scroll 200, area ending at 650 gives a scroll target of 650 - 400 = 250.
            offset.x = contentToFit.xMax;
            viewOffset.x = 1;
        }
        else
        {
            // The area is already fully visible on this axis, so the target equals the current
            // position and this axis does not move.
            offset.x = scrollableControl.CurrentAbsoluteScrollbarPosition.x;
            viewOffset.x = 0;
        }

        // Same choice as for x, using heights and the vertical scroll position.
        if (contentToFit.height > scrollableControl.ScrollViewRect.height)
        {
            viewOffset.y = 0;
            offset.y = contentToFit.y;
        }
        else if ((contentToFit.y - scrollableControl.CurrentAbsoluteScrollbarPosition.y) < 0)
        {
            offset.y = contentToFit.y;
            viewOffset.y = 0;
        }
        else if (contentToFit.yMax > scrollableControl.ScrollViewRect.height + scrollableControl.CurrentAbsoluteScrollbarPosition.y)
        {
            offset.y = contentToFit.yMax;
            viewOffset.y = 1;
        }
        else
        {
            offset.y = scrollableControl.CurrentAbsoluteScrollbarPosition.y;
            viewOffset.y = 0;
        }

        // The blend type and time are passed through unchanged, so a time of 0 or less jumps
        // immediately.
        ScrollToSpecificOffsetAbsolute(offset, viewOffset, scrollBlendType, scrollTime);
    }

    public void ScrollToSpecificOffset(Vector2 relativeContentOffset, Vector2 relativeViewOffset, ScrollBlendType scrollBlendType, float scrollTime = 0.5f)
    {
        // Only the content point is relative; the view offset stays a 0..1 fraction and is
        // converted in ScrollToSpecificOffsetAbsolute.
        Vector2 contentOffset = new Vector2(relativeContentOffset.x * scrollableControl.ScrollViewContentSize.x,
                                          relativeContentOffset.y * scrollableControl.ScrollViewContentSize.y);
        ScrollToSpecificOffsetAbsolute(contentOffset, relativeViewOffset, scrollBlendType, scrollTime);
    }

    public void ScrollToSpecificOffsetAbsolute(Vector2 contentOffset, Vector2 relativeViewOffset, ScrollBlendType scrollBlendType, float scrollTime = 0.5f)
    {
        // The clamp limits the content point to the content size before the view offset is
        // subtracted.
        if (!AllowScrollOutsideBounds)
        {
            contentOffset.x = Mathf.Clamp(contentOffset.x, 0, scrollableControl.ScrollViewContentSize.x);
            contentOffset.y = Mathf.Clamp(contentOffset.y, 0, scrollableControl.ScrollViewContentSize.y);
        }

        relativeViewOffset.x = Mathf.Clamp(relativeViewOffset.x, 0, 1);
        relativeViewOffset.y = Mathf.Clamp(relativeViewOffset.y, 0, 1);

        // The view offset places the content point inside the view: 0 puts it at the start edge, 1
        // at the end edge.
        Vector2 viewOffset = new Vector2(relativeViewOffset.x * scrollableControl.ScrollViewRect.width,
                                       relativeViewOffset.y * scrollableControl.ScrollViewRect.height);


        // Example: content point y 1000, relative view offset 1 and view height 400 give a scroll
        // target of 600, so content y 1000 lands at the view's bottom edge.
        Vector2 blendToValue = contentOffset - viewOffset;
        // An axis that is disabled or has nothing to scroll keeps its current position instead of
        // taking the computed target.
        if (!AllowVerticalScrolling || !scrollableControl.CanScrollVertically)
        {
            blendToValue.y = scrollableControl.CurrentAbsoluteScrollbarPosition.y;
        }

        if (!AllowHorizontalScrolling || !scrollableControl.CanScrollHorizontally)
        {
            blendToValue.x = scrollableControl.CurrentAbsoluteScrollbarPosition.x;
        }

        // Clears velocity and any previous animation so the new target starts from a standing
        // state.
        StopScrolling();

        // A time of zero or less avoids dividing by zero in UpdateScrollBlendToOffset and sets the
        // target at once.
        if (scrollTime <= 0.00f)
        {
            scrollableControl.SetAbsoluteScrollbarPosition(blendToValue);
        }
        else
        {
            scrollBlendStrategy = GetBlendStrategy(scrollBlendType);
            // The start point is captured now, so the animation runs from where the content is at
            // this call, not where it is when Update first runs.
            scrollBlendStrategy.FromValue = scrollableControl.CurrentAbsoluteScrollbarPosition;
            scrollBlendStrategy.ToValue = blendToValue;

            scrollBlendCurrentProgress = 0.0f;
            scrollBlendTime = scrollTime;

            // IsScrolling is set before IsScrollingToOffset because its setter calls
            // StopAdjusting, which would clear a flag set earlier.
            IsScrolling = true;
            IsScrollingToOffset = true;
        }
    }

    public void StopScrolling()
    {
        // Zeroing velocity ends inertia; clearing both flags ends an animated scroll and lets the
        // out-of-bounds correction run again.
        currentScrollVelocity = Vector2.zero;
        IsScrollingToOffset = false;
        IsScrolling = false;
    }

    public void Update()
    {
        // Order matters: input first sets velocity or flags, inertia then moves with that
        // velocity, the correction may start an animation, and the blend step applies it in the
        // same frame.
        UpdateScrollwheel();
        UpdateDragging();
        UpdateInertia();
        UpdateCorrectionToContentBounds();
        UpdateScrollBlendToOffset();

        // Store this frame's mouse position for future calculations
        prevMousePosition = Input.mousePosition;
    }

    public void Draw(Rect scrollViewArea, DrawScrollViewContent callback, GUIStyle horizontalScrollbarStyle, GUIStyle verticalScrollbarStyle, GUIStyle overlayStyle = null, GUIStyle backgroundStyle = null)
    {
        // Scrollbar thickness and margin scale with screen height, for example 10 and 4 pixels on
        // an 800 pixel tall screen.
        float scrollbarSize = scrollbarSizeFract * Screen.height;
        float scrollbarMargin = scrollBarMarginFract * Screen.height;

        // During Repaint we calculate the total scroll view width/height
        if (Event.current.type == EventType.Repaint)
        {
            // Convert from GUI space to Screen space
            Vector2 scrollViewScreenPos = GUIUtility.GUIToScreenPoint(Vector2.zero);
            // Only Repaint events update the stored rect, so layout and input events in the same
            // GUI pass use the rect from the last Repaint; when scrollbars do not overlap, a strip
            // of thickness plus two margins is removed on the scrollable axis.
            scrollableControl.ScrollViewRect = new Rect(scrollViewArea.x + scrollViewScreenPos.x,
                                                      scrollViewArea.y + scrollViewScreenPos.y,
                                                      scrollViewArea.width - ((scrollableControl.AllowVerticalScrolling && !scrollbarOverlappingContent) ? scrollbarMargin * 2 + scrollbarSize : 0),
                                                      scrollViewArea.height - ((scrollableControl.AllowHorizontalScrolling && !scrollbarOverlappingContent) ? scrollbarMargin * 2 + scrollbarSize : 0));
        }

        // Restrict drawing to the inner scroll area (so scrollbars won't be drawn outside their range)
        scrollViewArea = new Rect(scrollViewArea.x,
                                scrollViewArea.y,
                                scrollableControl.ScrollViewRect.width,
                                scrollableControl.ScrollViewRect.height);

        // Draw our background, if any
        if (backgroundStyle != null)
        {
            GUI.Box(scrollViewArea, GUIContent.none, backgroundStyle);
        }

        // Restrict drawing to the main content region
        GUI.BeginGroup(scrollViewArea);
        // Draw our scroll view content
        GUI.BeginGroup(new Rect(-scrollableControl.CurrentAbsoluteScrollbarPosition.x,
                              -scrollableControl.CurrentAbsoluteScrollbarPosition.y,
                              scrollableControl.ScrollViewContentSize.x,
                              scrollableControl.ScrollViewContentSize.y));

        // The group above was sized with the previous content size; the callback's return value
        // replaces it here and is used from the next pass and by Update.
        scrollableControl.ScrollViewContentSize = callback(scrollViewArea);

        GUI.EndGroup();

        // Draw the scrollbars on top of our content
        Color oldColor = GUI.color;

        float minScrollbarLength = minScollbarLengthFract * Screen.height;
        // A bar's length is the visible fraction times the view length, at least the minimum: view
        // 400, content 1600 gives 100 pixels, and with a 40 pixel minimum a content of 8000 still
        // gives 40.
        scrollbarLengths.x = Mathf.Max(scrollViewArea.width / scrollableControl.ScrollViewContentSize.x * scrollViewArea.width, minScrollbarLength);
        scrollbarLengths.y = Mathf.Max(scrollViewArea.height / scrollableControl.ScrollViewContentSize.y * scrollViewArea.height, minScrollbarLength);

        if (scrollableControl.CanScrollHorizontally)
        {
            float horizontalScrollbarPosFrac = scrollableControl.CurrentScrollbarPosition.x;
            // The bar slides across the view length minus its own length, so a position fraction
            // of 1 puts its end at the view's end; it sits inside the bottom edge when
            // overlapping, otherwise one margin below it.
            Rect horizontalScrollbarRect = new Rect(horizontalScrollbarPosFrac * (scrollViewArea.width - scrollbarLengths.x),
                                                  scrollViewArea.height + ((scrollbarOverlappingContent) ? -scrollbarMargin - scrollbarSize : scrollbarMargin),
                                                  scrollbarLengths.x,
                                                  scrollbarSize);

            // Fading lerps alpha from 1 to 0 over scrollFadeTime seconds since this axis last
            // scrolled; Mathf.Lerp clamps its input, so alpha stays at 0 afterwards.
            GUI.color = new Color(1,1,1, (shouldHideScrollbar) ? 0 : ((shouldFadeScrollbar) ? Mathf.Lerp(1.0f, 0.0f, (Time.time - scrollableControl.LastScrollTimes.x)/scrollFadeTime) : 1.0f));
            // RepeatButton reports true while held; the bar becomes selected only if it is visible
            // and scrollbar dragging is allowed, and stays selected through the earlier value
            // until mouse up.
            isHorizontalScrollbarSelected = (GUI.RepeatButton(horizontalScrollbarRect, string.Empty, horizontalScrollbarStyle) && GUI.color.a > 0.0f && AllowScrollbarDragging) || isHorizontalScrollbarSelected;
        }
        else
        {
            isHorizontalScrollbarSelected = false;
        }

        if (scrollableControl.CanScrollVertically)
        {
            float verticalScrollbarPosFraction = scrollableControl.CurrentScrollbarPosition.y;
            Rect verticalScrollbarRect = new Rect(scrollViewArea.width + ((scrollbarOverlappingContent) ? -scrollbarMargin - scrollbarSize : scrollbarMargin),
                                                verticalScrollbarPosFraction * (scrollViewArea.height - scrollbarLengths.y),
                                                scrollbarSize,
                                                scrollbarLengths.y);

            GUI.color = new Color(1,1,1, (shouldHideScrollbar) ? 0 : ((shouldFadeScrollbar) ? Mathf.Lerp(1.0f, 0.0f, (Time.time - scrollableControl.LastScrollTimes.y)/scrollFadeTime) : 1.0f));
            isVerticalScrollbarSelected = (GUI.RepeatButton(verticalScrollbarRect, string.Empty, verticalScrollbarStyle) && GUI.color.a > 0.0f && AllowScrollbarDragging) || isVerticalScrollbarSelected;
        }
        else
        {
            isVerticalScrollbarSelected = false;
        }


        // GUI.color is global GUI state, so the value from before the scrollbars is put back for
        // whatever draws next.
        GUI.color = oldColor;

        GUI.EndGroup();

        // Draw the overlay
        if (overlayStyle != null)
        {
            GUI.Box(scrollViewArea, GUIContent.none, overlayStyle);
        }
    }

    public Rect GetViewRectFromContentRect(Rect area, bool clipToScrollView)
    {
        Vector2 offset = scrollableControl.CurrentAbsoluteScrollbarPosition;
        Rect scrollViewRect = scrollableControl.ScrollViewRect;
        // Content coordinates become view coordinates by subtracting the scroll position: area y
        // 900 with scroll 800 sits at view y 100.
        Rect viewRect = new Rect(area.x - offset.x, area.y - offset.y, area.width, area.height);

        if (!clipToScrollView)
            return viewRect;

        // Each edge is clamped to the view, so an area from view y -100 to 100 becomes 0 to 100,
        // and one entirely outside collapses to zero size on that axis.
        return Rect.MinMaxRect(Mathf.Clamp(viewRect.xMin, 0, scrollViewRect.width),
                               Mathf.Clamp(viewRect.yMin, 0, scrollViewRect.height),
                               Mathf.Clamp(viewRect.xMax, 0, scrollViewRect.width),
                               Mathf.Clamp(viewRect.yMax, 0, scrollViewRect.height));
    }

    public Rect GetScreenRectFromContentRect(Rect area, bool clipToScrollView)
    {
        Rect viewRect = GetViewRectFromContentRect(area, clipToScrollView);
        Rect scrollViewRect = scrollableControl.ScrollViewRect;

        // Adds the view's screen origin recorded in Draw, giving a top-left-origin screen rect.
        return new Rect(viewRect.x + scrollViewRect.x,
                        viewRect.y + scrollViewRect.y,
                        viewRect.width,
                        viewRect.height);
    }
    #endregion

    #region Methods: Procedure
    private void UpdateScrollwheel()
    {
        if (AllowMouseWheelScrolling && IsMouseOver)
        {
            // The wheel scrolls vertically when possible and horizontally only when vertical
            // scrolling is not possible.
            float mouseWheelScroll = Input.GetAxis("Mouse ScrollWheel");
            Vector2 scrollAmount = Vector2.zero;

            // It seems that OSX and Windows have different axis directions assigned to scrollwheels,
            // which is why we multiply by -1 here
            if (scrollableControl.CanScrollVertically)
            {
                // Each unit of wheel axis moves 250 pixels by default: an axis value of 0.1
                // scrolls 25 pixels toward the start.
                scrollAmount.y -= mouseWheelScroll * ScrollwheelAbsoluteScrollDistance;
            }
            else if (scrollableControl.CanScrollHorizontally)
            {
                scrollAmount.x -= mouseWheelScroll * ScrollwheelAbsoluteScrollDistance;
            }

            scrollableControl.ScrollAbsolute(scrollAmount);

            // Only real wheel movement cancels an animated scroll; hovering without using the
            // wheel leaves it running.
            if (scrollAmount != Vector2.zero)
                StopAdjusting();
        }
    }

    private void UpdateDragging()
    {
        // Disallow mouse dragging if we shouldn't resize
        Vector3 mouseDelta = Input.mousePosition - prevMousePosition;

        // When dragging is disabled the else branch below clears touch, scrolling and velocity
        // every frame, which also ends inertia.
        if (allowDragging)
        {
            // A press starts a touch only over the view; IsScrolling stays false until the pointer
            // leaves the dead area, so a tap never scrolls.
            if (Input.GetMouseButtonDown(mouseButtonID) && IsMouseOver)
            {
                HasTouch = true;
                IsScrolling = false;

                // Initialize dragging variables and softly kill any inertia
                currentScrollVelocity = Vector2.zero;
                mouseDownPosition = Input.mousePosition;
                StopAdjusting();
            }
            else if (Input.GetMouseButton(mouseButtonID) && HasTouch)
            {
                // The dead area is a fraction of the view height for both axes: 0.025 of a 400
                // pixel view is 10 pixels.
                float normalizedSize = dragScrollingDeadAreaFract * scrollableControl.ScrollViewRect.height;
                // Once scrolling has started the dead area is not checked again, so small
                // movements later in the same drag still move the content.
                if (IsScrolling ||
                    (Mathf.Abs(mouseDownPosition.x - Input.mousePosition.x) >= normalizedSize && scrollableControl.CanScrollHorizontally) ||
                    (Mathf.Abs(mouseDownPosition.y - Input.mousePosition.y) >= normalizedSize && scrollableControl.CanScrollVertically))
                {


                    // Identify if we should stop scrollbars from adjusting
                    this.StopAdjusting();
                    IsScrolling = true;

                    Vector2 scrollAmount = Vector2.zero;

                    if (isHorizontalScrollbarSelected)
                    {
                        // The bar's pixel movement is divided by the visible fraction to get
                        // content movement: view 400, content 1600 gives 0.25, so moving the bar
                        // 10 pixels scrolls 40.
                        scrollAmount.x = mouseDelta.x / (scrollableControl.ScrollViewRect.width / scrollableControl.ScrollViewContentSize.x);
                    }
                    else if (isVerticalScrollbarSelected)
                    {
                        // Screen y grows upward while content y grows downward, so the mouse delta
                        // is negated.
                        scrollAmount.y = -mouseDelta.y / (scrollableControl.ScrollViewRect.height / scrollableControl.ScrollViewContentSize.y);
                    }
                    else
                    {
                        // Direct dragging moves the content opposite to the pointer on x; on y the
                        // screen's upward axis already gives the opposite direction without
                        // negation.
                        if (scrollableControl.CanScrollHorizontally)
                            scrollAmount.x = -mouseDelta.x;
                        if (scrollableControl.CanScrollVertically)
                            scrollAmount.y = mouseDelta.y;
                    }


                    // If the top left of our scroll window is outside the bounds of our scroll view,
                    // add friction to reduce scroll speed the further we're outside our scroll view bounds
                    if (enableRubberBanding && scrollableControl.IsOutsideBounds)
                    {
                        // Rubber-banding only damps movement while the control reports being
                        // outside its bounds; inside them the drag moves one to one.
                        scrollAmount = CalculateDragFriction(scrollAmount);
                    }

                    // The last frame's movement is kept as velocity, so releasing the pointer
                    // hands exactly this per-frame delta to inertia.
                    currentScrollVelocity = scrollAmount;
                    scrollableControl.ScrollAbsolute(currentScrollVelocity);
                }

            }
            else if (Input.GetMouseButtonUp(mouseButtonID) && HasTouch)
            {
                // Clearing the touch lets UpdateInertia take over in this same frame if velocity
                // is kept.
                HasTouch = false;

                // Unless our mouse is at a velocity that does not trigger mouse inertia, stop the control
                if (!IsScrolling ||
                    ((!(Mathf.Abs(currentScrollVelocity.x) >= minScrollVelocityBeforeInertia) || !scrollableControl.CanScrollHorizontally)
                    && (!(Mathf.Abs(currentScrollVelocity.y) >= minScrollVelocityBeforeInertia) || !scrollableControl.CanScrollVertically))
                    )
                {
                    // Velocity is dropped if no drag took place or no scrollable axis reached
                    // MinScrollVelocityBeforeInertia; UpdateInertia then sees zero speed and
                    // clears IsScrolling.
                    currentScrollVelocity = Vector2.zero;
                }

                // Releasing ends any scrollbar grab latched in Draw.
                isHorizontalScrollbarSelected = false;
                isVerticalScrollbarSelected = false;
            }
        }
        else
        {
            HasTouch = false;
            IsScrolling = false;

            // Kill any currently active inertia
            currentScrollVelocity = Vector2.zero;
        }
    }

    private Vector2 CalculateDragFriction(Vector2 scrollDistance)
    {
        // Example with factor 0.5: at relative distance 0.1 outside, movement is scaled by ((0.5 -
        // 0.1) / 0.5)^2 = 0.64; at 0.5 or beyond it is scaled to 0.
        Vector2 offsetDistanceRelative = scrollableControl.DistanceOutsideBoundsRelative;
        if (offsetDistanceRelative.x != 0.0f)
        {
            scrollDistance.x = (OutsideBoundsDragResistanceFactor > 0.0f)
                ? (scrollDistance.x * Mathf.Pow(Mathf.Max(0.0f, OutsideBoundsDragResistanceFactor - Mathf.Abs(offsetDistanceRelative.x)) / OutsideBoundsDragResistanceFactor, 2.0f))
                : (0.0f);
        }

        if (offsetDistanceRelative.y != 0.0f)
        {
            scrollDistance.y = (OutsideBoundsDragResistanceFactor > 0.0f)
                ? (scrollDistance.y * Mathf.Pow(Mathf.Max(0.0f, OutsideBoundsDragResistanceFactor - Mathf.Abs(offsetDistanceRelative.y)) / OutsideBoundsDragResistanceFactor, 2.0f))
                : (0.0f);
        }

        return scrollDistance;
    }

    /// <summary>
    /// Runs only after release while still marked scrolling; velocity decays by a power of
    /// deltaTime so the decay per second does not depend on frame rate.
    /// </summary>
    private void UpdateInertia()
    {
        // Manipulate our scrollbars if we have any inertia
        if (IsScrolling && !HasTouch)
        {
            // if we have enough mouse velocity for inertia...
            if (allowInertia && currentScrollVelocity.magnitude > InertiaMinimumSpeed)
            {
                // The base is the fraction of velocity left after one second: 0.005 raised to 1/60
                // is about 0.915, so at 60 frames per second each frame keeps about 91.5 percent.
                Vector2 newInertiaDeceleration = new Vector2(InertiaDeceleration, InertiaDeceleration);

                if (EnableRubberBanding)
                {
                    // if we're outside the bounds of our scroll view, decelerate even quicker
                    if (scrollableControl.IsOutsideBoundsHorizontal)
                    {
                        // Example: 10 pixels outside with factor 0.005 turns the base 0.005 into
                        // 0.005 * 0.005 / 100, so velocity on that axis dies almost at once.
                        newInertiaDeceleration.x *= OutsideBoundsInertiaDecelerationFactor / Mathf.Pow(scrollableControl.DistanceOutsideBounds.x, 2.0f);
                    }

                    if (scrollableControl.IsOutsideBoundsVertical)
                    {
                        newInertiaDeceleration.y *= OutsideBoundsInertiaDecelerationFactor / Mathf.Pow(scrollableControl.DistanceOutsideBounds.y, 2.0f);
                    }
                }

                currentScrollVelocity = new Vector2(currentScrollVelocity.x * Mathf.Pow(newInertiaDeceleration.x, Time.deltaTime),
                                                    currentScrollVelocity.y * Mathf.Pow(newInertiaDeceleration.y, Time.deltaTime));

                if (InertiaMaximumSpeed > 0.0f)
                {
                    // The cap is given in view lengths per second and converted to pixels per
                    // frame: 5 times a 400 pixel view at 1/60 seconds allows about 33 pixels per
                    // frame.
                    float maxSpeedX = InertiaMaximumSpeed * scrollableControl.ScrollViewRect.width * Time.deltaTime;
                    float maxSpeedY = InertiaMaximumSpeed * scrollableControl.ScrollViewRect.height * Time.deltaTime;
                    currentScrollVelocity = new Vector2(Mathf.Clamp(currentScrollVelocity.x, -maxSpeedX, maxSpeedX),
                                                    Mathf.Clamp(currentScrollVelocity.y, -maxSpeedY, maxSpeedY));
                }

                scrollableControl.ScrollAbsolute(currentScrollVelocity);
                IsScrolling = true;
            }
            else // if we don't have any inertia, just settle
            {
                // During an animated scroll velocity is zero, so this branch clears IsScrolling on
                // the next frame; the animation itself keeps running because
                // UpdateScrollBlendToOffset checks only IsScrollingToOffset.
                currentScrollVelocity = Vector2.zero;
                IsScrolling = false;
            }
        }
    }

    /// <summary>
    /// Starts an animated return when the content rests outside its bounds, with no touch, inertia
    /// or animation in progress.
    /// </summary>
    private void UpdateCorrectionToContentBounds()
    {
        if (EnableOutsideBoundsCorrection && !HasTouch && !IsScrolling && !IsScrollingToOffset && scrollableControl.IsOutsideBounds)
        {
            Vector2 offsetDistanceOutsideBounds = scrollableControl.DistanceOutsideBounds;

            Vector2 targetOffset;
            Vector2 viewOffset;

            // Content that does not fill the view, or content past its start, is sent back to
            // offset 0 at the view's start edge.
            if (scrollableControl.ScrollableDistance.x <= 0 || offsetDistanceOutsideBounds.x < 0)
            {
                targetOffset.x = 0;
                viewOffset.x = 0;
            }
            else if (offsetDistanceOutsideBounds.x > 0)
            {
                // Content past its end is animated so the content's end lands on the view's end
                // edge (relative view offset 1).
                targetOffset.x = scrollableControl.ScrollViewContentSize.x;
                viewOffset.x = 1;
            }
            else
            {
                targetOffset.x = scrollableControl.CurrentAbsoluteScrollbarPosition.x;
                viewOffset.x = 0;
            }

            if (scrollableControl.ScrollableDistance.y <= 0 || offsetDistanceOutsideBounds.y < 0)
            {
                targetOffset.y = 0;
                viewOffset.y = 0;
            }
            else if (offsetDistanceOutsideBounds.y > 0)
            {
                targetOffset.y = scrollableControl.ScrollViewContentSize.y;
                viewOffset.y = 1;
            }
            else
            {
                targetOffset.y = scrollableControl.CurrentAbsoluteScrollbarPosition.y;
                viewOffset.y = 0;
            }

            // The correction always eases fast to slow over CorrectionScrollTime; because the call
            // sets IsScrollingToOffset, this method does not start another correction until it
            // finishes.
            ScrollToSpecificOffsetAbsolute(targetOffset, viewOffset, ScrollBlendType.FAST_TO_SLOW, CorrectionScrollTime);

        }
    }

    private void UpdateScrollBlendToOffset()
    {
        if (IsScrollingToOffset)
        {
            // The final position was already applied when progress reached 1 on the previous
            // frame, so this frame only clears the flags.
            if (scrollBlendCurrentProgress >= 1)
            {
                StopAdjusting();
            }
            else
            {
                // Example: a 0.5 second scroll at 60 frames per second advances about 0.033 per
                // frame and reaches 1 after 30 frames; progress is capped at 1 so the blend never
                // overshoots the target.
                scrollBlendCurrentProgress += Time.deltaTime / scrollBlendTime;

                if (scrollBlendCurrentProgress >= 1)
                    scrollBlendCurrentProgress = 1;

                scrollableControl.SetAbsoluteScrollbarPosition(scrollBlendStrategy.BlendValue(scrollBlendCurrentProgress));
            }
        }
    }

    /// <summary>
    /// Cancels only an animated scroll; when no animation runs it leaves IsScrolling alone, so
    /// drags and inertia are unaffected.
    /// </summary>
    private void StopAdjusting()
    {
        if (IsScrollingToOffset)
        {
            IsScrollingToOffset = false;
            IsScrolling = false;
        }

    }

    /// <summary>
    /// A new strategy object is created for each animated scroll, so From and To values set on it
    /// belong to that scroll only.
    /// </summary>
    private Vector2BlendStrategy GetBlendStrategy(ScrollBlendType scrollBlendType)
    {
        switch (scrollBlendType)
        {
            case ScrollBlendType.FAST_TO_SLOW:
                return new FastToSlowVector2BlendStrategy();
            case ScrollBlendType.LINEAR:
                return new LinearVector2BlendStrategy();
            case ScrollBlendType.SMOOTH:
                return new SmoothVector2BlendStrategy();
            default:
                return new FastToSlowVector2BlendStrategy();
        }
    }
    #endregion
}
