/*
 * Base class that lets a view effect be a component on a scene object.
 */
using UnityEngine;

public abstract class InteractableViewEffectBehaviour : MonoBehaviour, IInteractableViewEffect
{
    public abstract void OnUpdate(IInteractableView view);
}
