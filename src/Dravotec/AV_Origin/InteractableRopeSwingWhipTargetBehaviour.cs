/*
 * Makes a scene object into a whip target the player can swing from. CreateInteractables takes the
 * game state, stores the rope swing and vehicle systems, and builds one hidden positional
 * interactable whose command throws the whip at this object. When the whip arrives,
 * OnTargetReached leaves any vehicle, attaches the rope swing to this object's tether point and
 * runs the attach commands. The optional swing-avoidance colliders start off. They are switched on
 * when a rope swing is entered on this target's tether point, and switched off on any rope swing
 * exit.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravotec.Common.RopeSwing;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// Interactable behaviour for rope swing whip targets, placed in the scene and required to have behaviours attached to them. 
    /// These targets are directly interacted with instead of through the state system.
    /// </summary>
    public class InteractableRopeSwingWhipTargetBehaviour : BaseWhipTarget, IWhipTarget
    {
        /// <summary>
        /// Margin passed to TransformAboveCondition together with this target's transform and the
        /// character's transform.
        /// </summary>
        private const float _heightMargin = 0.5f;

        [SerializeField]
        [Header("Debug")]
        private bool _drawGizmos;

        /// <summary>
        /// Radius used by the range condition and by the red debug gizmo sphere.
        /// </summary>
        [SerializeField]
        private float _maxInteractionDistance = 10;

        /// <summary>
        /// Rope length handed to AttachToTether when the whip reaches this target.
        /// </summary>
        [SerializeField]
        private float _maxRopeLength = 8;

        /// <summary>
        /// When set, the tether point and the range condition follow the transform. Otherwise they
        /// use the position captured when each of them is first built, because Vector3 is copied by
        /// value.
        /// </summary>
        [SerializeField]
        [Header("Settings")]
        private bool _dynamicPosition;

        [SerializeField]
        private List<Condition> _conditions;

        /// <summary>
        /// Executed in list order after an attach, and only when the rope swing behaviour is known.
        /// </summary>
        [SerializeField]
        private List<CommandBehaviour> _attachCommands;

        [SerializeField]
        private GameObject _swingAvoidanceColliderRoot;

        private Transform _transform;
        private RopeSwingBehaviour _ropeSwingBehaviour;
        private VehicleSystem _vehicleSystem;
        private ICondition _rangeCondition;
        private RopeSwingTetherPoint _ropeSwingTetherPoint;

        public bool IsAttachable { get { return true; } }

        public RopeSwingTetherPoint RopeSwingTetherPoint
        {
            get
            {
                // Built on first access and then reused, so the same instance goes to the
                // attached-to condition, to AttachToTether and to the entered-event check. It
                // reads _transform, so Awake must have run first.
                if (_ropeSwingTetherPoint == null)
                {
                    if (_dynamicPosition)
                    {
                        _ropeSwingTetherPoint = new RopeSwingTetherPoint(_transform);
                    }
                    else
                    {
                        _ropeSwingTetherPoint = new RopeSwingTetherPoint(Position);
                    }
                }
                return _ropeSwingTetherPoint;
            }
        }

        void Awake()
        {
            // Cached for Position, the tether point and the interactable view.
            _transform = transform;

            // make sure to switch off rope swing collider
            if (_swingAvoidanceColliderRoot != null)
            {
                _swingAvoidanceColliderRoot.SetActive(false);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The handlers are attached only in CreateInteractables, so a target destroyed before
            // that call has nothing to detach.
            if(_ropeSwingBehaviour != null)
            {
                _ropeSwingBehaviour.OnEnteredRopeSwingEvent -= HandleEnteredRopeSwingEvent;
                _ropeSwingBehaviour.OnExitedRopeSwingEvent -= HandleExitedRopeSwingEvent;
            }
        }

        /// <summary>
        /// Subscribes to rope swing enter and exit and returns a single view. Conditions are added
        /// in this order: not already attached to this target's tether point, in range of the
        /// character, whip can be thrown, the above check against the character with _heightMargin,
        /// and then each inspector condition.
        /// </summary>
        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            _ropeSwingBehaviour = gameState.RopeSwingBehaviour;
            _vehicleSystem = gameState.VehicleSystem;

            _ropeSwingBehaviour.OnEnteredRopeSwingEvent += HandleEnteredRopeSwingEvent;
            _ropeSwingBehaviour.OnExitedRopeSwingEvent += HandleExitedRopeSwingEvent;

            InteractableModel postIntModel = new InteractableModel();
            postIntModel.AddInteractionCommand(new ThrowWhipCommand(gameState.WhipBehaviour.WhipController, this, false));

            if(_dynamicPosition)
            {
                _rangeCondition = new TransformInRangeCondition(_transform, _maxInteractionDistance, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform);
            }
            else
            {
                _rangeCondition = new TransformInRangeCondition(Position, _maxInteractionDistance, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform);
            }

            postIntModel.AddInteractionConditions(new NegativeCondition(new RopeSwingAttachedToCondition(gameState.RopeSwingBehaviour.RopeSwingController, RopeSwingTetherPoint)));
            postIntModel.AddInteractionConditions(_rangeCondition);
            postIntModel.AddInteractionConditions(new CanThrowWhipCondition(gameState.WhipBehaviour.WhipController));
            postIntModel.AddInteractionConditions(new TransformAboveCondition(_transform, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform, _heightMargin));

            // The inspector list is iterated without a null check.
            for(int i = 0; i < _conditions.Count; i++) {
                postIntModel.AddInteractionConditions(_conditions[i]);
            }

            InteractableView postIntView = new PositionalHiddenInteractableView(postIntModel, _transform);

            return new InteractableView[] { postIntView };
        }

        #region IWhipTarget implementation
        public Vector3 Position { get { return _transform.position; } }
        public float ThrowWhipSpeedModifier { get { return 2; } }
        /// <summary>
        /// Any vehicle is exited first. If there is no rope swing behaviour, which is the case
        /// before CreateInteractables has run, the whip is sent back through controller.Return and
        /// nothing is attached.
        /// </summary>
        public void OnTargetReached(IWhipController controller) {
            if(_vehicleSystem != null) {
                if(_vehicleSystem.IsInVehicle) {
                    _vehicleSystem.ExitVehicle(false);
                }
            }

            if(_ropeSwingBehaviour != null)
            {
                _ropeSwingBehaviour.AttachToTether(RopeSwingTetherPoint, _maxRopeLength);

                for(int i = 0; i < _attachCommands.Count; i++) {
                    _attachCommands[i].Execute();
                }
            }
            else
            {
                controller.Return();
            }
        }
        #endregion

        /// <summary>
        /// The small yellow marker is always drawn. The translucent interaction-range sphere is
        /// drawn only when _drawGizmos is set. This uses transform rather than _transform because
        /// Awake may not have run in the editor.
        /// </summary>
        void  OnDrawGizmos() {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position, 0.1f);

            if(!_drawGizmos) return;

            Gizmos.color = new Color(1, 0, 0, 0.25f);
            Gizmos.DrawSphere(transform.position, _maxInteractionDistance);
        }

        private void HandleEnteredRopeSwingEvent(object sender, System.EventArgs e)
        {
            // if our ropeswing is the one that is created, enabled the colliders
            if(_swingAvoidanceColliderRoot != null && _ropeSwingBehaviour.RopeSwingController.TetherPoint == this.RopeSwingTetherPoint)
            {
                _swingAvoidanceColliderRoot.SetActive(true);
            }
        }

        void HandleExitedRopeSwingEvent(object sender, System.EventArgs e)
        {
            // stop collisions from messing with us when the rope swing is unattached
            if(_swingAvoidanceColliderRoot != null)
            {
                // The colliders are switched off on any exit, whichever target was attached.
                _swingAvoidanceColliderRoot.SetActive(false);
            }
        }
    }
}
