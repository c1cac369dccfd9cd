/*
 * Defines a drop target for Draggable items and the event arguments it reports. A receiver
 * subscribes to a Draggable's events. On initialize it remembers the draggable, so Draw can switch
 * to the hover style while the draggable's center lies over its area. On drop it raises its own
 * event carrying both argument arrays if the drop point is inside the area, then forgets the
 * draggable.
 */
using UnityEngine;

public class DraggableReceiverDraggableDroppedInEventArgs : System.EventArgs {
    private object[] draggableArgs;
    private object[] receiverArgs;

    public object[] DraggableArgs { get { return this.draggableArgs; } }
    public object[] ReceiverArgs { get { return this.receiverArgs; } }

    public DraggableReceiverDraggableDroppedInEventArgs(object[] draggableArgs, object[] receiverArgs) {
        this.draggableArgs = draggableArgs;
        this.receiverArgs = receiverArgs;
    }
}

public class DraggableReceiver {
    public event System.EventHandler<DraggableReceiverDraggableDroppedInEventArgs> RaiseDraggableReceiverDraggableDroppedInEvent;

    private object[] receiverArgs;
    /// <summary>
    /// Null whenever no subscribed drag is in progress, which keeps Draw on the default style.
    /// </summary>
    private IDraggable currentDraggable;

    private Rect area;

    public DraggableReceiver(params object[] receiverArgs) {
        this.receiverArgs = receiverArgs;
    }

    public void SubscribeTo(Draggable draggable) {
        draggable.RaiseDraggableInitializedEvent += HandleDraggableInitializedEvent;
        draggable.RaiseDraggableDroppedEvent += HandleDraggableDroppedEvent;
    }

    public void UnsubscribeFrom(Draggable draggable) {
        draggable.RaiseDraggableInitializedEvent -= HandleDraggableInitializedEvent;
        draggable.RaiseDraggableDroppedEvent -= HandleDraggableDroppedEvent;
    }

    public void Draw(GUIStyle defaultStyle, GUIStyle draggableHoverStyle, Rect drawRect, Vector2 areaOffset) {
        // area is drawRect moved by areaOffset and is tested against the draggable's center, which
        // is in screen coordinates; for drawRect x 10 and offset x 100, area starts at x 110.
        this.area = new Rect(drawRect.x + areaOffset.x, drawRect.y + areaOffset.y, drawRect.width, drawRect.height);
        GUIStyle currentStyle = (this.currentDraggable == null)? defaultStyle : (this.area.Contains(this.currentDraggable.GetDraggableCenter()))? draggableHoverStyle : defaultStyle;
        GUI.Box(drawRect, string.Empty, currentStyle);
    }

    private void HandleDraggableInitializedEvent(object sender, DraggableInitializedEventArgs e) {
        // The cast needs the sender to implement IDraggable, which Draggable does.
        this.currentDraggable = (IDraggable)sender;
    }

    private void HandleDraggableDroppedEvent(object sender, DraggableDroppedEventArgs e) {
        // Before any Draw, area is an empty rectangle at the origin, so no drop is reported.
        if (this.area.Contains(e.DropLocation)) {
            this.OnRaiseDraggableReceiverDraggableDroppedInEvent(new DraggableReceiverDraggableDroppedInEventArgs(e.DraggableArgs, this.receiverArgs));
        }

        // Cleared whether or not the drop landed inside, which returns Draw to the default style.
        this.currentDraggable = null;
    }

    protected virtual void OnRaiseDraggableReceiverDraggableDroppedInEvent(DraggableReceiverDraggableDroppedInEventArgs e) {
        System.EventHandler<DraggableReceiverDraggableDroppedInEventArgs> handler = RaiseDraggableReceiverDraggableDroppedInEvent;
        if (handler != null) handler(this, e);
    }
}
