/*
 * Turns UI submit events and left or right move events on the selected object into plain events
 * for level selection. Up, down and any other direction raise nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelSelectSelectionHandler : MonoBehaviour, ISubmitHandler, IMoveHandler
{
    public event EventHandler navigationLeftEvent;
    public event EventHandler navigationRightEvent;
    public event EventHandler levelSelectedEvent;

    public void OnSubmit(BaseEventData eventData)
    {
        EventHelper.RaiseEvent(this, levelSelectedEvent);
    }

    public void OnMove(AxisEventData eventData)
    {
        switch (eventData.moveDir)
        {
            case MoveDirection.Left:
                EventHelper.RaiseEvent(this, navigationLeftEvent);
                break;
            case MoveDirection.Right:
                EventHelper.RaiseEvent(this, navigationRightEvent);
                break;
        }
    }
}
