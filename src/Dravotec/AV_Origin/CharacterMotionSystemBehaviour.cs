/*
 * Builds a CharacterMotionSystem for one character and relays Unity's frame and trigger callbacks
 * to it. Awake picks a relative-axis or NavMesh input controller from the inspector and constructs
 * the system. Start then registers each enabled motion state, so AddState always runs after the
 * system exists. State objects are created lazily by their properties, and several are passed into
 * others, so a single Mount, Mounted and Based instance is shared by every state, the input
 * controller and the system. Rope pull is registered later, once the gameplay-started event
 * delivers a game state.
 */
namespace Dravotec.AV_Origin
{
    using System;
    using UnityEngine;
    using Dravotec.Common.Pushables;
    using Dravotec.Common.RopeSwing;
    using Dravotec.Common.Zipline;

    public class CharacterMotionSystemBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Chooses which ICharacterInputController Awake builds. RelativeInput reads input axes
        /// relative to _relativeInputTransform, and NavMesh follows the NavMeshAgent on this
        /// GameObject.
        /// </summary>
        private enum EInputMethod
        {
            RelativeInput,
            NavMesh
        }

        /// <summary>
        /// Serialized values are read once: Awake hands them to the input controller and the motion
        /// system, and the lazy state properties capture them on first read.
        /// </summary>
        [Header("Components")]
        [SerializeField]
        private AnimatorWrapper _animatorWrapper;
        [SerializeField]
        private CharacterController _characterController;
        /// <summary>
        /// This is the reference frame for input directions, passed both to the input controller
        /// and to the motion system.
        /// </summary>
        [SerializeField]
        private Transform _relativeInputTransform;
        [SerializeField]
        private EInputMethod _inputMethod;
        /// <summary>
        /// Read when the gameplay-started event fires, not when Start runs.
        /// </summary>
        [SerializeField]
        private bool _ropePullEnabled;
        [SerializeField]
        private bool _interactAnimsEnabled;

        // Crates
        [Header("Crates")]
        [SerializeField]
        private PushableControllerBehaviour _pushableControllerBehaviour;

        // Grapple
        [Header("Grapple")]
        [SerializeField]
        private WhipBehaviour _whipBehaviour;

        /// <summary>
        /// Its RopeSwingController is read when RopeSwingMotionState is first built, so it must be
        /// assigned if that state is used.
        /// </summary>
        [SerializeField]
        private RopeSwingBehaviour _ropeSwingBehaviour;

        // Zipline
        [Header("Zipline")]
        [SerializeField]
        private ZiplineBehaviour _ziplineBehaviour;

        // CharacterMotionSystem
        private CharacterMotionSystem _characterMotionSystem;

        // States
        private BasedCharacterMotionState _basedMotionState;
        /// <summary>
        /// Backing fields for the lazily built states below; each stays null until its property is
        /// first read.
        /// </summary>
        private CrouchCharacterMotionState _crouchMotionState;
        private JumpCharacterMotionState _jumpMotionState;
        private HangCharacterMotionState _hangMotionState;
        private MountCharacterMotionState _mountMotionState;
        private LadderCharacterMotionState _ladderMotionState;
        private CrateCharacterMotionState _crateMotionState;
        private GrappleCharacterMotionState _grappleMotionState;
        private RopeSwingCharacterMotionState _ropeSwingMotionState;
        private ZiplineCharacterMotionState _ziplineMotionState;
        private MountedCharacterMotionState _mountedMotionState;
        /// <summary>
        /// Assigned only by the gameplay-started callback in Start, not by a lazy property, because
        /// it needs the game state's pullable controller.
        /// </summary>
        private RopePullCharacterMotionState _ropePullMotionState;
        private InteractAnimationsCharaterMotionState _interactAnimMotionState;

        // General Settings
        [Header("General Settings")]
        [SerializeField]
        private LayerMask _collisionLayers = ~0;
        /// <summary>
        /// Gravity vector handed to the motion system; the default points straight down with length
        /// 10.
        /// </summary>
        [SerializeField]
        private Vector3 _gravity = new Vector3(0f, -10f, 0f);
        [SerializeField]
        private bool _forceGrounded = true;
        /// <summary>
        /// Full animator state path (layer, sub-state machine, state) given to the motion system
        /// and to the mounted state.
        /// </summary>
        [SerializeField]
        private string _idleStateName = "Base Layer.BasedSM.Idle";

        // Movement
        [Header("Movement")]
        [SerializeField]
        private float _extraRotationSpeed = 120f;

