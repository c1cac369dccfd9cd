/*
 * Picks the interactable whose collider is hit by the injected collision selector, with the
 * TileCollision layer excluded from the raycast. It returns the first view that can interact and
 * whose collider is the same object as the hit collider, or null if there is no hit or no match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InteractableCollisionSelectStrategy : IInteractableSelector
    {
        private ICollisionTargetSelectStrategy collisionTargetSelector;

        public InteractableCollisionSelectStrategy(ICollisionTargetSelectStrategy collisionTargetSelector)
        {
            if (collisionTargetSelector == null)
            {
                // The selector is required because every call depends on it.
                throw new ArgumentNullException("collisionTargetSelector");
            }

            this.collisionTargetSelector = collisionTargetSelector;
        }

        public IInteractableView GetSelectionInteractableView(IList<IInteractableView> interactableViews)
        {
            Collider interactableCollider;
            Vector3 hitPosition, selectionPosition;
            
            // NOTE: Make sure selection ray can't hit level tiles
            LayerMask layerMask = LayerHelper.GetExcludeLayerMask("TileCollision");
            // NOTE: Make sure the collision selector is at least able to get a target, even if not a valid one
            var hasTarget = collisionTargetSelector.GetCollisionTarget(layerMask, out interactableCollider,
                out hitPosition, out selectionPosition);

            // With no hit, the list is not searched.
            if (hasTarget)
            {
                for (var i = 0; i < interactableViews.Count; i++)
                {
                    var interactableView = interactableViews[i];
                    // Only one collider is hit. If it belongs to a view that cannot interact, the
                    // result is null even if another interactable lies behind it.
                    if (interactableView.InteractableModel.CanInteract && (interactableView.InteractableCollider == interactableCollider))
                    {
                        return interactableView;
                    }
                }
            }

            return null;
        }
    }
}
