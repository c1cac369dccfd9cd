/*
 * Draws a texture at the mouse position as a software cursor. OnUpdate samples the mouse each
 * frame unless CustomCursor reports the cursor locked, flipping y into GUI coordinates. Draw
 * paints the texture at its own or a custom size, but only when CustomCursor reports a visible
 * software cursor and CursorEnabled is set.
 */
using UnityEngine;

public class GUICursor : IGUIElement {
    public Texture2D CursorTexture { get; set; }
    public bool CursorEnabled      { get; set; }
    public bool Locked {
        get { return CustomCursor.CursorLocked; }
    }
    public bool Visible {
        get { return CustomCursor.CursorVisible && CustomCursor.SoftwareCursor && this.CursorEnabled; }
    }

    private float mouseX;
    private float mouseY;
    private float cursorSizeX;
    private float cursorSizeY;

    private bool customCursorSize = false;

    public GUICursor(Texture2D cursorTexture) {
        this.CursorTexture = cursorTexture;

        this.mouseX = Input.mousePosition.x;
        this.mouseY = Screen.height - Input.mousePosition.y;
        this.CursorEnabled = true;
    }

    public void SetAutoCursorSize() {
        this.customCursorSize = false;
    }

    public void SetCustomCursorSize(float cursorSizeX, float cursorSizeY) {
        this.cursorSizeX = cursorSizeX;
        this.cursorSizeY = cursorSizeY;
        this.customCursorSize = true;
    }

    public void Draw() {
        if (this.Visible == false || this.CursorTexture == null) {
            return;
        }

        // The texture's top-left corner sits at the mouse point.
        GUI.DrawTexture(new Rect(this.mouseX, this.mouseY, (this.customCursorSize)? this.cursorSizeX : this.CursorTexture.width, (this.customCursorSize)? this.cursorSizeY : this.CursorTexture.height), this.CursorTexture);
    }

    public void OnUpdate() {
        // While locked, the drawn position stays at the last sample.
        if (this.Locked) {
            return;
        }

        this.mouseX = Input.mousePosition.x;
        this.mouseY = Screen.height - Input.mousePosition.y;
    }

    /// <summary>
    /// The cursor never reports being under a point.
    /// </summary>
    public bool IsOverView(float x, float y) {
        return false;
    }
}
