/// <summary>
/// Sets an ITogglable to a wanted state by calling Toggle only when its Toggled value differs, so
/// asking for the current state does nothing.
/// </summary>
public static class TogglableUtil
{
    public static void ToggleOn(ITogglable togglable)
    {
        SetToggled(togglable, true);
    }

    public static void ToggleOff(ITogglable togglable)
    {
        SetToggled(togglable, false);
    }

    public static void SetToggled(ITogglable togglable, bool toggled)
    {
        if (togglable.Toggled != toggled)
        {
            togglable.Toggle();
        }
    }
}
