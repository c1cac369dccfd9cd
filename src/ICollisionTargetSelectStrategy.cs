using UnityEngine;

/// <summary>
/// Casts a selection ray and reports the collider it hits, where, and the point it selects.
/// </summary>
public interface ICollisionTargetSelectStrategy
{
	Ray GetSelectorRay();
	bool GetCollisionTarget(LayerMask layerMask, out Collider collider, out Vector3 hitPosition, out Vector3 selectionPosition);
}
