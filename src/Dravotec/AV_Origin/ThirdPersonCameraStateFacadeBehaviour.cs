/*
 * Supplies a ThirdPersonCamera state whose values come from inspector fields and whose activation
 * depends on what the player is doing. The State getter picks an activate/deactivate test pair
 * from _activationType. On first access only, it wraps that pair and the camera settings into a
 * ConditionedThirdPersonCameraState, which is then cached. The tests read the motion system
 * assigned in the inspector, plus the game state, rope swing controller and vehicle system
 * captured once gameplay starts. Until gameplay starts, every test that needs those captured
 * objects returns false.
 */
using System;
using Dravotec.Common.RopeSwing;
using UnityEngine;
using ThirdPersonCamera = Dravotec.AV_Origin.ThirdPersonCamera;

namespace Dravotec.AV_Origin
{
    public class ThirdPersonCameraStateFacadeBehaviour : ThirdPersonCameraStateBehaviour
    {
        #region Public properties

        public override IThirdPersonCameraState State
        {
            // The switch runs on every access, so an unsupported activation type throws even after
            // the state is cached. The chosen delegates are used only on the first access, while
            // _state is still null.
            get
            {
                ConditionedThirdPersonCameraState.ShouldActivate stateShouldActivateMethod = null;
                ConditionedThirdPersonCameraState.ShouldDeactivate stateShouldDeactivateMethod = null;

                switch (_activationType)
                {
                    case StateActivationType.Default:
                        stateShouldActivateMethod = TestActivate_Default;
                        stateShouldDeactivateMethod = TestDeactivate_Default;
                        break;
                    case StateActivationType.Crouch:
                        stateShouldActivateMethod = TestActivate_Crouch;
                        stateShouldDeactivateMethod = TestDeactivate_Crouch;
                        break;
                    case StateActivationType.Fixed:
                        stateShouldActivateMethod = TestActivate_Fixed;
                        stateShouldDeactivateMethod = TestDeactivate_Fixed;
                        break;
                    case StateActivationType.RopeSwing:
                        stateShouldActivateMethod = TestActivate_RopeSwing;
                        stateShouldDeactivateMethod = TestDeactivate_RopeSwing;
                        break;
                    case StateActivationType.Minecart:
                        stateShouldActivateMethod = TestActivate_Minecart;
                        stateShouldDeactivateMethod = TestDeactivate_Minecart;
                        break;
                    case StateActivationType.Vehicle:
                        stateShouldActivateMethod = TestActivate_Vehicle;
                        stateShouldDeactivateMethod = TestDeactivate_Vehicle;
                        break;
                    case StateActivationType.Ladder:
                        stateShouldActivateMethod = TestActivate_Ladder;
                        stateShouldDeactivateMethod = TestDeactivate_Ladder;
                        break;
                    case StateActivationType.Hangs:
                        stateShouldActivateMethod = TestActivate_Hangs;
                        stateShouldDeactivateMethod = TestDeactivate_Hangs;
                        break;
                    case StateActivationType.DefaultClose:
                        stateShouldActivateMethod = TestActivate_Close;
                        stateShouldDeactivateMethod = TestDeactivate_Close;
                        break;
                    case StateActivationType.FixedClose:
                        stateShouldActivateMethod = TestActivate_FixedClose;
                        stateShouldDeactivateMethod = TestDeactivate_FixedClose;
                        break;
                    default:
                        throw new ArgumentNullException(string.Format("Unsupported StateActivationType: {0}", _activationType.ToString()));
                }

                // Inspector values are copied into the state here once. Editing these fields
                // later, even at runtime in the editor, does not change the cached state.
                return _state ?? (_state = new ConditionedThirdPersonCameraState(_priority,
                                                                                _cameraDistance,
                                                                                _cameraAttachOffset,
                                                                                _cameraOffset,
                                                                                _minFollowCamSpeed,
                                                                                _maxFollowCamSpeed,
                                                                                _followCamFactor,
                                                                                _yawRotation,
                                                                                _yawLerpTime,
                                                                                stateShouldActivateMethod,
                                                                                stateShouldDeactivateMethod,
                                                                                _smoothingMethod,
                                                                                _smoothFactor,
                                                                                _ySmoothTime));
            }
        }

