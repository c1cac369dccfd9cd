/*
 * Activates or deactivates the target GameObject, which CommandTargeted defaults to this
 * component's own object.
 */
using UnityEngine;

public class CommandSetActive : CommandTargeted
{
    public bool Active = true;

    protected override void DoExecute()
    {
        Target.SetActive(Active);
    }
}
