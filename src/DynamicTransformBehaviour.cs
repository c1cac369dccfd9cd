/*
 * Base component whose subclasses supply a Transform. The implicit cast lets one be used directly
 * wherever a Transform is expected.
 */
using UnityEngine;

public abstract class DynamicTransformBehaviour : MonoBehaviour, IDynamicTransform {
    public abstract Transform Value { get; }

    #region Implicit Cast Operator

    public static implicit operator Transform(DynamicTransformBehaviour dynamicTransform) {
        return dynamicTransform.Value;
    }

    #endregion
}
