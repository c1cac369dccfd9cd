/*
 * Holds a rider on a mount transform. OnEnter, and each OnUpdate while mounted, copy the mount's
 * position and rotation onto the rider; OnExit moves the rider to the exit transform if one was
 * given. The instant flags are not used, and events fire after the rider has been placed.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Keeps the rider's transform on the mount position while mounted and puts it on the exit
    /// position on leaving. Without an exit position the rider is left where the mount was.
    /// </summary>
    public class TransformVehicleMount : IVehicleMount
    {
        private readonly Transform _mountPosition;
        private readonly Transform _riderTransform;
        private readonly Transform _exitPosition;

        private bool _isMounted;

        public TransformVehicleMount(Transform mountPosition, Transform riderTransform, Transform exitPosition)
        {
            if (mountPosition == null)
            {
                throw new ArgumentNullException("mountPosition");
            }

            if (riderTransform == null)
            {
                throw new ArgumentNullException("riderTransform");
            }

            _mountPosition = mountPosition;
            _riderTransform = riderTransform;
            // May be null, unlike the other two transforms.
            _exitPosition = exitPosition;
        }

        public event ContextEventHandler<IVehicleMount> OnVehicleEnteredEvent;
        public event ContextEventHandler<IVehicleMount> OnVehicleExitedEvent;

        public void OnEnter(bool enterInstant)
        {
            _isMounted = true;
            PlaceRider(_mountPosition);

            EventHelper.RaiseEvent<IVehicleMount>(this, OnVehicleEnteredEvent);
        }

        public void OnExit(bool instant)
        {
            _isMounted = false;
            if (_exitPosition != null)
            {
                PlaceRider(_exitPosition);
            }

            EventHelper.RaiseEvent<IVehicleMount>(this, OnVehicleExitedEvent);
        }

        /// <summary>
        /// Has to be called every frame while mounted, or the rider stays behind when the mount
        /// moves.
        /// </summary>
        public void OnUpdate()
        {
            if (_isMounted)
            {
                PlaceRider(_mountPosition);
            }
        }

        /// <summary>
        /// Copies world position and rotation only; scale is left as it is.
        /// </summary>
        private void PlaceRider(Transform place)
        {
            _riderTransform.position = place.position;
            _riderTransform.rotation = place.rotation;
        }
    }
}