        // Enabled States
        [Header("Enabled States")]
        [SerializeField]
        private bool _basedEnabled = true;
        [SerializeField]
        private bool _crouchEnabled = true;
        [SerializeField]
        private bool _jumpEnabled = true;
        [SerializeField]
        private bool _hangEnabled = true;
        [SerializeField]
        private bool _mountEnabled = true;
        [SerializeField]
        private bool _ladderEnabled = true;
        [SerializeField]
        private bool _crateEnabled = true;
        [SerializeField]
        private bool _grappleEnabled = true;
        [SerializeField]
        private bool _ropeSwingEnabled = true;
        [SerializeField]
        private bool _ziplineEnabled = true;
        [SerializeField]
        private bool _mountedEnabled = true;

        // States
        [Header("States")]
        // Jump
        [Header("Jump")]
        [SerializeField]
        private Vector3 _jumpVelocity = new Vector3(0f, 4f, 6f);

        // Hang
        [Header("Hangs")]
        [SerializeField]
        private int _hangsLayerId = 9;

        // Properties
        public CharacterMotionSystem CharacterMotionSystem
        {
            // Null until Awake has built it.
            get { return _characterMotionSystem;  }
        }
        public BasedCharacterMotionState BasedMotionState
        {
            // Each state property builds its instance on the first read and returns that same
            // instance afterwards, which is what lets dependent states share it.
            get { return _basedMotionState ?? (_basedMotionState = new BasedCharacterMotionState()); }
        }
        public CrouchCharacterMotionState CrouchMotionState
        {
            get { return _crouchMotionState ?? (_crouchMotionState = new CrouchCharacterMotionState()); }
        }
        public JumpCharacterMotionState JumpMotionState
        {
            get
            {
                // The jump velocity and hangs layer id are copied on the first read, so later
                // changes to those fields do not reach the jump state.
                return _jumpMotionState ??
                       (_jumpMotionState = new JumpCharacterMotionState(_jumpVelocity, _hangsLayerId));
            }
        }
        public HangCharacterMotionState HangMotionState
        {
            // The collision LayerMask is passed as its int bit mask. The hang state receives the
            // same BasedMotionState instance that Start registers.
            get { return _hangMotionState ?? (_hangMotionState = new HangCharacterMotionState(BasedMotionState, (int)_collisionLayers)); }
        }
        public MountCharacterMotionState MountMotionState
        {
            get { return _mountMotionState ?? (_mountMotionState = new MountCharacterMotionState()); }
        }
        public LadderCharacterMotionState LadderMotionState
        {
            // Building the ladder state also builds MountMotionState if it does not exist yet.
            get { return _ladderMotionState ?? (_ladderMotionState = new LadderCharacterMotionState(MountMotionState)); }
        }
        public CrateCharacterMotionState CrateMotionState
        {
            // Needs _pushableControllerBehaviour to be assigned. Reading this property also
            // creates MountedMotionState and, through it, MountMotionState.
            get { return _crateMotionState ?? (_crateMotionState = new CrateCharacterMotionState(MountedMotionState, _pushableControllerBehaviour.PushableController)); }
        }
        public GrappleCharacterMotionState GrappleMotionState
        {
            get { return _grappleMotionState ?? (_grappleMotionState = new GrappleCharacterMotionState(_whipBehaviour, MountedMotionState)); }
        }
        public RopeSwingCharacterMotionState RopeSwingMotionState
        {
            get { return _ropeSwingMotionState ?? (_ropeSwingMotionState = new RopeSwingCharacterMotionState(_ropeSwingBehaviour.RopeSwingController)); }
        }
        public ZiplineCharacterMotionState ZiplineMotionState
        {
            get { return _ziplineMotionState ?? (_ziplineMotionState = new ZiplineCharacterMotionState(_ziplineBehaviour)); }
        }
        public MountedCharacterMotionState MountedMotionState
        {
            get
            {
                // Shared by the crate and grapple states; it wraps the shared MountMotionState and
                // the idle state name.
                return _mountedMotionState ??
                       (_mountedMotionState = new MountedCharacterMotionState(MountMotionState, _idleStateName));
            }
        }
        public InteractAnimationsCharaterMotionState InteractAnimMotionState
        {
            get { return _interactAnimMotionState ?? (_interactAnimMotionState = new InteractAnimationsCharaterMotionState()); }
        }

