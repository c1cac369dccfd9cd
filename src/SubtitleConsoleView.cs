/*
 * Shows only the latest message added to the model, as a centred label in a screen-relative area,
 * and hides it after lineDisplaySeconds. The model setter moves the message-added subscription to
 * the new model. The handler records the text and the time it arrived, OnUpdate clears the text
 * once it has expired, and Draw renders it only while it is set.
 */
using System;
using UnityEngine;

/// <summary>
/// Creates a console view, that shows just the latest message at screen in a certain time.
/// </summary>
public class SubtitleConsoleView : ConsoleView 
{
    public float lineDisplaySeconds = 4;

    public string lineStyle = "SubtitleLineStyle";

    public float subtitlePositionYFraction = 0.8f;

    public float subtitleHeightFraction = 0.09f;

    public float subtitlePositionXFraction = 0.2f;

    private DateTime currentLineStartTime = DateTime.Now;

    private string currentLine;

    public override ConsoleModel ConsoleModel
    {
        set
        {
            // Unsubscribing from the old model stops its new messages from still replacing the
            // line shown here.
            if (consoleModel != null)
            {
                consoleModel.raiseMessageAddedEvent -= HandleMessageAddedEvent;
            }

            consoleModel = value;
            consoleModel.raiseMessageAddedEvent += HandleMessageAddedEvent;
        }
    }

    private void HandleMessageAddedEvent(object sender, MessageAddedEventArgs e)
    {
        currentLine = e.Message.TextLine.Text;
        currentLineStartTime = DateTime.Now;
    }
    	
	public override void OnUpdate()
	{
        if (currentLine != null)
        {
            //line expired
            if (DateTime.Now.Subtract(currentLineStartTime).TotalMilliseconds > lineDisplaySeconds * 1000)
            {
                currentLine = null;
            }
        }
	}


	public override void Draw()
	{
        if (currentLine != null)
        {
            // The area is inset by subtitlePositionXFraction on each side; at 1920x1080 with the
            // defaults it starts at x 384 and y 864 and is 1152 wide and about 97 high.
            GUILayout.BeginArea(new Rect(Screen.width * subtitlePositionXFraction, Screen.height * subtitlePositionYFraction, Screen.width * (1 - subtitlePositionXFraction * 2), Screen.height * subtitleHeightFraction));
            GUILayout.BeginHorizontal();
            // Flexible spaces on both sides centre the label horizontally inside the area.
            GUILayout.FlexibleSpace();
            GUILayout.Label(currentLine, lineStyle);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
	}
}
