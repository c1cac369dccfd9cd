using System;
using UnityEngine;

/// <summary>
/// Returns true when a DynamicFloat value is smaller than the provided value.
/// </summary>
public class DynamicFloatSmallerThanCondition : ICondition
{
    private IDynamicFloat _dynamicFloat;
    private float _comparison;

    public DynamicFloatSmallerThanCondition(IDynamicFloat dynamicFloat, float comparison)
    {
        if (dynamicFloat == null)
        {
            throw new ArgumentNullException("dynamicFloat");
        }

        this._dynamicFloat = dynamicFloat;
        this._comparison = comparison;
    }

    /// <summary>
    /// Strictly smaller, so equal values fail; the value is read fresh on every check.
    /// </summary>
    public bool Passes { get { return _dynamicFloat.Value < _comparison; } }
}
