using UnityEngine;

/// <summary>
/// Copies a feature of its own object, such as a component or a camera setting, onto another object.
/// </summary>
public abstract class DuplicatorBehaviour : MonoBehaviour {
    public abstract void DuplicateTo(GameObject target);
}
