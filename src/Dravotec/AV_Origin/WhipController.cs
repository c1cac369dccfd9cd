/*
 * Player-facing wrapper around an IWhipModel. Throw does not start the throw itself: it raises
 * OnTryThrowEvent with the target, replacing a null target with a DirectionalMissWhipTarget aimed
 * along the main camera's forward. It listens to the model's throw-completed event and passes
 * itself to the current target's OnTargetReached, which for a miss target calls Return; Dispose
 * removes that subscription.
 */
namespace Dravotec.AV_Origin
{
    using System;
    using UnityEngine;

    public class WhipController : IDisposable, IWhipController
    {
        private readonly IWhipModel _model;
        private Transform _controllerBaseTransform;
        private Vector3 _baseTransformOffset;

        private float _maxMissThrowDistance;
        private float _maxMissThrowAngle;
        private int _missThrowRaycastLayerMask;

        public event ContextEventHandler<IWhipTarget> OnTryThrowEvent;

        public WhipController(
            IWhipModel model,
            Transform controllerBaseTransform,
            Vector3 baseTransformOffset,
            float maxMissThrowDistance,
            float maxMissThrowAngle,
            int missThrowRaycastLayerMask)
        {
            _model = model;

            _controllerBaseTransform = controllerBaseTransform;
            _baseTransformOffset = baseTransformOffset;

            _maxMissThrowDistance = maxMissThrowDistance;
            _maxMissThrowAngle = maxMissThrowAngle;
            _missThrowRaycastLayerMask = missThrowRaycastLayerMask;

            // Held for the controller's lifetime; Dispose must run to detach it from the model.
            _model.OnThrowCompletedEvent += HandleThrowCompletedEvent;
        }

        public Vector3 Position
        {
            get
            {
                // The offset is added in world space, so it does not rotate with the base.
                return _controllerBaseTransform.position + _baseTransformOffset;
            }
        }

        public bool CanThrow
        {
            get
            {
                return _model.CanThrow;
            }
        }

        public bool IsReturned
        {
            get
            {
                return _model.IsReturned;
            }
        }

        public IWhipModel Model
        {
            get
            {
                return _model;
            }
        }

        public void Throw(IWhipTarget target)
        {
            // A null target becomes a miss throw; this needs Camera.main to be non-null.
            if (target == null)
            {
                Vector3 forward = Camera.main.transform.forward;
                if (target == null)
                {
                    target = new DirectionalMissWhipTarget(
                        _controllerBaseTransform,
                        _baseTransformOffset,
                        forward,
                        _maxMissThrowDistance,
                        _maxMissThrowAngle,
                        _missThrowRaycastLayerMask);
                }
            }

            // Nothing here calls the model's Throw; the throw proceeds only if a listener acts on
            // this event.
            EventHelper.RaiseEvent(target, OnTryThrowEvent);
        }

        public void Return()
        {
            _model.Return();
        }

        public void ReturnInstant()
        {
            _model.ReturnInstant();
        }

        public void Dispose()
        {
            _model.OnThrowCompletedEvent -= HandleThrowCompletedEvent;
        }

        void HandleThrowCompletedEvent(object sender, EventArgs e)
        {
            // Return clears CurrentTarget, so this only notifies a target still held when the
            // throw completes.
            if (_model.CurrentTarget != null)
            {
                _model.CurrentTarget.OnTargetReached(this);
            }
        }
    }
}
