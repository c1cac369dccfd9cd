/*
 * One labyrinth tile: it spawns its four gates, shows its rotation method as a material, and
 * raises three events for the tiles manager. Initialize must run before SetTileConfig or any gate
 * access, because the gates are only created there. SetTileConfig picks a rotation strategy and
 * opens or closes each gate. Entering the tile's trigger with the player's character controller
 * raises the entered event. Activate plays the press sound, runs the rotation strategy and only
 * then raises the activated event, so listeners see the gates as the strategy left them.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class LabyrinthTileBehaviour : MonoBehaviour, ILabyrinthTile
    {
        public event ContextEventHandler<ILabyrinthTile> OnTileEnteredEvent;
        public event ContextEventHandler<ILabyrinthTile> OnTileActivatedEvent;
        public event ContextEventHandler<ILabyrinthTile> OnTileDeactivatedEvent;

        /// <summary>
        /// Gates sit 2.6 units from the tile centre: top and bottom along local x, left and right
        /// along local z.
        /// </summary>
        private const float _gateOffset = 2.6f;

        [SerializeField]
        private LabyrinthTileGateBehaviour _gatePrefab;

        [SerializeField]
        [Header("Rotation Method Settings")]
        private Renderer _renderer;
        [SerializeField]
        private Material _noneMaterial;
        [SerializeField]
        private Material _clockwiseMaterial;
        [SerializeField]
        private Material _counterClockwiseMaterial;
        [SerializeField]
        private Material _invertMaterial;

        [Header("Target")]
        [SerializeField]
        private GameObject _targetRoot;

        [Header("Audio")]
        [SerializeField]
        private AudioSource _tileAudioSource;
        [SerializeField]
        private AudioClip _tilePressedClip;
        [SerializeField]
        private AudioClip _gatesChangingClip;

        private Collider _targetTriggerCollider;

        public bool IsActivated { get; private set; }
        public int GridX { get; private set; }
        public int GridY { get; private set; }
        public ILabyrinthGate TopGate { get; private set; }
        public ILabyrinthGate BottomGate { get; private set; }
        public ILabyrinthGate LeftGate { get; private set; }
        public ILabyrinthGate RightGate { get; private set; }

        private void Awake()
        {
            _renderer.material = _noneMaterial;
        }

        private void Start()
        {
            // Until this callback runs the field is null, so no collider matches and no entered
            // event fires.
            GameBehaviour.SubscribeGameplayStartedEvent(gameState => _targetTriggerCollider = gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController);
        }

        public void Initialize(int x, int y)
        {
            GridX = x;
            GridY = y;

            // Top and bottom take local -x and +x, left and right take local -z and +z, and each
            // gate gets its own yaw.
            TopGate = InstantiateGate(new Vector3(-_gateOffset, 0, 0), Quaternion.Euler(0, 90, 0));
            BottomGate = InstantiateGate(new Vector3(_gateOffset, 0, 0), Quaternion.Euler(0, 270, 0));
            LeftGate = InstantiateGate(new Vector3(0, 0, -_gateOffset), Quaternion.Euler(0, 180, 0));
            RightGate = InstantiateGate(new Vector3(0, 0, _gateOffset), Quaternion.Euler(0, 0, 0));
        }

        private ILabyrinthGate InstantiateGate(Vector3 offset, Quaternion rotationOffset)
        {
            LabyrinthTileGateBehaviour gate = Instantiate(_gatePrefab);
            // worldPositionStays is false, so the offsets set below are relative to the tile.
            gate.transform.SetParent(transform, false);

            gate.transform.localPosition = offset;
            gate.transform.localRotation = rotationOffset;

            return gate;
        }

        public void Activate()
        {
            IsActivated = true;

            if (_tileAudioSource != null && _tilePressedClip != null)
            {
                _tileAudioSource.PlayOneShot(_tilePressedClip);
            }

            // Before any SetTileConfig the strategy is null, and activation only plays the press
            // sound and raises the event.
            if (_rotationStrategy != null)
            {
                _rotationStrategy.Rotate(this);
            }

            EventHelper.RaiseEvent<ILabyrinthTile>(this, OnTileActivatedEvent);
        }

        public void Deactivate()
        {
            IsActivated = false;
            EventHelper.RaiseEvent<ILabyrinthTile>(this, OnTileDeactivatedEvent);
        }

        public void SetTarget(bool isTarget)
        {
            _targetRoot.SetActive(isTarget);
        }

        public void SetTileConfig(LabyrinthPuzzleConfig.LabyrinthTileConfig config)
        {
            SetRotationMethod(config.tileRotationMethod);

            TopGate.SetOpen(!config.topGateClosed);
            RightGate.SetOpen(!config.rightGateClosed);
            BottomGate.SetOpen(!config.bottomGateClosed);
            LeftGate.SetOpen(!config.leftGateClosed);
        }

        private ILabyrinthRotationStrategy _rotationStrategy;

        /// <summary>
        /// Each method gets its own strategy and material, and None uses a strategy built without
        /// audio. An enum value outside the four cases throws.
        /// </summary>
        private void SetRotationMethod(RotationMethod method)
        {
            switch (method)
            {
                case RotationMethod.Clockwise:
                    _rotationStrategy = new ClockwiseLabyrinthRotationStrategy(_tileAudioSource, _gatesChangingClip);
                    _renderer.material = _clockwiseMaterial;
                    break;

                case RotationMethod.CounterClockwise:
                    _rotationStrategy = new CounterClockwiseLabyrinthRotationStrategy(_tileAudioSource, _gatesChangingClip);
                    _renderer.material = _counterClockwiseMaterial;
                    break;

                case RotationMethod.Invert:
                    _rotationStrategy = new InvertLabyrinthRotationStrategy(_tileAudioSource, _gatesChangingClip);
                    _renderer.material = _invertMaterial;
                    break;

                case RotationMethod.None:
                    _rotationStrategy = new NoneLabyrinthRotationStrategy();
                    _renderer.material = _noneMaterial;
                    break;

                default:
                    throw new NotImplementedException("Unsupported LabyrinthRotationMethod " + method.ToString());
            }
        }

        /// <summary>
        /// Only the player's character controller counts; every other collider is ignored.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other == _targetTriggerCollider)
            {
                EventHelper.RaiseEvent<ILabyrinthTile>(this, OnTileEnteredEvent);
            }
        }

        public enum RotationMethod
        {
            None,
            Clockwise,
            CounterClockwise,
            Invert
        }

    }
}
