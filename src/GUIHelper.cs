/*
 * Static IMGUI helpers for Unity: fitting text to a width, drawing GL lines with optional
 * clipping, rect arithmetic, and composite buttons that put an icon, text, a corner indicator or a
 * caption below a button. BeginGroup and EndGroup set shared static clipping state that DrawLine
 * reads, so lines drawn between them are clipped to the group's local rect with the Liang–Barsky
 * tests in the clipping region. Icon buttons come as GUILayout and explicit-Rect overloads. The
 * indicator and text-below variants first call the plain IconButton, then draw further labels on
 * or under the button's rect. The icon buttons reuse static style, content and rect objects,
 * overwriting them on each call.
 */
using UnityEngine;

public class GUIHelper {
    /* Anchor to indicate where an element should be positioned in any given area */
    public enum IndicatorAnchor {
        /// <summary>
        /// DrawIndicator centres the indicator on this corner of the area, and the offset then
        /// moves it inward.
        /// </summary>
        ANCHOR_TOPLEFT = 0,
        ANCHOR_TOPRIGHT,
        ANCHOR_BOTTOMLEFT,
        ANCHOR_BOTTOMRIGHT
    }

    /// <summary>
    /// Chooses where DrawLine stacks the extra one-pixel lines that make up its thickness: Right
    /// subtracts the segment normal, Left adds it, and Both alternates between the two.
    /// </summary>
    public enum LineExpandSide {
        Right = 0,
        Left = 1,
        Both = 2
    }

    /// <summary>
    /// Scratch objects shared by both IconButton overloads; each call sets them before use, so
    /// nothing carries over between calls.
    /// </summary>
    private static GUIContent iconButtonContent = new GUIContent();
    private static GUIStyle iconStyle = new GUIStyle();
    private static Rect iconRect = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Set by BeginGroup and cleared by EndGroup; DrawLine clips only while it is true, against
    /// clippingBounds in group-local coordinates.
    /// </summary>
    protected static bool clippingEnabled = false;
    protected static Rect clippingBounds;
    /// <summary>
    /// Created lazily by the first DrawLine call and reused afterwards.
    /// </summary>
    protected static Material lineMaterial; // 1 pixel wide lines

    #region clipping calculations
    /// <summary>
    /// One Liang–Barsky edge test on the visible parameter range [u1,u2]. When p&lt;0 the segment
    /// enters across this edge at r=q/p, which can raise u1. When p&gt;0 it leaves, which can lower
    /// u2. When p=0 it runs parallel to the edge and is kept only if q&gt;=0. The test returns
    /// false as soon as the range would be empty.
    /// </summary>
    protected static bool clip_test(float p, float q, ref float u1, ref float u2)
    {
        if (p < 0.0)
        {
            float r = q / p;
            if (r > u2) return false;
            else if (r > u1) u1 = r;
        }
        else if (p > 0.0)
        {
            float r = q / p;
            if (r < u1) return false;
            else if (r < u2) u2 = r;
        }
        else
        if (q < 0.0) return false;
        return true;
    }

