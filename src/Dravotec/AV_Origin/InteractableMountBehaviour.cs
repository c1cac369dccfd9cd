/*
 * Base for interactions that move the character into a mounted pose at a marker.
 * CreateInteractables builds MountInteractableModel with the character, range and whip checks plus
 * the inspector conditions, and one view, but adds no command. Subclasses call it first and then
 * add their commands to the same model. MountData packs the mount transform and circle settings
 * into an InteractableMount. Its methods turn a character position into the pose to take: either
 * the marker's own pose, or a point on an arc around it facing its centre.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public abstract class InteractableMountBehaviour : InteractableBehaviour
    {
        #region Inspector Variables
     
        [SerializeField][Header("Debug")]
        private bool _drawGizmos;

        [SerializeField]
        [Tooltip("The position where the interaction view will be.")]
        [Header("Components")]
        private Transform _interactableTransform;

        [SerializeField]
        [Tooltip("The characters mounted position/rotation.")]
        private Transform _interactionCharacterTransform;

        /// <summary>
        /// Optional; when left unset, MountTransform falls back to _interactionCharacterTransform.
        /// </summary>
        [Header("Mount Settings")]
        [SerializeField]
        private Transform _mountLocation = null;
        /// <summary>
        /// Circle settings: when enabled, the mount point lies _circleDistance from the mount
        /// transform, within an arc of _circleAngle degrees centred on its forward.
        /// </summary>
        [SerializeField]
        private bool _circleMount = false;
        [SerializeField]
        private float _circleAngle = 360.0f;
        [SerializeField]
        private float _circleDistance = 0.0f;

        /// <summary>
        /// When true, the range check and the view follow their transforms at runtime; when false,
        /// both take the positions read at creation time.
        /// </summary>
        [SerializeField]
        private bool _dynamicPosition = false;

        [SerializeField]
        private List<Condition> _conditions;
        /// <summary>
        /// Protected so subclasses can turn these inspector commands into mount commands.
        /// </summary>
        [SerializeField]
        protected List<CommandBehaviour> _commands;

        [Header("Settings")]
        [SerializeField]
        private float _maxInteractionRadius = 1.0f;

        #endregion Inspector Variables

        #region Constants

        private const float _movementSpeed = 5.0f;
        private const float _rotationSpeed = 180.0f;

        #endregion Constants

        #region Properties

        public InteractableMount MountData
        {
            // Builds a new snapshot on every access; the bool and floats are copied at that
            // moment, while the Transform is held by reference.
            get { return new InteractableMount(MountTransform, _circleMount, _circleDistance, _circleAngle); }
        }

        /// <summary>
        /// Null until CreateInteractables runs, so subclasses may add to it only after calling the
        /// base method.
        /// </summary>
        protected InteractableModel MountInteractableModel { get; private set; }

        private Transform MountTransform
        {
            get { return _mountLocation == null ? _interactionCharacterTransform : _mountLocation; }
        }
        #endregion Properties

        #region Unity API

        protected virtual void Awake()
        {

        }

        #endregion Unity API

        #region InteractableBehaviour Members

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            MountInteractableModel = new InteractableModel();
            MountInteractableModel.AddInteractionConditions(new CanInteractCondition(gameState.MainCharacterMotionSystem));

            if (_dynamicPosition)
            {
                MountInteractableModel.AddInteractionConditions(new TransformInRangeCondition(_interactionCharacterTransform, _maxInteractionRadius, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform));
            }
            else {
                MountInteractableModel.AddInteractionConditions(new TransformInRangeCondition(_interactionCharacterTransform.position, _maxInteractionRadius, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform));
            }

            MountInteractableModel.AddInteractionConditions(new WhipReturnedCondition(gameState.WhipBehaviour.WhipController));

            for (var i = 0; i < _conditions.Count; ++i)
                MountInteractableModel.AddInteractionConditions(_conditions[i]);

            InteractableView view;

            if (_dynamicPosition)
            {
                view = new PositionalHiddenInteractableView(MountInteractableModel, _interactableTransform);
            }
            else {
                view = new PositionalHiddenInteractableView(MountInteractableModel, _interactableTransform.position);
            }
            return new[] { view };
        }
        #endregion InteractableBehaviour Members

        private void OnDrawGizmos()
        {
            if (!_drawGizmos)
                return;

            if (_interactableTransform == null)
                return;

            if (_interactionCharacterTransform == null)
                return;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(_interactableTransform.position, _interactionCharacterTransform.position);
            Gizmos.DrawSphere(_interactableTransform.position, 0.05f);
            Gizmos.DrawSphere(_interactionCharacterTransform.position, 0.05f);
            Gizmos.DrawWireSphere(_interactionCharacterTransform.position, _maxInteractionRadius);
        }

        public class InteractableMount
        {
            #region Properties
            private readonly Transform mountTransform;
            private readonly bool useCircleMount;
            private readonly float circleDistance;
            private readonly float circleAngle;
            #endregion Properties

            #region Constructor
            public InteractableMount(Transform mountTransform, bool useCircleMount, float circleDistance, float circleAngle)
            {
                this.mountTransform = mountTransform;
                this.useCircleMount = useCircleMount;
                this.circleDistance = circleDistance;
                this.circleAngle = circleAngle;
            }
            #endregion Constructor

            public Transform MountTransform { get { return mountTransform; } }
            public bool UseCircleMount { get { return useCircleMount; } }
            public float CircleDistance { get { return circleDistance; } }
            public float CircleAngle { get { return circleAngle; } }

            public Vector3 GetMountPosition(Vector3 position)
            {
                // Without circle mounting, the pose is simply the mount transform's own.
                if (!useCircleMount)
                    return mountTransform.position;

                // This is the signed angle around world up from the mount's forward to the
                // direction of the given position, clamped to half the arc on each side; with a
                // 90° arc, a position 60° off forward is held to 45°.
                var angle = GeoMath.SignedVectorAngle(mountTransform.forward, position - mountTransform.position, Vector3.up);
                angle = Mathf.Clamp(angle, -circleAngle / 2.0f, circleAngle / 2.0f);

                var offset = Quaternion.AngleAxis(angle, Vector3.up) * mountTransform.forward;
                // Rotating forward by that angle and scaling by the distance gives the point on
                // the arc; a distance of 1 puts it one unit from the mount centre.
                return mountTransform.position + (offset * circleDistance);
            }

            public Quaternion GetMountRotation(Vector3 position)
            {
                if (!useCircleMount)
                    return mountTransform.rotation;

                var mountPosition = GetMountPosition(position);
                // The rotation faces from the arc point toward the mount centre, so the character
                // looks inward whichever side it mounts from.
                return Quaternion.LookRotation(mountTransform.position - mountPosition, Vector3.up);
            }
        }
    }
}
