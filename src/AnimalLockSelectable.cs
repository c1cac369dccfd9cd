using UnityEngine;

/// <summary>
/// A lock slot of the animal lock: its position, the key shown in it, its neighbours for navigation
/// and the key placed in it.
/// </summary>
public abstract class AnimalLockSelectable : MonoBehaviour
{
    public abstract GameObject KeyInLock
    { get; }
    public abstract float X
    { get; }
    public abstract float Y
    { get; }
    public abstract float Z
    { get; }
    public abstract AnimalLock LeftArr
    { get; }
    public abstract AnimalLock RightArr
    { get; }
    public abstract AnimalLock UpArr
    { get; }
    public abstract AnimalLock DownArr
    { get; }
    public abstract AnimalLockKey Keyed
    { get; set; }
}
