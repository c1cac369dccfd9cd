/*
 * Turns a set of Behaviour components on, off, or flips each one's current enabled state.
 */
using UnityEngine;

/// <summary>
/// Command behaviour allowing for script commands to toggle different script components
/// </summary>
public class CommandToggleComponent : CommandBehaviour
{
    public Behaviour[] targetComponents;
    public EToggleType toggleType;

    protected override void DoExecute()
    {
        // Each component is handled on its own, so Toggle on components enabled as [true, false]
        // yields [false, true].
        foreach (Behaviour t in targetComponents)
        {
            switch (toggleType)
            {
                case EToggleType.On:
                    t.enabled = true;
                    break;
                case EToggleType.Off:
                    t.enabled = false;
                    break;
                case EToggleType.Toggle:
                    t.enabled = !t.enabled;
                    break;
                // A value outside the three defined members changes nothing.
                default:
                    break;
            }
        }
    }

    public enum EToggleType
    {
        On,
        Off,
        Toggle,
    }
}
