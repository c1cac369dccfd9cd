using UnityEngine;

/// <summary>
/// The scene side of an interactable: where it is, what can select it, and whether the controller
/// has selected it this frame.
/// </summary>
public interface IInteractableView
{
    InteractableModel InteractableModel { get; }

    Vector3 Position { get; }

    Collider InteractableCollider { get; }

    bool IsSelected { get; set; }

    void Update();
}
