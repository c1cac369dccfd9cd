/*
 * Base component whose subclasses supply a read-only float through IDynamicFloat.
 */
using UnityEngine;

public abstract class DynamicFloatBehaviour : MonoBehaviour, IDynamicFloat {
    public abstract float Value { get; }
}
