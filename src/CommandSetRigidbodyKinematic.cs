/*
 * Sets the kinematic flag of the target's Rigidbody, logging instead when the target has none.
 */
using UnityEngine;

public class CommandSetRigidbodyKinematic : CommandTargeted
{
    public bool value = true;

    protected override void DoExecute()
    {
        Rigidbody rigidbody = Target.GetComponent<Rigidbody>();
        if (rigidbody)
        {
            rigidbody.isKinematic = value;
        }
        else
        {
            Debug.Log("No Rigidbody component found");
        }
    }
}
