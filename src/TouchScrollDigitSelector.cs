/*
 * Lets the user pick an integer between a minimum and a maximum on a strip of equal cells scrolled
 * along one axis, with a ScrollableConrol tracking the offset. Update, called every frame, runs
 * inertia after release, eases the offset toward the centre of the selected cell, reads wheel and
 * drag input, and then derives the selected value from the offset. Draw runs inside OnGUI: it
 * sizes cells from the area, sets the content to TotalLength plus one viewport, and applies any
 * pending offset on a Repaint event. It also records which cells were visible, so the next Draw
 * renders only those. Setting a value queues its offset until the next Repaint.
 */
using UnityEngine;

/// <summary>
/// TouchScrollDigitSelector implements a scrollable set of numbers that the user can use to select a value.
/// The class can be used in horizontal o r in vertical manner, which only affects the displaying of the content and the scrolling axis.
/// 
/// Users can intract using the mouse drag and inertia and by scrollwheel scrolling.
/// 
/// The class stores internally a Vector3 offset which must be applied to the GUILayout after drawn the scroll area.
/// 
/// </summary>
public class TouchScrollDigitSelector
{
    //构造函数
    public TouchScrollDigitSelector(bool isVerticalScroller = true, bool invertedDigitOrder = true, bool allowMouseWheelScrolling = true, bool allowDragging = true, bool allowInertia = true)
    {
        this.isVerticalScroller = isVerticalScroller;                               //是否为垂直滚动、默认true
        // Only the chosen axis is allowed, so the setters that check CanScroll keep the other axis
        // at 0.
        this.scrollableControl = new ScrollableConrol(!isVerticalScroller, isVerticalScroller);

        this.allowMouseWheelScrolling = allowMouseWheelScrolling;                   //是否允许通过鼠标滚轮进行滚动、默认true
        this.allowDragging = allowDragging;                                         //是否允许拖曳方式进行滚动，默认true
        this.allowInertia = allowInertia;                                           //是否允许惯性滚动，默认true
        this.invertedDigitOrder = invertedDigitOrder;                               //是否开启反向取值、true

        this.allowScrolling = true;                                                 //是否允许滚动、true
        // Only queues the offset; the scroll position changes at the next Repaint inside Draw.
        this.SetToMinumValue();                                                     //设置为最小值
    }

    public bool AllowScrolling
    {
        get
        {
            return allowScrolling;
        }
        set
        {
            allowScrolling = value;
        }
    }
    
    public bool AllowMouseWheelScrolling
    {
        get
        {
            return allowMouseWheelScrolling;
        }
        set
        {
            allowMouseWheelScrolling = value;
        }
    }

    public bool AllowDragging
    {
        get
        {
            return allowDragging;
        }
        set
        {
            allowDragging = value;
        }
    }

