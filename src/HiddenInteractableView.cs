/*
 * View for an interactable with no scene object: it has no collider, reports the origin as its
 * position and does nothing on update.
 */
using UnityEngine;

public class HiddenInteractableView : InteractableView
{
    public HiddenInteractableView(InteractableModel interactableModel)
        : base(interactableModel)
    {
    }

    public override Collider InteractableCollider
    {
        get { return null; }
    }

    public override Vector3 Position
    {
        get { return Vector3.zero; }
    }

    public override void Update()
    {
    }
}
