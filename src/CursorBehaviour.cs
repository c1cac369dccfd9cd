using UnityEngine;

public class CursorBehaviour : MonoBehaviour
{
	private const float cursorSizeFraction = 0.03f; // Of the screen height
	private bool showDefaultCursor = false;
	private Texture2D cursor;
	private Rect cursorRect;

    /// <summary>
    /// Gets or sets the cursor texture to show. If null, no cursor will be shown.
    /// </summary>
    public Texture2D Cursor
    {
        get { return cursor;  }
        set { cursor = value; }
    }


	public bool ShowDefaultCursor
	{
		set { showDefaultCursor = value; }
	}
	
	private bool ShouldDrawCursor
	{
		get { return cursor != null && !showDefaultCursor; }
	}
	
	void Update() 
	{
		// The OS cursor is hidden while the texture is drawn, so only one cursor shows.
		UnityEngine.Cursor.visible = !ShouldDrawCursor;
	}
	
	void OnGUI()
	{
		if (ShouldDrawCursor)
		{
			// Depth 0 draws the cursor above GUI with a greater depth.
			GUI.depth = 0;
	
			float width = Screen.height * cursorSizeFraction;
			// Height keeps the texture aspect ratio; e.g. on 1080 px the width is 32.4 px, and a
			// 64x32 texture gives 16.2 px height.
			float height = width / ((float)cursor.width / cursor.height);

			// The texture is centred on the mouse, with y flipped from bottom-left to GUI
			// coordinates.
			cursorRect.Set(Input.mousePosition.x - width * 0.5f, Screen.height - Input.mousePosition.y - height * 0.5f,
				width, height);
			GUI.DrawTexture(cursorRect, cursor);
		}
	}
}
