/*
 * Owns a SmoothRopeLengthRopeSwingController. Awake builds it around an avatar made from the
 * configured transform, copies the inspector settings into it, and Update then advances it once
 * per frame. AttachToTether and DetachFromTether set or clear the controller's tether point and
 * raise the entered or exited event. Subclasses can supply another avatar through
 * CreateRopeSwingAvatar. Settings are copied only in Awake, so inspector changes made later do not
 * reach the controller.
 */
using System;
using UnityEngine;

namespace Dravotec.Common.RopeSwing {
    public class RopeSwingBehaviour : MonoBehaviour {
        [Header("Debug")]
        [SerializeField]
        private bool _drawGizmos;

        [Header("Components")]
        [SerializeField]
        protected Transform _avatarTransform;

        protected SmoothRopeLengthRopeSwingController _ropeSwingController;

        [Header("Rope Swing Settings")]
        [SerializeField]
        protected Vector3 _avatarBaseAcceleration = new Vector3(0, -9.81f, 0);
        [SerializeField]
        protected float _avatarDrag = 0.1f;
        [SerializeField]
        protected float _targetRopeLength = 5;
        [SerializeField]
        protected float _ropeLengthChangeSpeed = 1f;
        [SerializeField]
        protected float _speedModifier = 1f;
        [SerializeField]
        protected bool _rotateAvatarToTether = true;
        [SerializeField]
        protected float _maxVelocity = 2000f;
        /// <summary>
        /// The default curve maps a height index of 0 to 1 and falls to 0 at 0.1. The controller
        /// uses its output as the fraction of upward speed to remove.
        /// </summary>
        [SerializeField]
        protected AnimationCurve _heightBreakCurve = AnimationCurve.Linear(0, 1, 0.1f, 0);

        public IRopeSwingController RopeSwingController {
            get {
                return _ropeSwingController;
            }
        }

        public event EventHandler<EventArgs> OnEnteredRopeSwingEvent;
        public event EventHandler<EventArgs> OnExitedRopeSwingEvent;

        protected virtual void Awake() {
            // The virtual CreateRopeSwingAvatar runs before ApplySettings, so an avatar from an
            // override still receives the drag setting.
            _ropeSwingController = new SmoothRopeLengthRopeSwingController(CreateRopeSwingAvatar());

            ApplySettings();
        }

        private void ApplySettings() {
            _ropeSwingController.TargetRopeLength = _targetRopeLength;
            _ropeSwingController.RopeLengthChangeSpeed = _ropeLengthChangeSpeed;
            _ropeSwingController.RotateAvatarToTether = _rotateAvatarToTether;
            _ropeSwingController.SpeedModifier = _speedModifier;
            _ropeSwingController.MaxVelocity = _maxVelocity;
            _ropeSwingController.Avatar.Drag = _avatarDrag;
            _ropeSwingController.HeightBreakCurve = _heightBreakCurve;
        }

        protected virtual void Update() {
            _ropeSwingController.OnUpdate();
        }

        protected virtual IRopeSwingAvatar CreateRopeSwingAvatar() {
            return new RopeSwingAvatar(_avatarTransform);
        }

        /// <summary>
        /// The controller's SetTetherPoint sets the target length to the current distance.
        /// Overwriting the target afterwards makes the rope ease from that distance toward
        /// maxRopeLength at RopeLengthChangeSpeed. Reversing the two steps would lose the new
        /// target.
        /// </summary>
        public virtual void AttachToTether(IRopeSwingTetherPoint tetherPoint, float maxRopeLength) {
            _ropeSwingController.SetTetherPoint(tetherPoint);
            _targetRopeLength = maxRopeLength;
            _ropeSwingController.TargetRopeLength = _targetRopeLength;

            EventHelper.RaiseEvent(this, OnEnteredRopeSwingEvent, EventArgs.Empty);
        }

        /// <summary>
        /// Passing null detaches the controller and sets both its rope length and its target length
        /// to zero. The exited event is raised even when nothing was attached.
        /// </summary>
        public virtual void DetachFromTether() {
            _ropeSwingController.SetTetherPoint(null);

            EventHelper.RaiseEvent(this, OnExitedRopeSwingEvent, EventArgs.Empty);
        }

        private void OnDrawGizmos() {
            if (!_drawGizmos) {
                return;
            }

            // The controller only exists once Awake has run, so in edit mode it is still null and
            // nothing is drawn.
            if (_ropeSwingController != null) {
                if (_ropeSwingController.IsAttachedToTetherPoint) {
                    Gizmos.color = Color.magenta;
                    Gizmos.DrawLine(_ropeSwingController.TetherPoint.Position, _ropeSwingController.Avatar.Position);
                    Gizmos.DrawSphere(_ropeSwingController.TetherPoint.Position, 0.2f);
                    Gizmos.DrawSphere(_ropeSwingController.Avatar.Position, 0.2f);
                }
            }
        }
    }
}
