/*
 * Picks the interactable closest to the centre of the main camera's view. Among views whose model
 * can interact, it returns the one with the smallest angle between camera forward and the
 * direction to the view, if that angle is below 60 degrees. It returns null with no main camera or
 * no candidate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InteractableCameraAngleSelectStrategy : IInteractableSelector
    {
        private const float maxAngle = 60;

        public IInteractableView GetSelectionInteractableView(IList<IInteractableView> interactableViews)
        {
            if (Camera.main == null)
            {
                return null;
            }

            var forward = Camera.main.transform.forward;
            var origin = Camera.main.transform.position;

            // Read only after bestInteractableView is set, so its 0 start never wins by itself.
            var bestAngle = 0f;
            IInteractableView bestInteractableView = null;

            for (var i = 0; i < interactableViews.Count; i++)
            {
                if (!interactableViews[i].InteractableModel.CanInteract)
                {
                    continue;
                }

                var viewAngle = Vector3.Angle(forward, interactableViews[i].Position - origin);
                if (viewAngle < maxAngle)
                {
                    // A strict less-than, so on equal angles the earlier view in the list is kept.
                    if ((bestInteractableView == null) || (viewAngle < bestAngle))
                    {
                        bestAngle = viewAngle;
                        bestInteractableView = interactableViews[i];
                    }
                }
            }

            return bestInteractableView;
        }
    }
}