    /// <summary>
    /// Clips the segment p1–p2 to bounds in place and returns false if no part lies inside.
    /// Example: bounds (0,0,10,10), p1 (-5,5) and p2 (5,5) give dx=10. The xMin test sets u1=0.5
    /// and the other tests leave the range alone, so p1 becomes (0,5) and p2 stays (5,5).
    /// </summary>
    protected static bool segment_rect_intersection(Rect bounds, ref Vector2 p1, ref Vector2 p2)
    {
        // u1 and u2 are the fractions of the segment still visible, starting as all of it.
        float u1 = 0.0F, u2 = 1.0F;
        float dx = p2.x - p1.x;
        float dy;

        // The tests are nested so that each later edge is checked only while the range is still
        // non-empty; they run in the order xMin, xMax, yMin, yMax.
        if (clip_test(-dx, p1.x - bounds.xMin, ref u1, ref u2))
        {
            if (clip_test(dx, bounds.xMax - p1.x, ref u1, ref u2))
            {
                dy = p2.y - p1.y;
                if (clip_test(-dy, p1.y - bounds.yMin, ref u1, ref u2))
                {
                    if (clip_test(dy, bounds.yMax - p1.y, ref u1, ref u2))
                    {
                        // p2 is moved before p1 because both updates are measured from the
                        // unclipped p1; moving p1 first would shift p2's base point.
                        if (u2 < 1.0)
                        {
                            p2.x = p1.x + u2 * dx;
                            p2.y = p1.y + u2 * dy;
                        }
                        if (u1 > 0.0)
                        {
                            p1.x += u1 * dx;
                            p1.y += u1 * dy;
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion



    // Shorten the text until it fits on a single line with the given style
    public static string ShortenSingleLineText(string text, float lineMaxWidth, GUIStyle style, string shortenAddition = "...")
    {
        // Guesses the prefix length from the ratio of widths, then steps one character at a time
        // toward the longest prefix that still fits lineMaxWidth with shortenAddition appended.
        // Example: a 20-character text measuring 200 with lineMaxWidth 100 gives scale 0.5, and
        // with the default addition the first guess is 10-3=7 characters.
        GUIContent measure = new GUIContent(text);
        
        float lineLength = style.CalcSize(measure).x;
        // Text that already fits is returned unchanged, without the addition.
        if (lineLength <= lineMaxWidth) {
            return text;
        }

        float scale = lineMaxWidth / lineLength;
        int numChars = Mathf.Max(0, (int)((float)text.Length * scale) - shortenAddition.Length);
        string result = text.Substring(0, numChars) + shortenAddition;
        measure.text = result;

        // Reduce the lenght of the string until it fits on a single line
        if (style.CalcSize(measure).x > lineMaxWidth) {
            Vector2 size;
            do {
                // Clamped at 0, so an ellipsis wider than the line ends with just the addition. If
                // even that does not fit, the loop stops at a zero-length prefix.
                numChars = Mathf.Max(0, numChars - 1);
                result = text.Substring(0, numChars) + shortenAddition;
                measure.text = result;
                size = style.CalcSize(measure);
            } while (size.x > lineMaxWidth && numChars > 0);
        }// Increase the length of the string until we don't fit on one line anymore
        else {
            Vector2 size;
            do {
                numChars++;
                result = text.Substring(0, numChars) + shortenAddition;
                measure.text = result;
                size = style.CalcSize(measure);
            } while (size.x < lineMaxWidth);

            // The grow loop exits on the first prefix at least lineMaxWidth wide, including an
            // exact match, so one character is taken back.
            numChars = Mathf.Max(0, numChars - 1);
            result = text.Substring(0, numChars) + shortenAddition;
        }

        return result;
    }



    // Functions that allow you to restrain the clipping to the GUI content they wrap
    public static void BeginGroup(Rect position) {
        // The bounds run from (0,0) to the group's size, so points given to DrawLine inside the
        // group are tested in the group's local coordinates.
        clippingEnabled = true;
        clippingBounds = new Rect(0, 0, position.width, position.height);
        GUI.BeginGroup(position);
    }
    public static void EndGroup() {
        GUI.EndGroup();
        // Only one level of grouping is tracked: ending any group turns clipping off and resets
        // the bounds to the full screen.
        clippingBounds = new Rect(0, 0, Screen.width, Screen.height);
        clippingEnabled = false;
    }

    // Simple one pixel 2D line drawing
    public static void DrawLine(Vector2 pointA, Vector2 pointB, float thickness = 1f, LineExpandSide lineExpandSide = LineExpandSide.Both) {
        // Clipping moves pointA and pointB onto the bounds before drawing, and a segment wholly
        // outside draws nothing.
        if (clippingEnabled) {
            if (!segment_rect_intersection(clippingBounds, ref pointA, ref pointB)) {
                return;
            }
        }
        if (!lineMaterial) {
            // The material is built from inline ShaderLab source that uses vertex colours and
            // alpha blending, with depth writes, culling and fog off. HideAndDontSave keeps the
            // material and its shader hidden and unsaved.
            lineMaterial = new Material( "Shader \"Lines/Colored Blended\" {" + "SubShader { Pass { " + "   BindChannels { Bind \"Color\",color } " + "   Blend SrcAlpha OneMinusSrcAlpha " + "   ZWrite Off Cull Off Fog { Mode Off }} } }" );
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        }
        lineMaterial.SetPass(0);
        // GL.LINES consumes vertices in pairs, so each loop iteration emits one one-pixel line,
        // and a thick line is ceil(thickness) parallel lines.
        GL.Begin(GL.LINES);
        GL.Color(GUI.color);
        Vector2 diff = (pointB - pointA);
        // This is the segment's unit normal, (dy,-dx). If the two points coincide it is the zero
        // vector, and every copy lands on the same line.
        Vector2 normalVec = new Vector2(diff.y, -diff.x).normalized;

        switch (lineExpandSide) {
            case LineExpandSide.Both:
                // i/2 is integer division, so the offsets run +0, -0, +1, -1, +2 and so on;
                // thickness 3 gives offsets 0, 0 and +1.
                for (int i = 0; i < Mathf.CeilToInt(thickness); i++) {
                    GL.Vertex(i % 2 == 0 ? pointA + normalVec * (float)(i / 2) : pointA - normalVec * (float)(i / 2));
                    GL.Vertex(i % 2 == 0 ? pointB + normalVec * (float)(i / 2) : pointB - normalVec * (float)(i / 2));
                }
                break;
            case LineExpandSide.Right:
                for (int i = 0; i < Mathf.CeilToInt(thickness); i++) {
                    GL.Vertex(pointA - normalVec * (float)i);
                    GL.Vertex(pointB - normalVec * (float)i);
                }
                break;
            case LineExpandSide.Left:
                for (int i = 0; i < Mathf.CeilToInt(thickness); i++) {
                    GL.Vertex(pointA + normalVec * (float)i);
                    GL.Vertex(pointB + normalVec * (float)i);
                }
                break;
            default:
                break;
        }
        GL.End();
    }

    /// <summary>
    /// marginFrac is the fraction of the area's size removed from each side, so each dimension
    /// shrinks by twice that amount. With relative set, the result is in the area's own
    /// coordinates; otherwise it is in the coordinates the area itself uses. Example: area
    /// (100,50,200,100) with marginFrac (0.1,0.2) gives (20,20,160,60) when relative and
    /// (120,70,160,60) when not.
    /// </summary>
    public static Rect GetAreaWithoutMargins(Rect area, Vector2 marginFrac, bool relative = true) {
        if (relative) {
            return new Rect(marginFrac.x * area.width, marginFrac.y * area.height, area.width - marginFrac.x * area.width * 2, area.height - marginFrac.y * area.height * 2);
        }
        else {
            return new Rect(area.x + marginFrac.x * area.width, area.y + marginFrac.y * area.height, area.width - marginFrac.x * area.width * 2, area.height - marginFrac.y * area.height * 2);
        }
    }

    /* Create a rect within the first rect, using fractions of the first rectangle's size */
    public static Rect GetAreaInsideArea(Rect area, Rect insideArea, bool relative = true) {
        // Every field of insideArea is a fraction of area's size. Example: area (100,50,200,100)
        // with insideArea (0.5,0.25,0.5,0.5) gives (100,25,100,50) when relative and
        // (200,75,100,50) when not.
        if (relative) {
            return new Rect(insideArea.x * area.width, insideArea.y * area.height, insideArea.width * area.width, insideArea.height * area.height);
        }
        else {
            return new Rect(area.x + insideArea.x * area.width, area.y + insideArea.y * area.height, insideArea.width * area.width, insideArea.height * area.height);
        }
    }

    /// <summary>
    /// Keeps insideArea's size and sets only its position within outsideArea. Margins apply only on
    /// the edge the alignment touches, and centred axes ignore them. Example: outside
    /// (0,0,100,100), a 20x10 inside rect and LowerRight with right and bottom margins of 5 give
    /// x=75 and y=85.
    /// </summary>
    public static Rect GetAlignedRect(Rect outsideArea, Rect insideArea, TextAnchor alignment, RectOffset margin = null) {
        Rect resultRect = new Rect(insideArea);
        // A null margin acts as zero on every side.
        margin = margin ?? new RectOffset(0, 0, 0, 0);

        switch (alignment) {
            case TextAnchor.UpperLeft: {
                    resultRect.x = outsideArea.x + margin.left;
                    resultRect.y = outsideArea.y + margin.top;
                    break;
                }
            case TextAnchor.UpperCenter: {
                    resultRect.x = outsideArea.center.x - (0.5f * insideArea.width);
                    resultRect.y = outsideArea.y + margin.top;
                    break;
                }
            case TextAnchor.UpperRight: {
                    resultRect.x = outsideArea.xMax - insideArea.width - margin.right;
                    resultRect.y = outsideArea.y + margin.top;
                    break;
                }
            case TextAnchor.MiddleLeft: {
                    resultRect.x = outsideArea.x + margin.left;
                    resultRect.y = outsideArea.center.y - (0.5f * insideArea.height);
                    break;
                }
            case TextAnchor.MiddleCenter: {
                    resultRect.x = outsideArea.center.x - (0.5f * insideArea.width);
                    resultRect.y = outsideArea.center.y - (0.5f * insideArea.height);
                    break;
                }
            case TextAnchor.MiddleRight: {
                    resultRect.x = outsideArea.xMax - insideArea.width - margin.right;
                    resultRect.y = outsideArea.center.y - (0.5f * insideArea.height);
                    break;
                }
            case TextAnchor.LowerLeft: {
                    resultRect.x = outsideArea.x + margin.left;
                    resultRect.y = outsideArea.yMax - insideArea.height - margin.bottom;
                    break;
                }
            case TextAnchor.LowerCenter: {
                    resultRect.x = outsideArea.center.x - (0.5f * insideArea.width);
                    resultRect.y = outsideArea.yMax - insideArea.height - margin.bottom;
                    break;
                }
            case TextAnchor.LowerRight: {
                    resultRect.x = outsideArea.xMax - insideArea.width - margin.right;
                    resultRect.y = outsideArea.yMax - insideArea.height - margin.bottom;
                    break;
                }
        }

        return resultRect;
    }

    /// <summary>
    /// Estimates the height of a roughly square text box. The side of a square with the same area
    /// as the single-line size, times the scale factor, is used as the wrapping width. Example: a
    /// 400x16 single line gives sqrt(6400)=80. The text's height at width 80 is returned if it is
    /// larger than 80; otherwise 80 is returned.
    /// </summary>
    public static float RectangularTextBoxSize(string text, GUIStyle style, float estimatedWrappingScaleFactor = 1f) {
        GUIContent content = new GUIContent(text);
        Vector2 textBoxSize = style.CalcSize(content);
        float estimatedWrappingHeight = Mathf.Sqrt(textBoxSize.x * textBoxSize.y) * estimatedWrappingScaleFactor;
        float textHeight = style.CalcHeight(content, estimatedWrappingHeight);
        return Mathf.Max(textHeight, estimatedWrappingHeight);
    }


    /* Basic background only + text button (the background alpha value will be taken
     * from the background color's alpha) This overload performs a GUILayout.Button call. */
    public static bool IconButton(Texture2D icon, string text, RectOffset padding, GUIStyle backgroundStyle, GUIStyle textStyle, bool isRepeatButton, params GUILayoutOption[] buttonOptions) {
        // iconButtonContent is used only to measure the text height; the text is drawn from the
        // text argument.
        iconStyle.normal.background = icon;
        iconButtonContent.text = text;

        bool rv;
        if (isRepeatButton) {
            // The button is drawn without text, only for its background and click handling, and
            // the icon and text are drawn over it afterwards. The result is GUI's click result,
            // and a RepeatButton reports true while held.
            rv = GUILayout.RepeatButton(string.Empty, backgroundStyle != null ? backgroundStyle : GUI.skin.button, buttonOptions);
        }
        else {
            rv = GUILayout.Button(string.Empty, backgroundStyle != null ? backgroundStyle : GUI.skin.button, buttonOptions);
        }
        // This must come straight after the button so that the rect is the button's. During the
        // layout pass GUILayout gives a placeholder rect, and the real rect comes on later events.
        Rect lastRect = GUILayoutUtility.GetLastRect();

        float textHeight = 0;
        GUIStyle style = textStyle != null ? textStyle : GUI.skin.label;
        // Empty or null text reserves no height for text.
        if (!string.IsNullOrEmpty(text))
            textHeight = style.CalcHeight(iconButtonContent, lastRect.width);

        // The icon is fitted, keeping its aspect ratio, into the padded area minus the text
        // height, and is centred in that space, which leaves the text's share at the bottom. A
        // null icon gives a zero-sized icon rect. padding is read directly, so it must not be
        // null.
        Vector2 calculatedTextureSize = icon == null ? Vector2.zero : CalculateTextureSize(icon, lastRect.width - padding.horizontal, lastRect.height - padding.vertical - textHeight);
        iconRect.x = lastRect.x + padding.left + ((lastRect.width - padding.horizontal) * 0.5f) - calculatedTextureSize.x * 0.5f;
        iconRect.y = lastRect.y + padding.top + ((lastRect.height - padding.vertical - textHeight) * 0.5f) - calculatedTextureSize.y * 0.5f;
        iconRect.width = calculatedTextureSize.x;
        iconRect.height = calculatedTextureSize.y;

        // The empty label draws the icon as iconStyle's background, stretched to iconRect. The
        // text label covers the whole button rect, so the text style's alignment decides where the
        // text sits.
        GUI.Label(iconRect, string.Empty, iconStyle);
        GUI.Label(lastRect, text, style);

        return rv;
    }


    /// <summary>
    /// Works like the layout overload, but uses the given area instead of the last layout rect.
    /// </summary>
    public static bool IconButton(Rect area, Texture2D icon, string text, RectOffset padding, GUIStyle backgroundStyle, GUIStyle textStyle, bool isRepeatButton) {
        iconStyle.normal.background = icon;
        iconButtonContent.text = text;

        bool rv;
        if (isRepeatButton) {
            rv = GUI.RepeatButton(area, string.Empty, backgroundStyle != null ? backgroundStyle : GUI.skin.button);
        }
        else {
            rv = GUI.Button(area, string.Empty, backgroundStyle != null ? backgroundStyle : GUI.skin.button);
        }

        float textHeight = 0;
        GUIStyle style = textStyle != null ? textStyle : GUI.skin.label;
        if (!string.IsNullOrEmpty(text))
            textHeight = style.CalcHeight(iconButtonContent, area.width);

        Vector2 calculatedTextureSize = icon == null ? Vector2.zero : CalculateTextureSize(icon, area.width - padding.horizontal, area.height - padding.vertical - textHeight);
        iconRect.x = area.x + padding.left + ((area.width - padding.horizontal) * 0.5f) - calculatedTextureSize.x * 0.5f;
        iconRect.y = area.y + padding.top + ((area.height - padding.vertical - textHeight) * 0.5f) - calculatedTextureSize.y * 0.5f;
        iconRect.width = calculatedTextureSize.x;
        iconRect.height = calculatedTextureSize.y;

        GUI.Label(iconRect, string.Empty, iconStyle);
        GUI.Label(area, text, style);

        return rv;
    }



    /// <summary>
    /// The indicator is drawn after the button so it appears on top. GetLastRect still returns the
    /// button's rect because IconButton's trailing labels are not layout calls.
    /// </summary>
    public static bool IconIndicatorButton(Texture2D icon, string text, RectOffset padding, GUIStyle backgroundStyle, GUIStyle textStyle, GUIStyle indicatorStyle, IndicatorAnchor indicatorAnchor, Vector2 indicatorSizeFract, Vector2 indicatorOffsetFract, string indicatorText, bool isRepeatButton, params GUILayoutOption[] buttonOptions) {
        bool rv = IconButton(icon, text, padding, backgroundStyle, textStyle, isRepeatButton, buttonOptions);
        Rect lastRect = GUILayoutUtility.GetLastRect();
        DrawIndicator(lastRect, indicatorStyle, indicatorAnchor, indicatorSizeFract, indicatorOffsetFract, indicatorText);
        return rv;
    }
    /// <summary>
    /// The indicator is positioned on the same area as the button.
    /// </summary>
    public static bool IconIndicatorButton(Rect area, Texture2D icon, string text, RectOffset padding, GUIStyle backgroundStyle, GUIStyle textStyle, GUIStyle indicatorStyle, IndicatorAnchor indicatorAnchor, Vector2 indicatorSizeFract, Vector2 indicatorOffsetFract, string indicatorText, bool isRepeatButton) {
        bool rv = IconButton(area, icon, text, padding, backgroundStyle, textStyle, isRepeatButton);
        DrawIndicator(area, indicatorStyle, indicatorAnchor, indicatorSizeFract, indicatorOffsetFract, indicatorText);
        return rv;
    }



    public static bool IconButtonTextBelow(Vector2 buttonSize, Texture2D icon, string text, RectOffset padding, GUIStyle backgroundStyle, GUIStyle textStyle, bool isRepeatButton, float textOffset, float textAreaWidth = 0, float textAreaHeight = 0) {
        float areaWidth = Mathf.Max(buttonSize.x, textAreaWidth);
        // The column is as wide as the wider of the button and the requested text width. Without a
        // positive textAreaHeight, the text's height at that width is measured, which needs a
        // non-null textStyle.
        float areaHeight = textAreaHeight > 0 ? textAreaHeight : textStyle.CalcHeight(new GUIContent(text), areaWidth);

        // The column holds the button centred by flexible space on both sides, then a gap of
        // textOffset, then a label row areaHeight tall.
        GUILayout.BeginVertical(GUILayout.Width(areaWidth));

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // The button gets no text, so none of its padded area is reserved for text and the icon
        // can fill it.
        bool rv = IconButton(icon, string.Empty, padding, backgroundStyle, null, isRepeatButton, GUILayout.Width(buttonSize.x), GUILayout.Height(buttonSize.y));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(textOffset);

        GUILayout.BeginHorizontal(GUILayout.Height(areaHeight));
        GUILayout.FlexibleSpace();
        GUILayout.Label(text, textStyle, GUILayout.Width(areaWidth));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();

        return rv;
    }

    public static bool IconIndicatorButtonTextBelow(Vector2 buttonSize, Texture2D icon, string text, RectOffset padding, GUIStyle backgroundStyle, GUIStyle textStyle, GUIStyle indicatorStyle, IndicatorAnchor indicatorAnchor, Vector2 indicatorSizeFract, Vector2 indicatorOffsetFract, string indicatorText, bool isRepeatButton, float textOffset, float textAreaWidth = 0, float textAreaHeight = 0) {
        float areaWidth = Mathf.Max(buttonSize.x, textAreaWidth);
        float areaHeight = textAreaHeight > 0 ? textAreaHeight : textStyle.CalcHeight(new GUIContent(text), areaWidth);

        GUILayout.BeginVertical(GUILayout.Width(areaWidth));

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // The indicator is placed on the button's rect, not on the whole column.
        bool rv = IconIndicatorButton(icon, string.Empty, padding, backgroundStyle, null, indicatorStyle, indicatorAnchor, indicatorSizeFract, indicatorOffsetFract, indicatorText, isRepeatButton, GUILayout.Width(buttonSize.x), GUILayout.Height(buttonSize.y));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(textOffset);

        GUILayout.BeginHorizontal(GUILayout.Height(areaHeight));
        GUILayout.FlexibleSpace();
        GUILayout.Label(text, textStyle, GUILayout.Width(areaWidth));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();

        return rv;
    }


    /* The text-below buttons placed in a given area: the button fills the area and the text is
     * centred below it, textOffset further down; textPosition gives the text's top left corner. */
    public static bool IconButtonTextBelow(Rect area, out Vector2 textPosition, Texture2D icon, string text, RectOffset padding, GUIStyle backgroundStyle, GUIStyle textStyle, bool isRepeatButton, float textOffset, float textAreaWidth = 0, float textAreaHeight = 0) {
        // No text is passed to the button, so the icon uses the whole padded area and the caption
        // is drawn below by TextBelowArea.
        bool rv = IconButton(area, icon, string.Empty, padding, backgroundStyle, null, isRepeatButton);
        textPosition = TextBelowArea(area, text, textStyle, textOffset, textAreaWidth, textAreaHeight);
        return rv;
    }

    public static bool IconIndicatorButtonTextBelow(Rect area, out Vector2 textPosition, Texture2D icon, string text, RectOffset padding, GUIStyle backgroundStyle, GUIStyle textStyle, GUIStyle indicatorStyle, IndicatorAnchor indicatorAnchor, Vector2 indicatorSizeFract, Vector2 indicatorOffsetFract, string indicatorText, bool isRepeatButton, float textOffset, float textAreaWidth = 0, float textAreaHeight = 0) {
        bool rv = IconIndicatorButton(area, icon, string.Empty, padding, backgroundStyle, null, indicatorStyle, indicatorAnchor, indicatorSizeFract, indicatorOffsetFract, indicatorText, isRepeatButton);
        textPosition = TextBelowArea(area, text, textStyle, textOffset, textAreaWidth, textAreaHeight);
        return rv;
    }

    /// <summary>
    /// Centres the label horizontally under area and places its top textOffset below the area's
    /// bottom edge. Example: area (10,10,50,50) with textAreaWidth 80 and textOffset 4 gives
    /// textPosition (-5,64) and an 80-wide label.
    /// </summary>
    private static Vector2 TextBelowArea(Rect area, string text, GUIStyle textStyle, float textOffset, float textAreaWidth, float textAreaHeight) {
        float areaWidth = Mathf.Max(area.width, textAreaWidth);
        float areaHeight = textAreaHeight > 0 ? textAreaHeight : textStyle.CalcHeight(new GUIContent(text), areaWidth);
        Vector2 textPosition = new Vector2(area.center.x - areaWidth * 0.5f, area.yMax + textOffset);
        GUI.Label(new Rect(textPosition.x, textPosition.y, areaWidth, areaHeight), text, textStyle);
        return textPosition;
    }


    /* Calculate the resulting Texture size with regards for it's aspect ratio */
    public static Vector2 CalculateTextureSize(Texture texture, float maxWidth, float maxHeight) {
        // Fits the texture inside maxWidth by maxHeight, keeping its aspect ratio, using whichever
        // dimension runs out first. Example: a 200x100 texture in 50x50 has 50/200 < 50/100, so
        // the width is 50 and the height 25.
        Vector2 calcResult = Vector2.zero;

        if (maxWidth / texture.width < maxHeight / texture.height) {
            calcResult.x = maxWidth;
            calcResult.y = calcResult.x / ((float)texture.width / (float)texture.height);
        }
        else {
            calcResult.y = maxHeight;
            calcResult.x = calcResult.y / ((float)texture.height / (float)texture.width);
        }

        return calcResult;
    }

    /* Get a rectangle to draw a texture in, inside the given area without
     * distorting it's aspect ratio */
    public static Rect CalcTextureCoordsWithinRect(Texture texture, Rect rect) {
        // The result is in 0..1 units centred on (0.5,0.5), not in pixels. For a 2:1 texture and a
        // square rect it is (0.25,0,0.5,1): the middle half of the width at full height, which has
        // the rect's 1:1 aspect once scaled by the texture's size.
        float textureRatio = (float)texture.width / (float)texture.height;
        float rectRatio = rect.width / rect.height;
        float widthScale = textureRatio > rectRatio ? rectRatio / textureRatio : 1f;
        float heightScale = textureRatio > rectRatio ? 1f : textureRatio / rectRatio;
        return new Rect(0.5f - 0.5f * widthScale, 0.5f - 0.5f * heightScale, widthScale, heightScale);
    }

    public static void LabelOutlined(Rect rect, string text, GUIStyle style, Color outlinedColor) {
        // Draws a copy one pixel right and down in outlinedColor with the current alpha, then
        // restores GUI.color and draws the text again on top; the order keeps the main text above
        // its outline. A null style falls back to the skin's label style.
        Color mainColor = GUI.color;
        GUI.color = outlinedColor;

        GUI.color = new Color(outlinedColor.r, outlinedColor.g, outlinedColor.b, mainColor.a);
        GUI.Label(new Rect(rect.x + 1, rect.y + 1, rect.width, rect.height), text, style != null ? style : GUI.skin.label);

        GUI.color = mainColor;
        GUI.Label(rect, text, style != null ? style : GUI.skin.label);
    }

    //-------------------------------//
    //      Private methods
    //-------------------------------//
    #region PRIVATE_METHODS
    private static void DrawIndicator(Rect area, GUIStyle indicatorStyle, IndicatorAnchor indicatorAnchor, Vector2 indicatorSizeFract, Vector2 indicatorOffsetFract, string indicatorText) {
        // Size and offset are fractions of the area's size. Each case centres the indicator on its
        // corner, and the offset moves it toward the inside of the area. Example: area
        // (0,0,100,100) with size (0.2,0.2), offset (0.1,0) and TOPRIGHT gives (80,-10,20,20),
        // half above the top edge.
        Vector2 calculatedIndicatorSize = new Vector2(area.width * indicatorSizeFract.x, area.height * indicatorSizeFract.y);
        Vector2 calculatedIndicatorOffset = new Vector2(area.width * indicatorOffsetFract.x, area.height * indicatorOffsetFract.y);
        Rect indicatorBounds = new Rect(0, 0, 0, 0);

        switch (indicatorAnchor) {
            case IndicatorAnchor.ANCHOR_BOTTOMLEFT: {
                    indicatorBounds = new Rect(
                        area.x - (calculatedIndicatorSize.x * 0.5f) + (calculatedIndicatorOffset.x),
                        area.y + area.height - (calculatedIndicatorSize.y * 0.5f) - (calculatedIndicatorOffset.y),
                        calculatedIndicatorSize.x, calculatedIndicatorSize.y
                    );
                } break;
            case IndicatorAnchor.ANCHOR_BOTTOMRIGHT: {
                    indicatorBounds = new Rect(
                        area.x + area.width - (calculatedIndicatorSize.x * 0.5f) - (calculatedIndicatorOffset.x),
                        area.y + area.height - (calculatedIndicatorSize.y * 0.5f) - (calculatedIndicatorOffset.y),
                        calculatedIndicatorSize.x, calculatedIndicatorSize.y
                    );
                } break;
            case IndicatorAnchor.ANCHOR_TOPLEFT: {
                    indicatorBounds = new Rect(
                        area.x - (calculatedIndicatorSize.x * 0.5f) + (calculatedIndicatorOffset.x),
                        area.y - (calculatedIndicatorSize.y * 0.5f) + (calculatedIndicatorOffset.y),
                        calculatedIndicatorSize.x, calculatedIndicatorSize.y
                    );
                } break;
            case IndicatorAnchor.ANCHOR_TOPRIGHT: {
                    indicatorBounds = new Rect(
                        area.x + area.width - (calculatedIndicatorSize.x * 0.5f) - (calculatedIndicatorOffset.x),
                        area.y - (calculatedIndicatorSize.y * 0.5f) + (calculatedIndicatorOffset.y),
                        calculatedIndicatorSize.x, calculatedIndicatorSize.y
                    );
                } break;
        }

        // Nothing is drawn unless there is both text and a style, and any indicator background
        // comes from indicatorStyle.
        if (!string.IsNullOrEmpty(indicatorText) && indicatorStyle != null) {
            GUI.Label(indicatorBounds, indicatorText, indicatorStyle);
        }
    }

    //-------------------------------//
    //          Helper methods
    //-------------------------------//
    public static Vector2 ConvertVector2ToTargetRect(Vector2 sourcePoint, Rect targetRect) {
        // Maps a point given as 0..1 fractions of targetRect into its coordinates: (0.5,0.5) in
        // (10,20,100,50) gives (60,45).
        return new Vector2((sourcePoint.x * targetRect.width) + targetRect.x, (sourcePoint.y * targetRect.height) + targetRect.y);
    }

    public static Rect GetOutlineRectForViewportCorners(Rect area, Vector3[] viewportCorners) {
        // Takes the bounding box of the points' x and y, ignoring z, in 0..1 units and maps it
        // into area. Starting from infinities lets the first point set both corners. With an empty
        // array the infinities remain, and the result is not finite.
        Vector2 topLeft = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
        Vector2 bottomRight = new Vector2(float.NegativeInfinity, float.NegativeInfinity);

        foreach(Vector3 it in viewportCorners) {
            topLeft.x = Mathf.Min(topLeft.x, it.x);
            topLeft.y = Mathf.Min(topLeft.y, it.y);

            bottomRight.x = Mathf.Max(bottomRight.x, it.x);
            bottomRight.y = Mathf.Max(bottomRight.y, it.y);
        }

        Vector2 calculatedSize = bottomRight - topLeft;
        return new Rect(area.x + topLeft.x * area.width, area.y + topLeft.y * area.height, calculatedSize.x * area.width, calculatedSize.y * area.height);
    }
    #endregion
}