        /// <summary>
        /// An exception thrown here leaves _characterMotionSystem null, which the Update,
        /// LateUpdate and trigger handlers guard against.
        /// </summary>
        private void Awake()
        {
            if (_crateEnabled)
            {
            }

            if (_ropeSwingEnabled)
            {
            }

            if (_ziplineEnabled)
            {
            }

            ICharacterInputController characterInputController;

            switch (_inputMethod)
            {
                case EInputMethod.RelativeInput:
                    // RelativeInput mode reads _pushableControllerBehaviour here even when crates
                    // are disabled, so it must be assigned.
                    characterInputController = new CharacterInputController(_relativeInputTransform, _characterController.transform, _pushableControllerBehaviour.PushableController);
                    break;
                case EInputMethod.NavMesh:
                    // NavMesh mode looks up the agent and AI character on this GameObject, and the
                    // controller throws if either is missing. It also forces BasedMotionState and
                    // LadderMotionState into existence, so the controller watches the same
                    // instances that Start registers.
                    characterInputController = new NavMeshInputController(_characterController.transform, GetComponent<NavMeshAgent>(), GetComponent<AICharacter>(), BasedMotionState, LadderMotionState);
                    break;
                default:
                    // Reached only if the serialized enum holds a value outside its two members.
                    throw new InvalidOperationException("Unsupported input type " + _inputMethod.ToString());
            }

            // Create Character Motion System
            _characterMotionSystem = new CharacterMotionSystem(
                _characterController,
                _animatorWrapper,
                _relativeInputTransform,
                _collisionLayers,
                _gravity,
                characterInputController,
                _forceGrounded,
                _extraRotationSpeed,
                _idleStateName);
        }

        /// <summary>
        /// Each enabled flag adds one state, in this fixed order. A disabled state can still be
        /// constructed when another state or the input controller needs it; it is just not added.
        /// </summary>
        private void Start()
        {
            // Based enabled?
            if (_basedEnabled)
            {
                _characterMotionSystem.AddState(BasedMotionState);
            }

            // Crouch enabled?
            if (_crouchEnabled)
            {
                _characterMotionSystem.AddState(CrouchMotionState);
            }

            // Jump enabled?
            if (_jumpEnabled)
            {
                _characterMotionSystem.AddState(JumpMotionState);
            }

            // Hang enabled?
            if (_hangEnabled)
            {
                _characterMotionSystem.AddState(HangMotionState);
            }

            // Mount enabled?
            if (_mountEnabled)
            {
                _characterMotionSystem.AddState(MountMotionState);
            }

            // Ladder enabled?
            if (_ladderEnabled)
            {
                _characterMotionSystem.AddState(LadderMotionState);
            }

            // Crate enabled?
            if (_crateEnabled)
            {
                _characterMotionSystem.AddState(CrateMotionState);
            }

            // Grapple enabled?
            if (_grappleEnabled)
            {
                _characterMotionSystem.AddState(GrappleMotionState);
            }

            // Rope Swing enabled?
            if (_ropeSwingEnabled)
            {
                _characterMotionSystem.AddState(RopeSwingMotionState);
            }

            // Zipline enabled?
            if (_ziplineEnabled)
            {
                _characterMotionSystem.AddState(ZiplineMotionState);
            }

            // Mounted enabled?
            if (_mountedEnabled)
            {
                _characterMotionSystem.AddState(MountedMotionState);
            }

            // Interact Anim enabled?
            if (_interactAnimsEnabled)
            {
                _characterMotionSystem.AddState(InteractAnimMotionState);
            }

            // Rope Pull enabled?
            GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState)
            {
                // The flag is checked when the event fires. The state is created at that point
                // because it needs the game state's pullable controller.
                if (_ropePullEnabled)
                {
                    _ropePullMotionState = new RopePullCharacterMotionState(gameState.PullableController);
                    _characterMotionSystem.AddState(_ropePullMotionState);
                }
            });
        }

        /// <summary>
        /// The null check covers frames where Awake did not manage to build the system.
        /// </summary>
        private void Update()
        {
            if (_characterMotionSystem != null)
            {
                _characterMotionSystem.OnUpdate();
            }
        }

        /// <summary>
        /// Forwarded from LateUpdate, which Unity runs after every Update of the frame.
        /// </summary>
        private void LateUpdate()
        {
            if (_characterMotionSystem != null)
            {
                _characterMotionSystem.OnLateUpdate();
            }
        }
        /// <summary>
        /// Trigger enter and stay are forwarded unchanged once the system exists; trigger exit is
        /// not relayed from here.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (_characterMotionSystem != null)
            {
                _characterMotionSystem.OnTriggerEnter(other);
            }
        }
        private void OnTriggerStay(Collider other)
        {
            if (_characterMotionSystem != null)
            {
                _characterMotionSystem.OnTriggerStay(other);
            }
        }
    }
}
