using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Selects by a ray from the main camera along its view direction.
    /// </summary>
    public class CameraCollisionTargetSelectStrategy : ICollisionTargetSelectStrategy
    {
        /// <summary>
        /// Distance along the ray used as the selection point when nothing is hit.
        /// </summary>
        private const float noHitSelectedPositionOffset = 6f;

        public Ray GetSelectorRay()
        {
            var ray = GetSelectionRay();
            return ray ?? default(Ray);
        }

        public bool GetCollisionTarget(LayerMask layerMask, out Collider collider, out Vector3 hitPosition,
            out Vector3 selectionPosition)
        {
            RaycastHit hit = default(RaycastHit);
            var ray = GetSelectionRay();
            // The raycast only tests colliders on layers included in layerMask.
            collider = ray != null && Physics.Raycast(ray.Value, out hit, Mathf.Infinity, layerMask) ? hit.collider : null;
            // NOTE: Implicit convertion from Collider to bool checks if not null.
            hitPosition = collider ? hit.point : Vector3.zero;
            selectionPosition = collider ? hitPosition : ray?.GetPoint(noHitSelectedPositionOffset) ?? Vector3.zero;
            // NOTE: Implicit convertion from Collider to bool checks if not null.
            return collider;
        }

        private Ray? GetSelectionRay()
        {
            var camera = Camera.main;
            // NOTE: Implicit convertion from Camera to bool checks if not null.
            return camera ? new Ray(camera.transform.position, camera.transform.forward) : default(Ray);
        }
    }
}
