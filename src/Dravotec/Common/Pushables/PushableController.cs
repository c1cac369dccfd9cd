/*
 * Links a mount and a pushable while one is attached, turns two input axes into a flat push
 * direction, and forwards updates to the attached pushable. Mount and Dismount must alternate:
 * each one throws when called in the wrong state. Each calls both sides before raising its event.
 */
using System;
using UnityEngine;

namespace Dravotec.Common.Pushables
{
    public class PushableController : IPushableController
    {
        public event ContextEventHandler<IPushableController> OnMountedEvent;
        public event ContextEventHandler<IPushableController> OnDismountedEvent;

        public bool IsMounted
        {
            get { return _pushable != null; }
        }

        public IPushable Pushable
        {
            get { return _pushable; }
        }

        /// <summary>
        /// Reads the axes into x and z, caps the length at 1, optionally rotates into the relative
        /// transform's space, drops the vertical part, and restores the capped length. Example:
        /// axes 1 and 1 give length about 1.41, which is capped to 1.
        /// </summary>
        public Vector2 InputPushDirection
        {
            get
            {
                Vector3 axis = Vector2.zero;
                axis.x = InputCacher.GetAxis(_inputSideways);
                axis.z = InputCacher.GetAxis(_inputForwards);

                float magnitude = Mathf.Min(axis.magnitude, 1f);

                if (_relativeInputTransform != null)
                {
                    axis = _relativeInputTransform.TransformDirection(axis);
                }
                // Removing y after the rotation shortens the vector when the transform is tilted;
                // the normalise below restores the length measured before the rotation.
                axis.y = 0f;

                // A zero vector is left as is instead of being normalised.
                if (axis.sqrMagnitude != 0f)
                {
                    axis = axis.normalized * magnitude;
                }

                return new Vector2(axis.x, axis.z);
            }
        }

        private readonly Transform _relativeInputTransform;
        private IPushableMount _mount;
        private IPushable _pushable;

        private readonly string _inputSideways;
        private readonly string _inputForwards;

        public PushableController(
            string inputSideways,
            string inputForwards,
            string inputDismount,
            Transform relativeInputTransform = null)
        {
            _relativeInputTransform = relativeInputTransform;
            _inputSideways = inputSideways;
            _inputForwards = inputForwards;
        }

        /// <summary>
        /// All checks run before any state changes, so a throw leaves the controller unmounted.
        /// Handlers of OnMountedEvent already see IsMounted as true.
        /// </summary>
        public void Mount(IPushableMount mount, IPushable pushable)
        {
            if (IsMounted)
            {
                throw new InvalidOperationException("Cannot Mount when IsMounted is true.");
            }
            if (mount == null)
            {
                throw new ArgumentNullException("mount");
            }
            if (pushable == null)
            {
                throw new ArgumentNullException("pushable");
            }

            _mount = mount;
            _mount.Mount();

            _pushable = pushable;
            _pushable.Mount();
            
            EventHelper.RaiseEvent(this, OnMountedEvent);
        }

        public void Dismount()
        {
            if (!IsMounted)
            {
                throw new InvalidOperationException("Cannot Dismount when IsMounted is false.");
            }

			// The mount is released before the pushable, and both fields are cleared before the
			// event, so handlers see IsMounted as false.
			_mount.Dismount();
			_mount = null;

            _pushable.Dismount();
            _pushable = null;

            EventHelper.RaiseEvent(this, OnDismountedEvent);
        }

        public void OnUpdate()
        {
            // Does nothing while unmounted.
            if (IsMounted)
            {
                _pushable.OnUpdate();
            }
        }
    }
}
