using System;

using UnityEngine;

/// <summary>
/// A console like message view that shows messages based on a FIFO cue.
/// The view lets the user set time between each message, time message should be shown.
/// </summary>
public class MessageConsoleView : ConsoleView
{
    protected const float iconHeight = 32;
    protected const float iconMargin = 4;

    /// <summary>
    /// A message fades in over 0.5 seconds, stays fully visible up to MessageDisplayTime after its
    /// last change, then fades out over 0.5 seconds.
    /// </summary>
    protected const float defaultMessageFadeinTime = 0.5f;
    protected const float defaultMessageFadeoutTime = 0.5f;
    protected const float defaultMessageDisplayTime = 5;
    protected const float defaultMessageViewVerticalOffsetFract = 0.2f;
    protected const float defaultMessageViewVerticalMarginFract = 0.0f;

    /// <summary>
    /// This speed is not used by the drawing code shown here.
    /// </summary>
    protected const float progressBarSpeed = 0.25f;

    // reasonable default settings
    protected const string defaultMessageStyle = "ConsoleMessage";
    protected const string defaultMessageBackgroundStyle = "ConsoleMessageBackground";
    protected const string progressBarOverlayStyle = "ProgressBarOverlay";

    private Vector2 progressBarSize = new Vector2(192, 32);
    private float progressBarIconHeight = 48;

    #region Constructors
    public MessageConsoleView(int maxMessageAmount)
    {
        ConsoleModel = new ConsoleModel();

        MessageStyle = defaultMessageStyle;
        MaxMessageAmount = maxMessageAmount;
        MessageDisplayTime = defaultMessageDisplayTime;

        MessageViewVerticalOffsetFract = defaultMessageViewVerticalOffsetFract;
        MessageViewVerticalMarginFract = defaultMessageViewVerticalMarginFract;
    }
    #endregion
    #region Public Methods
    public void AddMessage(IString messageText, string tag = "")
    {
        AddMessage(new ConsoleMessage(messageText, DateTime.Now, tag), tag);
    }

    public void AddMessage(IString messageText, Texture2D icon, string tag = "")
    {
        AddMessage(new ConsoleMessage(messageText, icon, DateTime.Now, tag), tag);
    }

    //! Add progress bar with icon to the console.
    public void AddMessage(ProgressBar progressBar, Texture2D icon, string tag = "")
    {   
        AddMessage(new ConsoleMessage(progressBar, icon, DateTime.Now, tag), tag);
    }
    #endregion
    #region Properties
    public int MaxMessageAmount
    {
        get;
        set;
    }

    public float MessageDisplayTime
    {
        get;
        set;
    }

    public string MessageStyle
    {
        get;
        set;
    }

    public float MessageViewVerticalOffsetFract
    {
        get;
        set;
    }

    public float MessageViewVerticalMarginFract
    {
        get;
        set;
    }
    #endregion

    /// <summary>
    /// Add a message to the console. Uses the specified tag to override previous messages of the same tag, if set.
    /// </summary>
    /// <param name="consoleMessage">The message to add.</param>
    /// <param name="tag">The tag to override if required.</param>
    public void AddMessage(ConsoleMessage consoleMessage, string tag = "")
    {
        // Override messages with the same tag
        if (!string.IsNullOrEmpty(tag))
        {
            // Find an existing message
            ConsoleMessage previousConsoleMessage = consoleModel.GetMessage( (msg) => msg.Tag == tag );
            
            // Copy the old post time if it is found so that the message will keep its position in the console
            if(previousConsoleMessage != null)
            {
                // remove it for now (will be added later)
                consoleModel.RemoveMessage(previousConsoleMessage);
                // The replacement keeps the old post time, so it keeps its place in the list and
                // does not fade in again.
                consoleMessage.TimePosted = previousConsoleMessage.TimePosted;
            }
        }
        
        // add new message or updated message
        consoleModel.AddMessage(consoleMessage);
    }

    public override bool IsOverView(float x, float y)
    {
        // Cannot be pressed.
        return false;
    }

    /// <summary>
    /// Messages are removed 0.5 seconds after their display time, once the fade-out is done;
    /// MaxMessageAmount is passed as the cap on how many are kept.
    /// </summary>
    public override void OnUpdate()
    {
        // Remove expired messages only, when max amount of messages are reached time doesn't matter
        consoleModel.ClearMessages((msg) => (float)msg.TimeSinceLastModified.TotalSeconds > (MessageDisplayTime + defaultMessageFadeoutTime), MaxMessageAmount);
    }

