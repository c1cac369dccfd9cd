using UnityEngine;

/// <summary>
/// A dynamic transform that is the Transform set in the inspector; null while none is set.
/// </summary>
public class TransformReferenceBehaviour : DynamicTransformBehaviour {
    public Transform reference;

    public override Transform Value { get { return reference; } }
}
