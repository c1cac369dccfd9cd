/*
 * Holds a Rect's position and size in public fields; they are copied from a Rect and rebuilt by
 * GetRect.
 */
using UnityEngine;

public class RectTO {
    public float x;
    public float y;
    public float width;
    public float height;

    public RectTO() {
    }

    public RectTO(Rect rect) {
        this.x = rect.x;
        this.y = rect.y;
        this.width = rect.width;
        this.height = rect.height;
    }

    public Rect GetRect() {
        return new Rect(x, y, width, height);
    }
}