        #endregion

        private void Awake()
        {

        }

        /// <summary>
        /// The callback runs when gameplay starts, not during Start. Until then _gameState,
        /// _ropeSwingController and _vehicleSystem stay null, and the tests that use them report
        /// inactive.
        /// </summary>
        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _gameState = gameState;
                _ropeSwingController = gameState.RopeSwingBehaviour.RopeSwingController;
                _vehicleSystem = gameState.VehicleSystem;
            });
        }

        #region Activation/Deactivation handling

        /// <summary>
        /// The Default pair is always eligible to activate and never asks to deactivate.
        /// </summary>
        private bool TestActivate_Default()
        {
            return true;
        }

        private bool TestDeactivate_Default()
        {
            return false;
        }

        private bool TestActivate_Crouch()
        {
            // _motionSystem must be assigned in the inspector, because it is read here without a
            // null check. Only a missing crouch motion state counts as inactive.
            if (_motionSystem.CrouchMotionState == null) return false;
            return _motionSystem.CrouchMotionState.IsActive;
        }

        private bool TestDeactivate_Crouch()
        {
            return !TestActivate_Crouch();
        }

        private bool TestActivate_Fixed()
        {
            // Both the jump and hang motion states must exist. If either one is missing, the test
            // is false even when the other is active.
            if (_motionSystem.JumpMotionState == null) return false;
            if (_motionSystem.HangMotionState == null) return false;
            return _motionSystem.JumpMotionState.IsActive || _motionSystem.HangMotionState.IsActive;
        }

        private bool TestDeactivate_Fixed()
        {
            return !TestActivate_Fixed();
        }

        private bool TestActivate_RopeSwing()
        {
            if (_ropeSwingController == null) return false;
            return _ropeSwingController.IsAttachedToTetherPoint;
        }

        private bool TestDeactivate_RopeSwing()
        {
            return !TestActivate_RopeSwing();
        }

        private bool TestActivate_Vehicle()
        {
            // Any missing link in the vehicle chain counts as not being in a vehicle.
            if (_vehicleSystem == null || _vehicleSystem.CurrentVehicleController == null || _vehicleSystem.CurrentVehicleController.Vehicle == null) return false;
            // The type check is exact, so a vehicle whose runtime type derives from
            // MineCartVehicle counts as an ordinary vehicle here and is not matched by the
            // Minecart test.
            return _vehicleSystem.IsInVehicle && _vehicleSystem.CurrentVehicleController.Vehicle.GetType() != typeof(MineCartVehicle);
        }

        private bool TestDeactivate_Vehicle()
        {
            return !TestActivate_Vehicle();
        }

        private bool TestActivate_Minecart()
        {
            if (_vehicleSystem == null || _vehicleSystem.CurrentVehicleController == null || _vehicleSystem.CurrentVehicleController.Vehicle == null) return false;
            return _vehicleSystem.IsInVehicle && _vehicleSystem.CurrentVehicleController.Vehicle.GetType() == typeof(MineCartVehicle);
        }

        private bool TestDeactivate_Minecart()
        {
            return !TestActivate_Minecart();
        }

        private bool TestActivate_Ladder()
        {
            if (_motionSystem.LadderMotionState == null) return false;
            return _motionSystem.LadderMotionState.IsActive;
        }

        private bool TestDeactivate_Ladder()
        {
            return !TestActivate_Ladder();
        }

        private bool TestActivate_Hangs()
        {
            if (_motionSystem.HangMotionState == null) return false;
            return _motionSystem.HangMotionState.IsActive;
        }

        private bool TestDeactivate_Hangs()
        {
            return !TestActivate_Hangs();
        }

        private bool TestActivate_Close()
        {
            if (_gameState == null) return false;
            // Active while the game state's CameraCloseAreaCount is above zero.
            return _gameState.CameraCloseAreaCount > 0;
        }

        private bool TestDeactivate_Close()
        {
            return !TestActivate_Close();
        }

        private bool TestActivate_FixedClose()
        {
            // Requires the Fixed condition and the Close condition to hold at the same time.
            return TestActivate_Fixed() && TestActivate_Close();
        }

        private bool TestDeactivate_FixedClose()
        {
            // Asks to deactivate only when the Close condition ends. Ending the Fixed condition
            // alone does not make this test report deactivation.
            return !TestActivate_Close();
        }

        #endregion

        #region Inspector variables

        // Components

        [SerializeField] 
        [Header("Components")]
        private CharacterMotionSystemBehaviour _motionSystem;

        /// <summary>
        /// Passed unchanged as the state's first constructor argument; the priority state machine
        /// decides how this value ranks states.
        /// </summary>
        [SerializeField]
        [Header("Settings")]
        private int _priority;
        /// <summary>
        /// Selects which test pair the State getter wires into the state.
        /// </summary>
        [SerializeField]
        private StateActivationType _activationType;

        // CameraSmoothing

        [Header("CameraSmoothing")]
        [SerializeField] private ThirdPersonCamera.ECameraSmoothingMethod _smoothingMethod;

        /// <summary>
        /// Built lazily by the State getter and reused on every later access.
        /// </summary>
        private IThirdPersonCameraState _state;
        private GameState _gameState;

        private IRopeSwingController _ropeSwingController;
        private VehicleSystem _vehicleSystem;

        // CameraSettings

        [Header("CameraSettings")]
        [SerializeField] float _cameraDistance = 3.5f;
        [SerializeField] Vector3 _cameraAttachOffset = new Vector3(0f, 1.5f, 0f);
        [SerializeField] Vector3 _cameraOffset = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// The camera scales its follow swing by where the flat character speed lies between these
        /// two values. With the defaults, a speed of 2.375 gives 0.5, and any speed at or below
        /// 2.25 gives 0. A maximum of 0 makes the scale always 1.
        /// </summary>
        [SerializeField] float _minFollowCamSpeed = 2.25f;
        [SerializeField] float _maxFollowCamSpeed = 2.5f;

        /// <summary>
        /// A value of 0 turns the follow swing off for this state. Higher values give the yaw a
        /// larger pull back toward the follow direction each frame.
        /// </summary>
        [SerializeField] [Range(0f, 1f)] float _followCamFactor = 1f;

        /// <summary>
        /// Values of 0 and 360 leave yaw free. Any other value is halved by the camera and clamps
        /// yaw to that many degrees on each side of the direction behind the attach transform, so
        /// 120 allows ±60.
        /// </summary>
        [SerializeField] [Range(0f, 360f)] float _yawRotation = 360f;
        /// <summary>
        /// Seconds the camera takes to blend its yaw limit to this state's value once the state
        /// activates.
        /// </summary>
        [SerializeField] [Range(0f, 5f)] float _yawLerpTime = 2.0f;

        /// <summary>
        /// Under Lerp smoothing, the follow position's lerp factor each frame is its distance to
        /// the target divided by this value, so being 1.5 units behind with 15 gives a factor of
        /// 0.1. Under SmoothDamp, this value is the smooth time in seconds.
        /// </summary>
        [SerializeField] float _smoothFactor = 15f;
        /// <summary>
        /// Smooth time used for the separate vertical smoothing of the camera's attach point.
        /// </summary>
        [SerializeField] float _ySmoothTime = 0.1f;

        #endregion

        #region Private structs/enums

        /// <summary>
        /// Unity stores serialized enum fields by their numeric value, so reordering or inserting
        /// members changes which activation type existing objects end up with.
        /// </summary>
        private enum StateActivationType
        {
            Default,
            Crouch,
            Fixed,
            RopeSwing,
            Vehicle,
            Minecart,
            Ladder,
            Hangs,
            DefaultClose,
            FixedClose
        }

        #endregion
    }
}
