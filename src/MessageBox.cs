/*
 * Wraps one message box view with its close rules: the view's closeRequestedEvent sets a latch,
 * and ShouldClose combines that latch with a menu button press and a list of conditions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageBox
{
    private readonly IMessageBoxView view;
    private readonly List<Condition> closeConditions;
    private bool closeRequested = false;

    public MessageBox(IMessageBoxView view, List<Condition> closeConditions)
    {
        this.view = view;
        this.closeConditions = closeConditions;
        this.view.closeRequestedEvent += HandleCloseRequestedEvent;
    }

    public virtual bool ShouldClose
    {
        get
        {
            // && binds before ||, so conditions count only when the list is non-empty and every
            // one passes; an empty list never closes the box by itself.
            return closeRequested || 
                InputCacher.GetButtonDown("MenuEnter", true) ||
                closeConditions.Count > 0 && closeConditions.TrueForAll(condition => condition.Passes);
        }
    }

    public bool IsOverView(float x, float y)
    {
        return view.IsOverView(x, y);
    }

    private void HandleCloseRequestedEvent(object sender, EventArgs e)
    {
        closeRequested = true;
    }

    public void Update()
    {
        view.OnUpdate();
    }

    public void Draw()
    {
        view.Draw();
    }
}
