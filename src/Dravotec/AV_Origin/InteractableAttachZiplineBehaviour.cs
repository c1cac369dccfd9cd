/*
 * Lets the character grab a zipline anywhere along its first stretch. Awake builds the curve from
 * the start and end points and samples positions across the attachable fraction. Each frame Update
 * picks the sample nearest the character, moves a helper transform there and publishes that
 * sample's fraction in a shared DynamicFloat. The interactable built at gameplay start reads both
 * values: its range check is centred on the helper, one condition compares the published fraction
 * with the attach area, and the attach command gets the same DynamicFloat.
 */
using UnityEngine;

using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin
{
    public class InteractableAttachZiplineBehaviour : InteractableBehaviour, IZiplineGetter
    {
        [Header("Debug")]
        [SerializeField]
        private bool _drawGizmos;

        [Header("Zipline Settings")]
        [SerializeField]
        private Transform _ziplineStart;
        [SerializeField]
        private float _ziplineStartTension;
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float _ziplineStartFraction;
        [SerializeField]
        private Transform _ziplineEnd;
        [SerializeField]
        private float _ziplineEndTension;
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float _ziplineEndFraction = 1.0f;

        /// <summary>
        /// Created in Awake and destroyed in OnDestroy. Update moves it to the nearest sample, so
        /// the range check and the view follow the character along the line.
        /// </summary>
        private Transform _helperTransform;

        [Header("Settings")]
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float _attachArea = 0.5f;

        /// <summary>
        /// Added to the character position both in Update and in the range check.
        /// </summary>
        private readonly Vector3 _offset = new Vector3(0, 2, 0);

        [SerializeField]
        private Condition[] _conditions;

        /// <summary>
        /// Shared with the attach command and one condition. It stays at float.MaxValue until
        /// Update first runs after gameplay start.
        /// </summary>
        private DynamicFloat _currentZiplineClosestFraction;

        private CharacterMotionSystemBehaviour _motionController;

        private const float _interactionRadius = 2.0f;

        private IZipline _zipline = null;

        private InteractableAttachZiplineLocation[] _interactionLocations;

        private void Awake()
        {
            _helperTransform = new GameObject("(InteractableZipLine helper)").transform;
            _currentZiplineClosestFraction = new DynamicFloat();
            _currentZiplineClosestFraction.Value = float.MaxValue;

            // _zipline is still null at this point, so this call builds the Bezier curve from the
            // serialized points; later calls return this same instance.
            _zipline = GetZipline();

            // One sample per unit of length covered. Example: length 10 and area 0.5 gives 6
            // samples at fractions 0, 0.1 ... 0.5. With a single sample the fraction is zero.
            var numberOfInteractions = (int)(_zipline.ZiplineLenght * _attachArea) + 1;
            _interactionLocations = new InteractableAttachZiplineLocation[numberOfInteractions];
            for (int i = 0; i < numberOfInteractions; ++i)
            {
                var fraction = numberOfInteractions > 1
                    ? (float)i / ((float)numberOfInteractions - 1.0f) * _attachArea
                    : 0.0f;
                // t is the sample fraction moved one unit of length further along and clamped to
                // 1, so fraction 0.3 on a line of length 10 gives t 0.4. The position is taken at
                // the unshifted fraction.
                var interactionLocation = new InteractableAttachZiplineLocation()
                {
                    t = Mathf.Clamp01(fraction + (1.0f / _zipline.ZiplineLenght)),
                    position = _zipline.GetPosition(fraction),
                };
                _interactionLocations[i] = interactionLocation;
            }
        }

        protected override void OnDestroy()
        {
            // The base class removes the registered views before the helper is destroyed.
            base.OnDestroy();

            if (_helperTransform != null)
                Destroy(_helperTransform.gameObject);
        }

        public IZipline GetZipline()
        {
            if (_zipline != null)
            {
                return _zipline;
            }

            // Used by Awake and by gizmo drawing in the editor, where Awake may not have run.
            return new BezierZipline(
                new ZiplinePoint(_ziplineStart),
                new ZiplinePoint(_ziplineEnd),
                _ziplineStartTension,
                _ziplineEndTension,
                _ziplineStartFraction,
                _ziplineEndFraction);
        }

        protected override InteractableController GetInteractableController(GameState gameState)
        {
            return gameState.InteractableController;
        }

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            // Setting this field lets Update start tracking; until then no sample is chosen.
            _motionController = gameState.MainCharacterMotionSystem;
            var interactable = new InteractableModel();
            interactable.AddInteractionCommand(new AttachZiplineCommand(
                gameState.ZiplineBehaviour.ZiplineController,
                _zipline,
                _currentZiplineClosestFraction));

            interactable.AddInteractionConditions(new CanInteractCondition(gameState.MainCharacterMotionSystem));
            interactable.AddInteractionConditions(new DynamicFloatSmallerThanCondition(_currentZiplineClosestFraction, _attachArea));
            interactable.AddInteractionConditions(new WhipReturnedCondition(gameState.WhipBehaviour.WhipController));
            interactable.AddInteractionConditions(new TransformInRangeCondition(_helperTransform, _interactionRadius,
                gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform, _offset));
            // Blocks grabbing while the character is already riding a zipline.
            interactable.AddInteractionConditions(new NegativeCondition(new IsOnZiplineCondition(gameState.ZiplineBehaviour.ZiplineController)));

            for(int i=0; i < _conditions.Length; i++)
            {
                interactable.AddInteractionConditions(_conditions[i]);
            }

            // The view follows the helper transform rather than a fixed position, so it moves as
            // Update moves the helper.
            InteractableView interactableView = new PositionalHiddenInteractableView(interactable, _helperTransform);

            return new[] { interactableView };
        }

        private void Update()
        {
            // Null until CreateInteractables runs at gameplay start.
            if (_motionController != null)
            {
                var characterPosition = _motionController.CharacterMotionSystem.CharacterController.transform.position + _offset;
                var ziplineClosestFraction = float.MaxValue;
                InteractableAttachZiplineLocation interactableLocation = null;
                for (int i = 0; i < _interactionLocations.Length; ++i)
                {
                    // Squared distance ranks samples the same way distance does, without a square
                    // root. The variable compared here holds that squared distance.
                    var sqrDistance = (_interactionLocations[i].position - characterPosition).sqrMagnitude;
                    if (ziplineClosestFraction > sqrDistance)
                    {
                        ziplineClosestFraction = sqrDistance;
                        interactableLocation = _interactionLocations[i];
                    }
                }
                // Publishes the nearest sample's shifted fraction and moves the helper onto that
                // sample's position.
                _currentZiplineClosestFraction.Value = interactableLocation.t;
                _helperTransform.position = interactableLocation.position;
            }
        }
        
        private void OnDrawGizmos()
        {
            if (!_drawGizmos)
                return;
            if (_ziplineStart == null)
                return;
            if (_ziplineEnd == null)
                return;

            Gizmos.color = Color.yellow;
            var zipline = GetZipline();
            var previous = zipline.GetPosition(0.0f);
            // Draws the curve as 100 straight segments from fraction 0 to 1, in steps of 0.01.
            int maxCount = 100;
            for (int i = 0; i < maxCount; ++i)
            {
                var current = zipline.GetStartEndPosition((i + 1.0f) / maxCount);
                Gizmos.DrawLine(previous, current);
                previous = current;
            }
            Gizmos.DrawSphere(_ziplineStart.position, 0.1f);
            // Yellow marker at the end of the attachable stretch.
            Gizmos.DrawSphere(zipline.GetPosition(_attachArea), 0.1f);
            Gizmos.DrawSphere(_ziplineEnd.position, 0.1f);
            if (_helperTransform != null)
            {
                Gizmos.DrawWireSphere(_helperTransform.position, _interactionRadius);
            }
            Gizmos.color = Color.red;
            // Red markers at curve fractions 0 and 1.
            Gizmos.DrawSphere(zipline.GetPosition(0.0f), 0.1f);
            Gizmos.DrawSphere(zipline.GetPosition(1.0f), 0.1f);
        }

        /// <summary>
        /// One precomputed attach point, holding its shifted fraction t and its world position.
        /// </summary>
        private class InteractableAttachZiplineLocation
        {
            public float t;
            public Vector3 position;
        }
    }
}
