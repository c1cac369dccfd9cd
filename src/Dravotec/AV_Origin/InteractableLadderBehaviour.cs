/*
 * Represents a ladder as a vertical segment rising _ladderHeight units from the _ladderBottom
 * transform, and offers up to two mount interactions, one at the top and one at the bottom. Awake
 * creates the LadderController that the LadderController property exposes and the mount commands
 * share, so CreateInteractables relies on Awake having run first. Each mount interaction checks
 * ladder usability, the character's distance from a mount point offset along the ladder's facing,
 * and the whip, then mounts through MountLadderCommand. All geometry is derived on demand from the
 * bottom transform's position and rotation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class InteractableLadderBehaviour : InteractableBehaviour, ILadder
    {
        #region Constants

        /// <summary>
        /// Radius of the range check around each mount point, also drawn as the gizmo wire sphere.
        /// </summary>
        private const float _mountRadius = 1.0f;

        /// <summary>
        /// These local offsets are rotated by the ladder's facing: the top mount point sits 0.5
        /// units forward of the top, and the bottom one 0.5 units behind the bottom.
        /// </summary>
        private readonly Vector3 _topMountAreaOffset = new Vector3(0.0f, 0.0f, 0.5f);
        private readonly Vector3 _bottomMountAreaOffset = new Vector3(0.0f, 0.0f, -0.5f);

        /// <summary>
        /// These view offsets are world-up and are not rotated by LadderForwardRotation.
        /// </summary>
        private readonly Vector3 _topMountInteractablePositionOffset = new Vector3(0.0f, 0.5f, 0.0f); // Ladder Top Position + 0.5m Up
        private readonly Vector3 _bottomMountInteractablePositionOffset = new Vector3(0.0f, 1.5f, 0.0f); // Ladder Bottom Position + 1.5m Up

        #endregion Constants

        #region Inspector Variables

        [Header("Debug")]
        [SerializeField]
        private bool _drawGizmos;

        [Header("Components")]
        [SerializeField]
        private Transform _ladderBottom;

        [SerializeField]
        private List<Condition> _conditions;

        [Header("Settings")]
        [SerializeField]
        private bool _canMountFromTop = true;
        [SerializeField]
        private bool _canMountFromBottom = true;
        /// <summary>
        /// Whole units of height; this value also sets Steps at two per unit.
        /// </summary>
        [SerializeField]
        private int _ladderHeight = 4;

        #endregion Inspector Variables

        #region Variables
        private LadderController _ladderController;

        #endregion Variables

        #region Properties

        public Collider Collider
        {
            // Looks the component up on every access instead of caching it.
            get { return GetComponent<Collider>(); }
        }

        public Vector3 LadderTop
        {
            // Only Y is raised, so the ladder is vertical whatever the bottom's rotation; for
            // example, a bottom at (0,0,0) with height 4 gives a top at (0,4,0).
            get { return LadderBottom + new Vector3(0, _ladderHeight, 0); }
        }

        public Vector3 LadderBottom
        {
            get { return _ladderBottom.position; }
        }

        public Quaternion LadderForwardRotation
        {
            get { return _ladderBottom.rotation; }
        }

        public Vector3 TopMountCenter
        {
            // With identity rotation and the ladder above, the top mount centre is (0,4,0.5) and
            // the bottom one is (0,0,-0.5).
            get { return LadderTop + (LadderForwardRotation * _topMountAreaOffset); }
        }

        public Vector3 BottomMountCenter
        {
            get { return LadderBottom + (LadderForwardRotation * _bottomMountAreaOffset); }
        }

        public Vector3 TopMount
        {
            get { return TopMountCenter; }
        }

        public Vector3 BottomMount
        {
            get { return BottomMountCenter; }
        }

        public LadderController LadderController { get { return _ladderController; } }

        public int Steps
        {
            // Two steps per unit of height, so a height of 4 gives 8 steps.
            get { return _ladderHeight * 2; }
        }

        #endregion Properties

        #region Unity API

        private void Awake()
        {
            _ladderController = new LadderController(this);
        }

        #endregion Unity API

        #region InteractableBehaviour Members

        protected override InteractableController GetInteractableController(GameState gameState)
        {
            return gameState.InteractableController;
        }

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            List<InteractableView> views = new List<InteractableView>();

            if (_canMountFromTop)
                views.Add(CreateLadderMountInteractable(gameState.MainCharacterMotionSystem, gameState.WhipBehaviour.WhipController, true));

            if (_canMountFromBottom)
                views.Add(CreateLadderMountInteractable(gameState.MainCharacterMotionSystem, gameState.WhipBehaviour.WhipController, false));

            return views.ToArray();
        }

        #endregion InteractableBehaviour Members

        #region Methods

        private InteractableView CreateLadderMountInteractable(CharacterMotionSystemBehaviour mainCharacterMotionSytem, IWhipController whipController, bool mountFromTop)
        {
            var mountPosition = mountFromTop ? TopMountCenter : BottomMountCenter;
            // For the example ladder, the view appears at (0,4.5,0) when mounting from the top and
            // at (0,1.5,0) when mounting from the bottom.
            var ladderInteractablePosition = mountFromTop ? LadderTop + _topMountInteractablePositionOffset : LadderBottom + _bottomMountInteractablePositionOffset;

            var logic = new InteractableModel();
            logic.AddInteractionCommand(new MountLadderCommand(_ladderController, mainCharacterMotionSytem, mountFromTop));
            logic.AddInteractionConditions(new LadderUsableCondition(_ladderController, mainCharacterMotionSytem));
            // The mount point is passed as a Vector3, so the range centre is fixed when the
            // interactables are created and does not follow a ladder moved later.
            logic.AddInteractionConditions(new TransformInRangeCondition(mountPosition, _mountRadius, mainCharacterMotionSytem.CharacterMotionSystem.CharacterController.transform));
            logic.AddInteractionConditions(new CanInteractCondition(mainCharacterMotionSytem));
            logic.AddInteractionConditions(new WhipReturnedCondition(whipController));

            for (var i = 0; i < _conditions.Count; ++i)
                logic.AddInteractionConditions(_conditions[i]);

            InteractableView view = new PositionalHiddenInteractableView(logic, ladderInteractablePosition);
            return view;
        }

        #endregion Methods

        void OnDrawGizmos()
        {
            if (!_drawGizmos)
                return;

            // Unity's object truthiness covers both an unassigned and a destroyed transform, so
            // LadderBottom is not read without one.
            if (!_ladderBottom)
                return;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(LadderBottom, LadderTop);
            Gizmos.DrawSphere(LadderBottom, 0.05f);
            Gizmos.DrawSphere(LadderTop, 0.05f);

            if (_canMountFromTop)
                Gizmos.DrawWireSphere(TopMountCenter, _mountRadius);

            if (_canMountFromBottom)
                Gizmos.DrawWireSphere(BottomMountCenter, _mountRadius);
        }
    }
}
