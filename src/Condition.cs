using UnityEngine;

/// <summary>
/// A condition placed on a game object, so scenes can wire it to the behaviours that poll it.
/// </summary>
public abstract class Condition : MonoBehaviour, ICondition
{
    public abstract bool Passes { get; }
}
