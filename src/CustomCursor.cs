/*
 * Holds static cursor settings and applies them to Unity's Cursor at once from each setter; the OS
 * cursor shows only when CursorVisible is true and SoftwareCursor is false.
 */
using UnityEngine;

public static class CustomCursor
{
    static bool softwareCursor = false;

    /// <value>
    /// If true the cursor will be drawn with OnGUI and hidden in the OS cursor.
    /// </value>
    public static bool SoftwareCursor
    {
        get { return softwareCursor; }
        set
        {
            softwareCursor = value;
            UpdateCursorVisible();
        }
    }

    static bool cursorLocked = false;

    public static bool CursorLocked
    {
        get { return cursorLocked;  }
        set
        {
            cursorLocked = value;
            // True maps to Locked and false to None.
            Cursor.lockState = value?CursorLockMode.Locked:CursorLockMode.None;
        }
    }

    static bool cursorVisible = true;

    public static bool CursorVisible
    {
        get { return cursorVisible; }
        set
        {
            cursorVisible = value;
            UpdateCursorVisible();
        }
    }

    static void UpdateCursorVisible()
    {
        // Both setters call this, so either flag alone can hide the OS cursor.
        Cursor.visible = CursorVisible && !SoftwareCursor;
    }
}
