/*
 * Abstract MonoBehaviour base, so message box views can be set up as scene components and used
 * through IMessageBoxView.
 */
using System;
using UnityEngine;

public abstract class MessageBoxViewBehaviour : MonoBehaviour, IGUIElement, IMessageBoxView
{
    public abstract event EventHandler<EventArgs> closeRequestedEvent;

    public abstract void Draw();
    public abstract void OnUpdate();
    public abstract bool IsOverView(float x, float y);
}
