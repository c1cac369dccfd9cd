/*
 * Draws the text of each message in the assigned model as an IMGUI label, and leaves OnUpdate and
 * IsOverView as hooks for subclasses.
 */
using UnityEngine;

/// <summary>
/// Base class for all the concrete console visualizations 
/// </summary>
public class ConsoleView : IGUIElement
{
    protected ConsoleModel consoleModel;

    public virtual ConsoleModel ConsoleModel
    {
        set { consoleModel = value; }
    }

    public virtual void Draw()
    {
        // AddMessage inserts at index 0, so the list holds the newest message first and walking it
        // backwards draws the oldest at the top.
        for(int i = consoleModel.MessageList.Count - 1; i >= 0; i--)
        {
            GUILayout.Label(consoleModel.MessageList[i].TextLine.Text);
        }
    }

    public virtual void OnUpdate()
    {
        
    }

    public virtual bool IsOverView(float x, float y)
    {
        return false;
    }
}
