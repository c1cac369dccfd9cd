/*
 * Makes an object a whip target that, once the whip reaches it, starts pulling the assigned
 * pullable. CreateInteractables stores the game's pullable controller and builds one interaction
 * whose command throws the whip at this object. That interaction is guarded by optional range and
 * facing checks, whip, pullable and character conditions, and the inspector conditions.
 * OnTargetReached then hands the pullable to the stored controller, so it depends on
 * CreateInteractables having run. Awake caches the transform that the conditions, the view and
 * Position all read.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class InteractablePullableWhipTargetBehaviour : BaseWhipTarget, IWhipTarget
    {
        #region Constants

        private const float _rotationSpeed = 180.0f;

        #endregion Constants

        #region Inspector Variables

        [SerializeField]
        [Header("Debug")]
        private bool _drawInteractionCone = false;

        [SerializeField]
        [Header("Components")]
        private PullableBehaviour _pullable;
        /// <summary>
        /// Serialized without an initializer, so it stays 0 unless set in the inspector; it sizes
        /// both the range check and the gizmo cone.
        /// </summary>
        [SerializeField]
        private float _maxInteractionRange;

        [SerializeField]
        private List<Condition> _conditions;

        [Header("Settings")]
        [SerializeField]
        private bool _useConeCheck = true;
        /// <summary>
        /// Full opening of the facing cone in degrees; the gizmo draws half of it to each side.
        /// </summary>
        [SerializeField]
        private float _maxInteractionAngle = 45.0f;

        #endregion Inspector Variables

        #region Variables
        private Transform _transform;
        private IPullableController _pullableController;

        #endregion Variables

        #region Properties
        public bool IsAttachable
        {
            // Always attachable; no state is consulted.
            get { return true; }
        }
        #endregion Properties

        #region Unity API

        private void Awake()
        {
            _transform = transform;
        }

        #endregion Unity API


        #region InteractableBehaviour Members
        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            // Stored for OnTargetReached, which receives no game state to read it from.
            _pullableController = gameState.PullableController;
            var logic = new InteractableModel();
            logic.AddInteractionCommand(new ThrowWhipCommand(gameState.WhipBehaviour.WhipController, this, false));

            // When off, neither distance nor facing is checked, leaving only the whip, pullable,
            // character and inspector conditions.
            if (_useConeCheck)
            {
                logic.AddInteractionConditions(new TransformInRangeCondition(_transform, _maxInteractionRange, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform));
                logic.AddInteractionConditions(new DirectionMaxAngleCondition(_transform, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform, _maxInteractionAngle));
            }

            logic.AddInteractionConditions(new CanThrowWhipCondition(gameState.WhipBehaviour.WhipController));
            logic.AddInteractionConditions(new CanPullPullableCondition(_pullable.Pullable));
            logic.AddInteractionConditions(new CanInteractCondition(gameState.MainCharacterMotionSystem));

            for (var i = 0; i < _conditions.Count; ++i)
                logic.AddInteractionConditions(_conditions[i]);


            InteractableView view = new PositionalHiddenInteractableView(logic, _transform);
            return new[] { view };
        }
        #endregion InteractableBehaviour Members

        #region IWhipTarget Members

        public Vector3 Position
        {
            get { return _transform.position; }
        }

        public float ThrowWhipSpeedModifier
        {
            // Constant factor handed to the whip for this target's throw speed.
            get { return 2.0f; }
        }

        public void OnTargetReached(IWhipController controller)
        {
            _pullableController.BeginPull(_pullable.Pullable);
        }

        private void OnDrawGizmos()
        {
            // The yellow marker is drawn even when _drawInteractionCone is off.
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position, 0.1f);

            if (!_drawInteractionCone)
                return;

            // Rotating forward by half the angle each way, around the right axis and then the up
            // axis, gives four edge rays; with 45°, each ray leans 22.5° from forward and reaches
            // _maxInteractionRange.
            var topRightCorner = transform.position + (Quaternion.AngleAxis(_maxInteractionAngle * 0.5f, transform.right) * transform.forward * _maxInteractionRange);
            var bottomRightCorner = transform.position + (Quaternion.AngleAxis(-_maxInteractionAngle * 0.5f, transform.right) * transform.forward * _maxInteractionRange);

            var topLeftCorner = transform.position + (Quaternion.AngleAxis(_maxInteractionAngle * 0.5f, transform.up) * transform.forward * _maxInteractionRange);
            var bottomLeftCorner = transform.position + (Quaternion.AngleAxis(-_maxInteractionAngle * 0.5f, transform.up) * transform.forward * _maxInteractionRange);

            var endDetectionCircleCenter = transform.position + transform.forward * _maxInteractionRange;

            Gizmos.DrawLine(transform.position, endDetectionCircleCenter);


            Gizmos.DrawLine(transform.position, topRightCorner);
            Gizmos.DrawLine(transform.position, bottomRightCorner);

            Gizmos.DrawLine(transform.position, topLeftCorner);
            Gizmos.DrawLine(transform.position, bottomLeftCorner);

            // Joining the forward end to each ray's end outlines the cone's far face.
            Gizmos.DrawLine(endDetectionCircleCenter, topRightCorner);
            Gizmos.DrawLine(endDetectionCircleCenter, bottomRightCorner);

            Gizmos.DrawLine(endDetectionCircleCenter, topLeftCorner);
            Gizmos.DrawLine(endDetectionCircleCenter, bottomLeftCorner);

            
        }
        #endregion IWhipTarget Members
    }
}
