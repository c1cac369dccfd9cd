/*
 * Inspector-configurable wrapper that builds a DefaultMessageBoxView in Awake from a localization
 * key and two GUI style names, then forwards drawing, updating and hit testing to it.
 */
using System;
using UnityEngine;

public class DefaultMessageBoxViewBehaviour : MessageBoxViewBehaviour
{
    public string textLocalizationKey;
    public string backgroundStyle = "DialogBackground";
    public string contentStyle = "DialogMessage";

    private DefaultMessageBoxView view;

    public override event EventHandler<EventArgs> closeRequestedEvent;

    public override bool IsOverView(float x, float y)
    {
        return view.IsOverView(x, y);
    }

    /// <summary>
    /// Rejects empty inspector values before building the view; view is only assigned once all
    /// three checks pass, and every forwarding method relies on it.
    /// </summary>
    private void Awake()
    {
        if (string.IsNullOrEmpty(backgroundStyle))
        {
            throw new System.ArgumentException("backgroundStyle should not be null or empty");
        }

        if (string.IsNullOrEmpty(contentStyle))
        {
            throw new System.ArgumentException("contentStyle should not be null or empty");
        }

        if (string.IsNullOrEmpty(textLocalizationKey))
        {
            throw new System.ArgumentException("textLocalizationKey should not be null or empty");
        }

        // The text is looked up through LocalizedString with the key and the "interface" argument.
        view = new DefaultMessageBoxView(new LocalizedString(this.textLocalizationKey, "interface"));
        view.BackgroundStyle = backgroundStyle;
        view.ContentStyle = contentStyle;
    }

    public override void Draw()
    {
        view.Draw();
    }

    public override void OnUpdate()
    {
        view.OnUpdate();
    }
}