    public bool AllowInertia
    {
        get
        {
            return allowInertia;
        }
        set
        {
            allowInertia = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is scrolling.
    /// </summary>
    public bool IsScrolling
    {
        // Stays true for one Update after scrolling ends, through prevIsScrolling.
        get
        {
            return isScrolling || prevIsScrolling;
        }
    }

    public bool IsMouseOver
    {
        get
        {
            Rect screenRect = scrollableControl.ScrollViewRect; 
   
            // Draw stores ScrollViewRect in screen coordinates, and Input.mousePosition counts y
            // from the bottom, so y is flipped to the GUI's top-left origin. Before the first Draw
            // the rect is empty.
            return screenRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }
    }

    public bool IsSnapped
    {
        get
        {
            return isSnapped;
        }
    }

    /// <summary>
    /// Pixels moved per unit of the "Mouse ScrollWheel" axis.
    /// </summary>
    public float ScrollwheelAbsoluteScrollDistance
    {
        get
        {
            return scrollwheelAbsoluteScrollDistance;
        }
        set
        {
            scrollwheelAbsoluteScrollDistance = value;
        }
    }

    public int MouseButtonID
    {
        get
        {
            return mouseButtonID;
        }
        set
        {
            mouseButtonID = value;
        }
    }

    /// <summary>
    /// The dead zone is this fraction of the viewport height on both axes: 0.025 × 400 gives 10
    /// pixels.
    /// </summary>
    public float DragScrollingDeadAreaFract
    {
        get
        {
            return dragScrollingDeadAreaFract;
        }
        set
        {
            dragScrollingDeadAreaFract = value;
        }
    }

    /// <summary>
    /// Release speed, in pixels per second, below which no inertia is started.
    /// </summary>
    public float MinScrollVelocityBeforeInertia
    {
        get
        {
            return minScrollVelocityBeforeInertia;
        }
        set
        {
            minScrollVelocityBeforeInertia = value;
        }
    }

    public float InertiaDecelerationSpeed
    {
        get
        {
            return inertiaDecelerationSpeed;
        }
        set
        {
            inertiaDecelerationSpeed = value;
        }
    }

    public float InertiaScaleFactor
    {
        get
        {
            return inertiaScaleFactor;
        }
        set
        {
            inertiaScaleFactor = value;
        }
    }

    /// <summary>
    /// Pixels per second moved while easing toward the selected cell.
    /// </summary>
    public float CorrectionSpeed
    {
        get
        {
            return correctionSpeed;
        }
        set
        {
            correctionSpeed = value;
        }
    }

    public int CurrentSelectedDigit
    {
        get
        {
            return currentDigit;
        }
    }

    public int MinimumDigit
    {
        get
        {
            return minimumDigit;
        }
        set
        {
            // Any change resets the selection to the minimum, unlike SetDigitRange, which keeps an
            // in-range value.
            if (minimumDigit != value)
            {
                minimumDigit = value;
                SetToMinumValue();
            }
        }
    }

    public int MaximumDigit
    {
        get
        {
            return maximumDigit;
        }
        set
        {
            if (maximumDigit != value)
            {
                maximumDigit = value;
                SetToMinumValue();
            }
        }
    }

    public bool InvertedDigitOrder
    {
        get
        {
            return this.invertedDigitOrder;
        }
    }
    //获取起落终点的差值
    public int TotalRange
    {
        get
        {
            return Mathf.Abs(this.maximumDigit - this.minimumDigit);
        }
    }
    //总长
    public float TotalLength
    {
        get
        {
            // One cell per value, minimum and maximum included: 0 to 9 with 40-pixel cells gives
            // 400.
            return (this.TotalRange + 1) * this.digitContentSize;
        }
    }

    /// <summary>
    /// Keeps the current value when it still lies in the new range, otherwise falls back to the
    /// minimum. Either way the offset is re-queued, because cell positions depend on the minimum.
    /// </summary>
    public void SetDigitRange(int minimumValue, int maximumValue)
    {
        if (minimumValue != minimumDigit || maximumValue != maximumDigit)
        {
            this.minimumDigit = minimumValue;
            this.maximumDigit = maximumValue;

            if (this.currentDigit > maximumValue || this.currentDigit < minimumDigit)
            {
                SetToMinumValue();
            }
            else
            {
                SetToDigitValue(currentDigit);
            }
        }
    }

    public void SetToMinumValue()
    {
        SetToDigitValue(this.minimumDigit);
    }

    public void SetToMaximumValue()
    {
        SetToDigitValue(this.maximumDigit);
    }

    /// <summary>
    /// The value is not checked against the range here; the offset follows at the next Repaint.
    /// </summary>
    public void SetToDigitValue(int digitValue)
    {
        this.currentDigit = digitValue;
        this.ReinitOffset(digitValue);
    }

    public void Update()
    {
        // Saved before anything changes isScrolling this frame, for IsScrolling.
        this.prevIsScrolling = this.isScrolling;

        // Runs only after release while scrolling; with no inertia velocity, scrolling ends at
        // once.
        if (isScrolling && !hasTouch)
        {
            if( this.allowInertia && this.currentScrollVelocity != Vector2.zero )
            {
                float timeSinceTouchUp = Time.time - this.mouseUpTime;
                // The speed drops by (deceleration × time since release) squared. With velocity
                // 1000, deceleration 50 and 0.2 s, the factor is 10, leaving 900; scaled by 0.001
                // that moves 0.9 pixels this frame. The speed reaches 0 after about 0.63 s.
                float intertiaFactor = this.inertiaDecelerationSpeed * timeSinceTouchUp;

                Vector2 inertiaMove = Vector2.zero;

                // X Calc
                if (this.scrollableControl.CanScrollHorizontally)
                {
                    inertiaMove.x = ((currentScrollVelocity.x < 0 ? -1 : 1) * Mathf.Clamp(Mathf.Abs(currentScrollVelocity.x) - intertiaFactor * intertiaFactor, 0, Mathf.Abs(currentScrollVelocity.x)));
                }

                // Y Calc
                if (this.scrollableControl.CanScrollVertically)
                {
                    // The y sign is the reverse of the x sign, because the release velocity is the
                    // negated mouse delta while dragging adds +delta.y and -delta.x. Both axes
                    // therefore keep moving the way the drag went.
                    inertiaMove.y = ((currentScrollVelocity.y < 0 ? 1 : -1) * Mathf.Clamp(Mathf.Abs(currentScrollVelocity.y) - intertiaFactor * intertiaFactor, 0, Mathf.Abs(currentScrollVelocity.y)));
                }

                if (inertiaMove == Vector2.zero)
                {
                    // Once the decayed speed is 0, the velocity is cleared, and the next Update
                    // takes the StopScrolling branch.
                    currentScrollVelocity = Vector2.zero;
                }
                else
                {
                    // Apply move
                    this.scrollableControl.ScrollAbsolute(inertiaMove * inertiaScaleFactor);
                    this.interiaMovement += inertiaMove;
                }
            }
            else
            {
                StopScrolling();
            }
        }

        // Runs before input, so a press this frame sets hasTouch only after this frame's snap
        // step.
        UpdateSnapToValue();

        if (allowScrolling)
        {
            UpdateScrollwheel();
            UpdateDragging();
        }

        // While an offset is queued, the scroll position still reflects the old value, so reading
        // it back would overwrite the value just set.
        if (!reinitOffset)
        {
            UpdateCurrentDigit();
        }

        // The visible range found by the last Draw becomes the culling window for the next Draw.
        this.minRange = cachedMinRange;
        this.maxRange = cachedMaxRange;

        // Stored last, so the next UpdateDragging measures a one-frame mouse delta.
        this.prevMousePosition = Input.mousePosition;
    }

    /// <summary>
    /// Acts only after release and until snapped. Reaching either end of the scroll range ends
    /// scrolling, and so any inertia.
    /// </summary>
    private void UpdateSnapToValue()
    {
        if(!isSnapped && !hasTouch)
        {
            //滚动已经处理到最边缘、防止上下滑动时超出视域
            if(
                (isVerticalScroller && (scrollableControl.IsAtScrollVerticalBegin || scrollableControl.IsAtScrollVerticalEnd))
                || (!isVerticalScroller && (scrollableControl.IsAtScrollHorizontalBegin || scrollableControl.IsAtScrollHorizontalEnd)))
            {
                isScrolling = false;
            }

            if(!isScrolling)
            {
                // Example without inversion: cells of 40 and offset 130 give digit index 3, target
                // 140; at speed 50 and 0.02 s frames the offset gains 1 pixel per frame.
                float targetOffset = GetOffsetForDigitValue(currentDigit);
                float currentOffset = GetCurrentOffset();

                float correction = correctionSpeed * Time.deltaTime;
                if( currentOffset < targetOffset )
                {
                    currentOffset += correction;

                    if(isVerticalScroller)
                    {
                        scrollableControl.ScrollAbsolute(new Vector2(0, correction));
                    }
                    else
                    {
                        scrollableControl.ScrollAbsolute(new Vector2(correction, 0));
                    }

                    // Once the step reaches or passes the target, the exact offset is queued
                    // through SetToDigitValue rather than using the stepped value.
                    if(currentOffset >= targetOffset)
                    {
                        SetToDigitValue(currentDigit);
                        isSnapped = true;
                    }
                }
                else
                {
                    currentOffset -= correction;

                    if(isVerticalScroller)
                    {
                        scrollableControl.ScrollAbsolute(new Vector2(0, -correction));
                    }
                    else
                    {
                        scrollableControl.ScrollAbsolute(new Vector2(-correction, 0));
                    }

                    if(currentOffset <= targetOffset)
                    {
                        SetToDigitValue(currentDigit);
                        isSnapped = true;
                    }
                }

            }
        }
    }

    // Furthermore it's good to have scrollwheel
    private void UpdateScrollwheel()
    {
        if (AllowMouseWheelScrolling && this.IsMouseOver)
        {
            // The vertical axis is tried first and horizontal only if vertical cannot scroll. The
            // value is subtracted, so a positive axis value lowers the offset.
            float scrollwheelValue = Input.GetAxis("Mouse ScrollWheel");
            Vector2 scrollVec = Vector2.zero;

            if (scrollableControl.CanScrollVertically)
            {
                scrollVec.y -= scrollwheelValue * this.ScrollwheelAbsoluteScrollDistance;
            }
            else if (scrollableControl.CanScrollHorizontally)
            {
                scrollVec.x -= scrollwheelValue * this.ScrollwheelAbsoluteScrollDistance;
            }

            // Any wheel movement clears isSnapped, so easing to the nearest cell resumes once
            // scrolling stops.
            if (scrollwheelValue != 0)
            {
                isSnapped = false;
            }

            scrollableControl.ScrollAbsolute(scrollVec);
        }
    }

    private void UpdateDragging()
    {
        // Delta since the previous Update, which stored prevMousePosition at its end.
        Vector3 mouseDelta = Input.mousePosition - this.prevMousePosition;

        if (AllowDragging)
        {
            // A press inside the view starts a touch, cancels inertia and remembers where it
            // began.
            if (Input.GetMouseButtonDown(this.mouseButtonID) && this.IsMouseOver)
            {
                this.hasTouch = true;
                this.isScrolling = false;
                this.currentScrollVelocity = Vector2.zero;

                this.mouseDownPosition = Input.mousePosition;

                this.isSnapped = false;
            }
            else if (Input.GetMouseButton(this.mouseButtonID) && this.hasTouch)
            {
                float range = dragScrollingDeadAreaFract * this.scrollableControl.ScrollViewRect.height;

                // Movement beyond the dead zone on a scrollable axis starts scrolling; after that,
                // isScrolling keeps it going regardless of distance until release. With the
                // default 0.025 and a 400-pixel view, 10 pixels are needed.
                if (this.isScrolling || ((Mathf.Abs(mouseDownPosition.x - Input.mousePosition.x) >= range && this.scrollableControl.CanScrollHorizontally) || (Mathf.Abs(mouseDownPosition.y - Input.mousePosition.y) >= range && this.scrollableControl.CanScrollVertically)))
                {
                    this.isScrolling = true;

                    Vector2 scrollVec = Vector2.zero;

                    if (this.scrollableControl.CanScrollHorizontally)
                    {
                        // Dragging right lowers the x offset, which moves the cells right, so the
                        // content follows the pointer; the y sign does the same for Input's upward
                        // y.
                        scrollVec.x = -mouseDelta.x;
                    }

                    if (this.scrollableControl.CanScrollVertically)
                    {
                        scrollVec.y = mouseDelta.y;
                    }

                    this.scrollableControl.ScrollAbsolute(scrollVec);
                }
            }
            else if (Input.GetMouseButtonUp(this.mouseButtonID) && this.hasTouch)
            {
                this.hasTouch = false;

                // Speed in pixels per second from the last frame's delta: 20 pixels in 0.02 s
                // gives 1000.
                Vector2 velocity = new Vector2(-mouseDelta.x / Time.deltaTime, -mouseDelta.y / Time.deltaTime);

                if (isScrolling)
                {
                    // Inertia needs the drag to have started scrolling and to exceed the threshold
                    // on a scrollable axis. Otherwise the velocity stays zero from the press, and
                    // the next Update stops scrolling.
                    if ((Mathf.Abs(velocity.x) >= this.minScrollVelocityBeforeInertia && this.scrollableControl.CanScrollHorizontally) || (Mathf.Abs(velocity.y) >= this.minScrollVelocityBeforeInertia && this.scrollableControl.CanScrollVertically))
                    {
                        this.currentScrollVelocity = velocity;
                    }
                }

                // Start time for the inertia decay in Update.
                this.mouseUpTime = Time.time;
                this.interiaMovement = Vector2.zero;
            }
        }
        else
        {
            // With dragging disabled, any touch, scroll or inertia is cleared every frame.
            StopScrolling();
        }
    }

    private void StopScrolling()
    {
        this.hasTouch = false;
        this.isScrolling = false;
        this.currentScrollVelocity = Vector2.zero;
    }

    /// <summary>
    /// Stopping scrolling keeps inertia from moving the view before Draw applies the queued offset.
    /// </summary>
    private void ReinitOffset(int digitValue)
    {
        this.reinitOffset = true;
        this.reinitDigit = digitValue;

        this.StopScrolling();
    }

    private float GetOffsetForDigitValue(int digitValue)
    {
        int absoluteDigit = digitValue - minimumDigit;

        // Offset to the centre of the cell. Draw places cell i at -offset + size × i + half the
        // viewport, so this offset centres the cell in the view. With inversion, 0 to 9 and cells
        // of 40, digit 9 maps to 400 - 380 = 20.
        float targetSignedOffset = digitContentSize * absoluteDigit + digitContentSize * 0.5f;

        if (this.invertedDigitOrder)
        {
            targetSignedOffset = this.TotalLength - targetSignedOffset;
        }

        return targetSignedOffset;
    }
    //获取当前滚动位置
    private float GetCurrentOffset()
    {
        float offset;
        if (isVerticalScroller)
        {
            offset = scrollableControl.CurrentAbsoluteScrollbarPosition.y;
        }
        else
        {
            offset = scrollableControl.CurrentAbsoluteScrollbarPosition.x;
        }

        return offset;
    }

    private void SetDigitContentSize(float digitContentSize)
    {
        // Called from every Draw, but acts only when the size changes; offsets scale with cell
        // size, so the current value is re-queued.
        if (digitContentSize != this.digitContentSize)
        {
            this.digitContentSize = digitContentSize;
            SetToDigitValue(this.CurrentSelectedDigit);
        }
    }

    private void SetScrollOffset(int digitValue)
    {
        float digitOffset = GetOffsetForDigitValue(digitValue);
        if (isVerticalScroller)
        {
            scrollableControl.SetAbsoluteVerticalScrollbarPosition(digitOffset);
        }
        else
        {
            scrollableControl.SetAbsoluteHorizontalScrollbarPosition(digitOffset);
        }
    }

    private void UpdateCurrentDigit()
    {
        float currentOffset = GetCurrentOffset();
        currentDigit = GetDigitForOffset(currentOffset);
    }

    private int GetDigitForOffset(float offset)
    {
        // Truncates toward zero, so a small negative offset maps to index 0. The clamp then holds
        // values beyond the last cell, or past either end, to the range. With inversion, offset 20
        // and cells of 40 give 9 - 0 = 9.
        int digit = (int)(offset / this.digitContentSize);

        if (this.invertedDigitOrder)
        {
            digit = this.maximumDigit - digit;
        }
        else
        {
            digit = this.minimumDigit + digit;
        }

        digit = Mathf.Clamp(digit, minimumDigit, maximumDigit);

        return digit;
    }

    /// <summary>
    /// Draw the specified scrollViewArea, digitSizeFract, digits, callback and callbackOverlay.
    /// </summary>
    /// <param name="scrollViewArea">Scroll view area to display the contents.</param>
    /// <param name="digitSizeFract">Digit size fract, e.g. height fraction of a single digit of the scroll area height size.</param>
    /// <param name="callback">Callback for drawing single digits.</param>
    /// <param name="callbackOverlay">Callback for drawing optional overlays over the contents.</param>
    /// <param name="backgroundStyle">Background style for the GUIStyle.</param>
    public void Draw(Rect scrollViewArea, float digitSizeFract, DrawScrollViewContent callback,DrawOverlayContent callbackOverlay, GUIStyle backgroundStyle)
    {
        // Converts to screen coordinates so IsMouseOver can test the mouse in Update, outside
        // OnGUI.
        Vector2 screenPosRelativeToOrigin = GUIUtility.GUIToScreenPoint(Vector2.zero);

        this.scrollableControl.ScrollViewRect = new Rect(scrollViewArea.x + screenPosRelativeToOrigin.x, scrollViewArea.y + screenPosRelativeToOrigin.y, scrollViewArea.width, scrollViewArea.height);
        if(isVerticalScroller)
        {
            SetDigitContentSize(digitSizeFract * scrollViewArea.height);
            // Adding one viewport makes ScrollableDistance equal TotalLength: 10 cells of 40 in a
            // 200-high view give content 600 and distance 400.
            this.scrollableControl.ScrollViewContentSize = new Vector2(scrollViewArea.width, this.TotalLength + scrollViewArea.height);
        }
        else
        {
            SetDigitContentSize(digitSizeFract * scrollViewArea.width);
            this.scrollableControl.ScrollViewContentSize = new Vector2(this.TotalLength + scrollViewArea.width, scrollViewArea.height);
        }
        

        // Applied after the size update above, so the offset uses the current cell size; it is
        // consumed on the first Repaint.
        if (reinitOffset && Event.current.type == EventType.Repaint)
        {
            SetScrollOffset(reinitDigit);
            reinitOffset = false;
            isSnapped = true;
        }

        // Sentinels, so the loop can record the first and last visible indices. If no cell is
        // visible they stay as is, and the next Draw's culling test fails for every cell.
        this.cachedMinRange = int.MaxValue;
        this.cachedMaxRange = -1;

        // draw scrolling content

        if(backgroundStyle != null)
        {
            GUILayout.BeginArea(scrollViewArea, backgroundStyle);
        }
        else
        {
            GUILayout.BeginArea(scrollViewArea);
        }
        
        for (int i = 0; i <= this.TotalRange; i++)
        {
            Rect area;
            if (isVerticalScroller)
            {
                // Offset 0 puts the top of the first cell at the middle of the view.
                area = new Rect(0, -this.scrollableControl.CurrentAbsoluteScrollbarPosition.y + digitContentSize * i + scrollViewArea.height * 0.5f, scrollViewArea.width, digitContentSize);

                if(area.y + area.height >= 0 && area.y <= scrollViewArea.height)
                {
                    cachedMinRange = Mathf.Min(i, cachedMinRange);
                    cachedMaxRange = Mathf.Max(i, cachedMaxRange);
                }
            }
            else
            {
                area = new Rect(-this.scrollableControl.CurrentAbsoluteScrollbarPosition.x + digitContentSize * i + scrollViewArea.width * 0.5f, 0, digitContentSize, scrollViewArea.height);

                if (area.x + area.width >= 0 && area.x <= scrollViewArea.width)
                {
                    cachedMinRange = Mathf.Min(i, cachedMinRange);
                    cachedMaxRange = Mathf.Max(i, cachedMaxRange);
                }
            }
            

            // Draws only the previous frame's visible indices, widened by one. Before any Update
            // copies a range both are 0, so only indices 0 and 1 pass.
            if (i >= minRange-1 && i <= maxRange+1)
            {
                int digitValue = minimumDigit + i;

                // With inversion the maximum comes first along the strip.
                if (this.invertedDigitOrder)
                {
                    digitValue = this.maximumDigit - i;
                }

                GUILayout.BeginArea(area);
                callback(area, digitValue);
                GUILayout.EndArea();
            }
        }

        GUILayout.EndArea();

        // draw overlay content
        GUILayout.BeginArea(scrollViewArea);
        // Drawn after the content in the same rectangle, so it appears on top.
        callbackOverlay(scrollViewArea);
        GUILayout.EndArea();
    }

    // Data for scrolling bounds
    private bool allowMouseWheelScrolling = false;
    private bool allowDragging = false;
    private bool allowInertia = false;
    private bool allowScrolling = false;

    private ScrollableConrol scrollableControl;

    // Data for mouse/touch scrolling
    private bool hasTouch = false;
    private Vector3 mouseDownPosition = Vector3.zero;
    private Vector3 prevMousePosition = Vector3.zero;

    // Current scrolling data
    private bool isScrolling = false;
    private bool prevIsScrolling = false;

    // Inertia data
    private float mouseUpTime = 0;
    private Vector2 currentScrollVelocity = Vector2.zero;
    private Vector2 interiaMovement = Vector2.zero;

    // Correction data
    private bool isSnapped = true;
    private int currentDigit = 0;
    private bool reinitOffset = false;
    private int reinitDigit = 0;

    // Digit area data
    private float digitContentSize = 0;
    /// <summary>
    /// Culling window read by Draw; Update copies it from the cached values that Draw wrote.
    /// </summary>
    private int minRange;
    private int cachedMinRange;
    private int maxRange;
    private int cachedMaxRange;

    private bool isVerticalScroller = true;

    // Configurable data fields
    private int minimumDigit = 0;
    private int maximumDigit = 99;
    private bool invertedDigitOrder = false;

    private float scrollwheelAbsoluteScrollDistance = 250.0f;

    private int mouseButtonID = 0;
    private float dragScrollingDeadAreaFract = 0.025f;
    private float minScrollVelocityBeforeInertia = 100;
    private float inertiaDecelerationSpeed = 50;
    private float inertiaScaleFactor = 0.001f;
    private float correctionSpeed = 50;

    public delegate void DrawOverlayContent(Rect area);
    public delegate void DrawScrollViewContent(Rect area, int digitNumber);
}
