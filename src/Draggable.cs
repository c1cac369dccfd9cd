/*
 * Tracks an item dragged under the mouse in immediate-mode GUI. Initialize sizes it, stores its
 * arguments, starts the drag and raises the initialized event. Each Draw call then centers the
 * rectangle on the cursor and draws caller content inside it. Once the left button is no longer
 * held, Draw raises the dropped event with the center and arguments and ends the drag.
 */
using UnityEngine;

public class Draggable : IDraggable {
    public event System.EventHandler<DraggableDroppedEventArgs>     RaiseDraggableDroppedEvent;
    public event System.EventHandler<DraggableInitializedEventArgs> RaiseDraggableInitializedEvent;

    public delegate void DrawDraggableContent(Rect area);

    private bool   isDragging = false;
    public  bool   IsDragging { get { return this.isDragging; } }
    private Rect   rect;
    private object[] draggableArgs;
    private bool   hasUpdated;

    public object[] DraggableArgs { get { return this.draggableArgs; } }

    public Vector2 GetDraggableCenter() {
        this.UpdateRect();
        return new Vector2(this.rect.x + this.rect.width * 0.5f, this.rect.y + this.rect.height * 0.5f);
    }

    public void Initialize(Vector2 size, params object[] draggableArgs) {
        this.rect = new Rect(0, 0, size.x, size.y);
        this.draggableArgs = draggableArgs;
        this.isDragging = true;
        this.hasUpdated = false;
        this.OnRaiseDraggableInitializedEvent(new DraggableInitializedEventArgs());
    }

    public void Draw(DrawDraggableContent callback) {
        // Nothing is drawn until a Layout event arrives after Initialize; from then on every event
        // type draws.
        if (!this.hasUpdated && Event.current.type == EventType.Layout) {
            this.hasUpdated = true;
        }

        if (this.isDragging && this.hasUpdated) {
            this.UpdateRect();
            GUI.BeginGroup(this.rect);
            callback(this.rect);
            GUI.EndGroup();

            // The release check runs after drawing, so content still appears on the frame the drop
            // is reported.
            if (!Input.GetMouseButton(0)) {
                this.OnRaiseDraggableDroppedEvent(new DraggableDroppedEventArgs(this.GetDraggableCenter(), this.draggableArgs));
                this.isDragging = false;
            }
        }
    }

    private void UpdateRect() {
        this.rect.x = Input.mousePosition.x - this.rect.width * 0.5f;
        // Input measures y from the bottom of the screen and GUI from the top, hence the flip;
        // with a screen height of 600, mouse y 100 and rect height 50, y becomes 475.
        this.rect.y = Screen.height - Input.mousePosition.y - this.rect.height * 0.5f;
    }

    protected void OnRaiseDraggableDroppedEvent(DraggableDroppedEventArgs e) {
        // Copying the delegate to a local keeps the null check and the call on the same subscriber
        // list.
        System.EventHandler<DraggableDroppedEventArgs> handler = RaiseDraggableDroppedEvent;
        if (handler != null) handler(this, e);
    }

    protected void OnRaiseDraggableInitializedEvent(DraggableInitializedEventArgs e) {
        System.EventHandler<DraggableInitializedEventArgs> handler = RaiseDraggableInitializedEvent;
        if (handler != null) handler(this, e);
    }
}