    /// <summary>
    /// Draw the message console.
    /// </summary>
    public override void Draw()
    {
        // early out if no messages
        if(consoleModel.MessageList.Count == 0)
        {
            return;
        }

        Color previousColor = GUI.color;
        // Fades scale the current alpha, so a console drawn half transparent stays proportionally
        // faded.
        float previousAlpha = GUI.color.a;
        
        GUIStyle messageStyle = GUI.skin.GetStyle(MessageStyle);
        
        // begin below a certain vertical offset
        float height = 80;

        // margin between each message, should this be part of the skin?
        float verticalMargin = 4;

        // draw each message
        for (int i=0; i < MaxMessageAmount && i < consoleModel.MessageList.Count; ++i)
        {
            // get the message item to draw
            ConsoleMessage messageItem = consoleModel.MessageList[i];

            // get posted and modified times to determine fade in and fade out stages
            float timePosted = (float)messageItem.TimeSincePosted.TotalSeconds;
            float timeModified = (float)messageItem.TimeSinceLastModified.TotalSeconds;

            // if we are past fading out, no more messages should be shown!
            if(timeModified > (MessageDisplayTime + defaultMessageFadeoutTime))
            {
                // Drawing stops at the first expired message, so messages after it are not drawn
                // that frame.
                break;
            }

            // calculate icon/size here, so we can cover that case in calculating background
            Vector2 iconSize = (messageItem.Icon == null ? Vector2.zero : GUIHelper.CalculateTextureSize(messageItem.Icon, Screen.width, (messageItem.ProgressBar != null ? progressBarIconHeight : iconHeight)));
            float horizontalMargin = iconMargin;


            // update alpha based on existance (fade)
            float alpha = previousAlpha; 
            // Fade-out takes priority; 0.25 seconds into the fade-out the alpha is 1 - 0.25 / 0.5
            // = 0.5 of the base value.
            if(timeModified > MessageDisplayTime)
            {
                // fade out message
                alpha = Mathf.Clamp01(previousAlpha - (previousAlpha * ((timeModified - MessageDisplayTime) / defaultMessageFadeoutTime)));
            }
            else if(timePosted <= defaultMessageFadeinTime)
            {
                // fade in message
                alpha = previousAlpha * Mathf.Clamp01(timePosted / defaultMessageFadeinTime);
            }
            
            GUI.color = new Color(1, 1, 1, alpha);

            // Draw progress bar
            if (messageItem.ProgressBar != null)
            {
                // Centred horizontally; the bar is moved down by half the difference between the
                // 48 pixel icon and the 32 pixel bar, so both share a centre line.
                Rect progressBarRect = new Rect(Screen.width * 0.5f - progressBarSize.x * 0.5f, height + 0.5f * (progressBarIconHeight - progressBarSize.y), progressBarSize.x, progressBarSize.y);
                messageItem.ProgressBar.Draw(progressBarRect);
                GUI.Box(progressBarRect, GUIContent.none, progressBarOverlayStyle);

                // draw icon if there is any
                if (iconSize.x != 0)
                {
                    // The icon sits outside the bar, to its left.
                    Rect iconRect = new Rect(progressBarRect.x - iconSize.x - horizontalMargin, progressBarRect.center.y - 0.5f * iconSize.y, iconSize.x, iconSize.y);
                    GUI.DrawTexture(iconRect, messageItem.Icon);
                }

                height += Mathf.Max(iconSize.y, progressBarRect.height) + verticalMargin;
            }
            // Draw text message
            else
            {
                // draw background and label on top of eachother
                GUIContent textMessageContent = new GUIContent(messageItem.TextLine.Text);

                // size of message text
                Vector2 messageSize = messageStyle.CalcSize(textMessageContent);

                // include icon in back ground width
                Vector2 backgroundSize = new Vector2(messageSize.x + iconSize.x + (iconSize.x == 0 ? 0 : horizontalMargin) + 2 * horizontalMargin, Mathf.Max(messageSize.y, iconSize.y) + 2 * horizontalMargin);
                Rect backgroundRect = new Rect(Screen.width * 0.5f - backgroundSize.x * 0.5f, height, backgroundSize.x, backgroundSize.y);
                GUI.Box(backgroundRect, GUIContent.none, defaultMessageBackgroundStyle);

                // Add icon if there is any, reduce background width
                if (iconSize.x != 0)
                {
                    Rect iconRect = new Rect(backgroundRect.x + horizontalMargin, backgroundRect.center.y - 0.5f * iconSize.y, iconSize.x, iconSize.y );
                    GUI.DrawTexture(iconRect, messageItem.Icon);

                    // The label rect is narrowed to start after the icon, so the text does not
                    // overlap it.
                    backgroundRect.Set(iconRect.xMax + iconMargin, backgroundRect.y, messageSize.x, backgroundSize.y);
                }

                // draw message
                GUI.Label(backgroundRect, textMessageContent, messageStyle);
                
                height += backgroundSize.y + verticalMargin;
            }
        }

        // restore color instead of using highly unpredictable EndAlpha(), which might break all drawing
        GUI.color = previousColor;
    }
}
