using UnityEngine;

/// <summary>
/// Represents a GUI object.
/// </summary>
public abstract class HUDElement : MonoBehaviour
{
    //! The rendering depth of the element.
    public int depth = 0;

    /// <summary>
    /// Starts hidden; Show must be called before OnGUI draws anything.
    /// </summary>
    private bool visible = false;

    //! @return Gets a value indicating whether the element is visible.
    public bool Visible
    {
        get
        {
            return visible;
        }
    }

    /// <summary>
    /// Sets the visibility of the element.
    /// </summary>
    /// <param name="visible">Whether the element is visible.</param>
    public void SetVisible(bool visible)
    {
        // Show and Hide each fire their event only when the state actually changes, so repeated
        // calls with the same value do nothing.
        if (visible)
        {
            Show();
        }
        if (!visible)
        {
            Hide();
        }
    }

    /// <summary>
    /// Sets the element to visible.
    /// </summary>
    public void Show()
    {
        if (!visible)
        {
            visible = true;
            OnShow();
        }
    }

    /// <summary>
    /// Hide the element.
    /// </summary>
    public void Hide()
    {
        if (visible)
        {
            visible = false;
            OnHide();
        }
    }
    

    /// <summary>
    /// Unity callback that occurs every time the GUI is drawn.
    /// </summary>
    private void OnGUI()
    {
        if (visible)
        {
            // GUI.depth is set before drawing so Unity orders this component's OnGUI against other
            // MonoBehaviours by depth.
            GUI.depth = depth;
            Draw();
        }
    }
    
    /// <summary>
    /// Raises the show event.
    /// </summary>
    protected virtual void OnShow() {}

    /// <summary>
    /// Raises the hide event.
    /// </summary>
    protected virtual void OnHide() {}

    /// <summary>
    /// Draw the GUI element.
    /// </summary>
    protected abstract void Draw();
}
