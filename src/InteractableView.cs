/*
 * Base for interactable views: it requires a model, leaves the collider, position and per-frame
 * update to subclasses, and holds the IsSelected flag that the controller sets each frame.
 */
using System;
using UnityEngine;

public abstract class InteractableView : IInteractableView
{
    public InteractableView(InteractableModel interactableModel)
    {
        if (interactableModel == null)
        {
            throw new ArgumentNullException("interactableModel");
        }
        this.InteractableModel = interactableModel;
    }

    public abstract Collider InteractableCollider { get; }

    public abstract Vector3 Position { get; }

    public bool IsSelected { get; set; }

    public InteractableModel InteractableModel { get; private set; }

    public abstract void Update();
}
