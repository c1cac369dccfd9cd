/*
 * Contract the rotator puzzle relies on: OnUpdate runs every frame, SelectedUpdate runs only while
 * selected, IsBusy holds off selection changes, and the two selection methods toggle highlighting.
 */
using UnityEngine;

public abstract class RotatorSelectable : MonoBehaviour
{
    public abstract bool IsRotating { get; set; }
    public abstract bool IsBusy { get; }
    public abstract void SelectedUpdate(AudioClip clip, AudioSource source);
    public abstract void OnUpdate();
    public abstract void SetSelected();
    public abstract void UnsetSelected();
}
