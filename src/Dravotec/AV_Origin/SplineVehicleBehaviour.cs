/*
 * Builds and drives one spline vehicle in the scene. Awake checks the wheel-heating setup. Once
 * gameplay starts, the vehicle model chosen by _vehicleType and a mount are created, joined in a
 * DefaultSplineVehicleController with optional wheel heating, and registered with the shared
 * VehicleSystem. Update ticks the controller on every unpaused frame, feeds the speed into the
 * heating model, and sends the vehicle to SlowDownAndDie with deathBehaviour once it has
 * overheated. EnableCoolingDown starts cooling and raises OnCoolingWheels, which the minecart
 * audio listens to.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SplineVehicleBehaviour : MonoBehaviour
    {
        [Header("VehicleController Settings")]
        public bool Paused = false;
        public IVehicle Vehicle { get; private set; }
        public ISplineVehicleController VehicleController { get; private set; }

        public enum EVehicleType
        {
            Default,
            MineCart,
            Car
        }

        public event EventHandler<object, System.EventArgs> OnCoolingWheels;

        [Header("Vehicle Wheel Heating")]
        [SerializeField] private bool _wheelHeatingEnabled = false;
        [SerializeField] private ParticleSystem _sparksParticleSystem;
        [SerializeField] private ParticleSystem _smokeParticleSystem;
        [SerializeField] private Transform[] _wheels;
        [SerializeField] private AnimationCurve _wheelHeatingCurve;
        [SerializeField] private DeathBehaviour deathBehaviour;

        [Header("Vehicle Settings")]
        [SerializeField] private SplineVehicleBehaviour.EVehicleType _vehicleType;
        [SerializeField] private float _vehicleSpeed = 10.0f;
        [SerializeField] private float _gravityAcceleration = 0f;
        [SerializeField] private float _minVelocity = 1;
        [SerializeField] private float _maxVelocity = 100f;
        [SerializeField] private float _dragFactor;
        [SerializeField] private float _carAcceleration;

        [SerializeField] private float _carBreakDistance;

        [Header("VehicleMount Settings")]
        [SerializeField] private VehicleMountBehaviour _vehicleMountBehaviour;
        [SerializeField] private Transform _vehicleMountPosition;
        [SerializeField] private Transform _vehicleExitPosition;

        private WheelHeatingController _wheelHeatingController;

        private VehicleSystem _vehicleSystem;

        private void Awake()
        {
            if (_wheelHeatingEnabled == true)
            {
                // Checking in Awake makes a misconfigured object fail at load, before the heating
                // controller reads each wheel's Renderer in the gameplay-started callback.
                if (_wheels.Length == 0) throw new System.ArgumentException("WheelHeating enabled, but no wheels assigned");
                if (_sparksParticleSystem == null) throw new System.ArgumentException("WheelHeating enabled, but no _sparksParticleSystems assigned");
                if (_smokeParticleSystem == null) throw new System.ArgumentException("WheelHeating enabled, but no _smokeParticleSystems assigned");

                for (int i = 0; i < _wheels.Length; i++)
                {
                    if (_wheels[i] == null) throw new System.NullReferenceException("Missing _wheel at index: " + i);
                }
            }
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent(OnGameStateStarted);

            void OnGameStateStarted(GameState gameState)
            {
                /// Create vehicle
                switch (_vehicleType)
                {
                    case EVehicleType.Default:
                        Vehicle = new DefaultVehicle(transform, _vehicleSpeed, _gravityAcceleration, _minVelocity, _maxVelocity, _dragFactor);
                        break;
                    case EVehicleType.MineCart:
                        Vehicle = new MineCartVehicle(transform, _vehicleSpeed, _gravityAcceleration, _minVelocity, _maxVelocity, _dragFactor);
                        break;
                    case EVehicleType.Car:
                        Vehicle = new CarVehicle(transform, _vehicleSpeed, _gravityAcceleration, _minVelocity, _maxVelocity, _dragFactor, _carAcceleration, _carBreakDistance);
                        break;
                    default:
                        throw new System.ArgumentException("Unsupported vehicle type.");
                }

                IVehicleMount vehicleMount;
                if (_vehicleMountBehaviour == null)
                {
                    // Without a VehicleMountBehaviour, the mount is built from the two serialized
                    // transforms and the main character's CharacterController transform.
                    vehicleMount = new TransformVehicleMount(_vehicleMountPosition, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform, 
                        _vehicleExitPosition);
                } 
                else
                {
                    vehicleMount = _vehicleMountBehaviour.GetVehicleMount(gameState);
                }

                VehicleController = new DefaultSplineVehicleController(Vehicle, vehicleMount);

                if (_wheelHeatingEnabled == true)
                {
                    // The heating controller is created only if heating is enabled at gameplay
                    // start; enabling heating later does not create one.
                    _wheelHeatingController = new WheelHeatingController(_wheels, _wheelHeatingCurve, _sparksParticleSystem, _smokeParticleSystem);
                }

                _vehicleSystem = gameState.VehicleSystem;
                _vehicleSystem.AddVehicle(VehicleController);
            }
        }

        private void OnDestroy()
        {
            if (_vehicleSystem != null)
            {
                // A non-null system means the callback ran and registered this controller, so the
                // removal matches an earlier AddVehicle.
                _vehicleSystem.RemoveVehicle(VehicleController);
            }
        }

        private void Update()
        {
            if (Paused == true) return;
            // VehicleController is null until the gameplay-started callback runs, so frames before
            // that do nothing.
            if (VehicleController != null) VehicleController.OnUpdate();

            // A heating controller exists only if VehicleController was assigned before it in the
            // same callback, so the unguarded VehicleController uses below cannot be null.
            if (_wheelHeatingController != null)
            {
                if (VehicleController.Spline != null)
                {
                    // Heat only accumulates while heating is enabled and the vehicle is on a
                    // spline. The overheat check still runs when heating is switched off, so an
                    // already overheated controller keeps triggering SlowDownAndDie.
                    if (_wheelHeatingEnabled == true)
                        _wheelHeatingController.UpdateHeat(Vehicle.Speed);

                    if (_wheelHeatingController.IsOverHeated == true)
                    {
                        VehicleController.SlowDownAndDie(deathBehaviour);
                    }
                }
            }
        }

        public void EnableCoolingDown()
        {
            if (_wheelHeatingController != null)
            {
                _wheelHeatingController.EnableCoolingDown();
                // The event is raised only when a heating controller exists, so without heating
                // neither cooling nor the cooling sound happens.
                EventHelper.RaiseEvent(this, OnCoolingWheels, System.EventArgs.Empty);
            }
        }

        public void EnableWheelHeating(bool enable)
        {
            // This flag only switches heat accumulation in Update for an existing controller.
            _wheelHeatingEnabled = enable;
        }
    }
}
