/*
 * Enables or disables a Behaviour, defaulting to this component itself when none is assigned.
 */
using UnityEngine;

public class CommandSetEnabled : CommandBehaviour
{
    public Behaviour Target;


    public bool SetEnabled = true;


    protected override void Start()
    {
        // Force target to be self if unset
        if (Target == null)
            Target = this;

        // The default target is set before base Start so executeAtStart already uses it.
        base.Start();
    }

    protected override void DoExecute()
    {
        Target.enabled = SetEnabled;
    }
}
