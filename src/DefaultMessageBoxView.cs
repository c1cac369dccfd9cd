/*
 * Draws a centred modal message box with Unity's immediate-mode GUI: a background label sized as a
 * fraction of the screen, and an inset label showing the text of an IString. Both rectangles are
 * recomputed on every access, so the box follows screen size changes. IsOverView tests a point
 * against the same background rectangle.
 */
using System;
using UnityEngine;

public class DefaultMessageBoxView : IGUIElement, IMessageBoxView
{
    private const float widthFraction = 0.5f;
    private const float heightFraction = 0.3f;
    private const float marginFraction = 0.15f;

    private string backgroundStyle = "DialogBackground";
    private string contentStyle = "DialogMessage";

    public event EventHandler<EventArgs> closeRequestedEvent;

    private Rect BackgroundRect
    {
        // The box is centred, half the screen wide and 0.3 of its height; on 1920×1080 this gives
        // x 480, y 378, width 960, height 324.
        get { return new Rect(
            Screen.width * 0.5f - 0.5f * Screen.width * widthFraction, 
            Screen.height * 0.5f - 0.5f * Screen.height * heightFraction, 
            Screen.width * widthFraction, 
            Screen.height * heightFraction); }
    }

    public bool IsOverView(float x, float y)
    {
        Vector2 guiPosition = new Vector2(x, y);
        return BackgroundRect.Contains(guiPosition);
    }

    public DefaultMessageBoxView(IString text)
    {
        Text = text;
    }

    public string BackgroundStyle
    {
        get { return backgroundStyle; }
        set { backgroundStyle = value; }
    }

    public string ContentStyle
    {
        get { return contentStyle; }
        set { contentStyle = value; }
    }

    public IString Text { get; private set; }

    private Rect ContentRect
    {
        get
        {
            Rect bgRect = BackgroundRect;
            // The margin comes from the background height and is applied on all four sides; with
            // height 324 it is 48.6.
            float margin = bgRect.height * marginFraction;
            return new Rect(bgRect.x + margin, bgRect.y + margin, bgRect.width - 2 * margin, bgRect.height - 2 * margin);
        }
    }

    public void Draw()
    {
        GUI.Label(BackgroundRect, GUIContent.none, backgroundStyle);
        GUI.Label(ContentRect, Text.Text, contentStyle);
    }

    public void OnUpdate() { }
}
