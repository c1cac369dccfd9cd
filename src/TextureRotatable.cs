/*
 * Draws a texture at a given position and size, rotated by angle degrees around a pivot point,
 * using Unity's immediate-mode GUI.
 */
using UnityEngine;

public class TextureRotatable
{
    public TextureRotatable (Texture texture,float defaultAngle,Vector2 size,Vector2 position,Vector2 pivotPosition,bool rotateAroundCenter = false)
    {
        this.texture = texture;
        this.angle = defaultAngle;
        this.size = size;
        this.position = position;
        this.pivotPosition = pivotPosition;
        this.rotateAroundCenter = rotateAroundCenter;
    }

    public void Draw()
    {
        drawRectangle = new Rect(position.x , position.y, size.x, size.y);

        if (rotateAroundCenter)
        {
            // Replaces the stored pivot with the rectangle's centre, so the field keeps this value
            // after the call.
            pivotPosition = new Vector2( drawRectangle.xMin + drawRectangle.width * 0.5f , drawRectangle.yMin + drawRectangle.height * 0.5f);
        }

        // The GUI matrix is saved and restored so the rotation affects only this texture, not
        // later GUI drawing.
        Matrix4x4 backup = GUI.matrix;

        GUIUtility.RotateAroundPivot(angle, pivotPosition);
        GUI.DrawTexture(drawRectangle, texture);

        GUI.matrix = backup;
    }

    public Texture texture;
    public float angle;

    public Vector2 size;
    public Vector2 position;

    public bool rotateAroundCenter;
    public Vector2 pivotPosition;

    private Rect drawRectangle;
}
