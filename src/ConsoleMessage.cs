using System;
using UnityEngine;

/// <summary>
/// Message item for the console
/// </summary>
public class ConsoleMessage
{
    public ConsoleMessage(IString textLine, DateTime timePosted, string tag)
    {
        TextLine = textLine;
        Tag = tag;
        TimePosted = timePosted;
        // Modification time starts equal to posting time; RenewMessage moves it later.
        TimeLastModified = TimePosted;
    }

    public ConsoleMessage(IString textLine, Texture2D icon, DateTime timePosted, string tag)
    {
        TextLine = textLine;
        Icon = icon;
        Tag = tag;
        TimePosted = timePosted;
        TimeLastModified = TimePosted;
    }

    /// <summary>
    /// A progress-bar message has no TextLine, so views that read TextLine.Text will throw on it.
    /// </summary>
    public ConsoleMessage(ProgressBar progressBar, Texture2D icon, DateTime timePosted, string tag)
    {
        ProgressBar = progressBar;
        Icon = icon;
        Tag = tag;
        TimePosted = timePosted;
        TimeLastModified = TimePosted;
    }

    /// <summary>
    /// Optional identifier for messages. Makes it easier for the view to distinguish between them.
    /// </summary>
    public string Tag { get; private set; }

    /// <summary>
    /// Text line item of the message.
    /// </summary>
    public IString TextLine { get; private set; }

    /// <summary>
    /// Optional icon
    /// </summary>
    /// <value>The icon.</value>
    public Texture2D Icon { get; private set; }

    public DateTime TimePosted { get; set; }

    /// <summary>
    /// Uses local DateTime.Now, so a system clock change shifts the result.
    /// </summary>
    public TimeSpan TimeSincePosted { get { return DateTime.Now - TimePosted; } }

    public DateTime TimeLastModified { get; set; }

    public TimeSpan TimeSinceLastModified { get { return DateTime.Now - TimeLastModified; } }

    public bool HasTag { get { return !string.IsNullOrEmpty(Tag); } }

    public ProgressBar ProgressBar { get; private set; }
}
