using UnityEngine;

/// <summary>
/// A key of the animal lock: whether it is placed, the slot it belongs in, its highlight and its
/// showing and hiding.
/// </summary>
public abstract class AnimalLockKeySelectable : MonoBehaviour
{
    public abstract bool IsPlaced
    { get; set; }
    public abstract int CorrectAnswer
    { get; }
    public abstract void SetSelected();
    public abstract void UnsetSelected();
    public abstract void VanishingAct();
    public abstract void AppearanceAct();
}
