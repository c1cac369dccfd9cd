/*
 * Turns the "MovementX"/"MovementZ" axes and the "Run" button into movement values for the
 * character motion system each frame. OnUpdate first recomputes the raw values in
 * UpdateBasicInput. It then feeds InputMagnitude into a smoothing damper and derives the Movement
 * and TurnInPlace flags from how long input has been present or absent. Angles are measured
 * against the character's flattened forward. The X/Y components change meaning while the pushable
 * controller reports a mount.
 */
namespace Dravotec.AV_Origin
{
    using System;
    using UnityEngine;
    using com.ootii.Helpers;
    using Dravotec.Common.Pushables;

    public class CharacterInputController : ICharacterInputController
    {
        private readonly Transform _relativeInputTransform;
        private readonly Transform _characterTransform;
        private readonly IPushableController _pushableController;

        /// <summary>
        /// Unscaled seconds of consecutive frames with input; reset to 0 on the first frame without
        /// input.
        /// </summary>
        private float _timeRecievedInput;
        private readonly SmoothDampWrapper _magnitudeInputSmoothDamp = new SmoothDampWrapper(0.1f);
        /// <summary>
        /// Seconds since input stopped. It starts at float.MaxValue so a TurnInPlace pulse cannot
        /// fire before any input has been seen.
        /// </summary>
        private float _timeRecievedNoInput = float.MaxValue;

        /// <summary>
        /// Unity's overloaded == also treats destroyed objects as null, so those are rejected here
        /// as well.
        /// </summary>
        public CharacterInputController(Transform relativeInputTransform, Transform characterTransform, IPushableController pushableController)
        {
            if (relativeInputTransform == null)
                throw new ArgumentNullException("relativeInputTransform");
            if (characterTransform == null)
                throw new ArgumentNullException("characterTransform");
            if (pushableController == null)
                throw new ArgumentNullException("pushableController");
            _relativeInputTransform = relativeInputTransform;
            _characterTransform = characterTransform;
            _pushableController = pushableController;
        }

        // Properties
        public bool UseRootMotion
        {
            get { return true; }
        }
        public bool UseCollisionDetection
        {
            get { return true; }
        }
        public bool UseAISpeed
        {
            get { return false; }
        }
        public bool UseInput
        {
            get { return true; }
        }
        public bool HasInput
        {
            get { return InputMagnitude >= 0.01f; }
        }
        public Vector3 RelativeInputDirection { get; private set; }
        public float RelativeInputDirectionAngle { get; private set; }
        public float InputMagnitude { get; private set; }
        public float SmoothInputMagnitude
        {
            get { return _magnitudeInputSmoothDamp.Value; }
        }
        public bool IsRunning { get; private set; }
        public float InputMagnitudeX { get; private set; }
        public float InputMagnitudeY { get; private set; }
        public bool TurnInPlace { get; private set; }
        public bool Movement { get; private set; }
        public Vector3 TargetDirection { get; private set; }
        public float AISpeed { get; private set; }

        /// <summary>
        /// Only the outputs and the damper are cleared. Both timers keep their values, so the next
        /// OnUpdate still detects edges against earlier frames.
        /// </summary>
        public void Reset()
        {
            RelativeInputDirection = Vector3.zero;
            InputMagnitude = 0f;
            _magnitudeInputSmoothDamp.SetValue(0f);
            _magnitudeInputSmoothDamp.SetTarget(0f);
            IsRunning = false;
            InputMagnitudeX = 0f;
            InputMagnitudeY = 0f;
            TurnInPlace = false;
            Movement = false;
        }

        public void OnUpdate(bool useInput)
        {
            UpdateBasicInput(useInput);
            _magnitudeInputSmoothDamp.SetTarget(InputMagnitude);
            _magnitudeInputSmoothDamp.OnUpdate();

            // Movement becomes true only on the second consecutive frame with input, because on
            // the first one _timeRecievedInput is still 0 from the last no-input frame.
            if (HasInput)
            {
                if (!Movement && _timeRecievedInput > 0f)
                {
                    Movement = true;
                }

                _timeRecievedInput += Time.unscaledDeltaTime;
                _timeRecievedNoInput = 0f;
                TurnInPlace = false;
            }
            else
            {
                // TurnInPlace is a one-frame pulse on release. It fires only on the first no-input
                // frame after at least one input frame (_timeRecievedNoInput is 0 and
                // _timeRecievedInput is positive). It clears on the next frame because it is
                // already true.
                if (!TurnInPlace && _timeRecievedNoInput == 0f && _timeRecievedInput > 0f)
                {
                    TurnInPlace = true;
                }
                else
                {
                    TurnInPlace = false;
                }

                _timeRecievedInput = 0f;
                _timeRecievedNoInput += Time.unscaledDeltaTime;
                Movement = false;
            }
        }

        private void UpdateBasicInput(bool useInput)
        {
            // Flattened and normalized so every angle is measured in the horizontal plane only.
            var characterForward = _characterTransform.forward;
            characterForward.y = 0f;
            characterForward.Normalize();

            var inputX = InputCacher.GetAxis("MovementX");
            var inputZ = InputCacher.GetAxis("MovementZ");
            IsRunning = InputCacher.GetButton("Run", false);

            // While useInput is false, input is still read if the character is mounted on a
            // pushable. In this zero branch RelativeInputDirection keeps its previous value and
            // TargetDirection falls back to the character's own forward.
            if ((!useInput && !_pushableController.IsMounted) || (inputX == 0 && inputZ == 0))
            {
                RelativeInputDirectionAngle = 0f;
                InputMagnitude = 0f;
                InputMagnitudeX = 0f;
                InputMagnitudeY = 0f;
                TargetDirection = characterForward;
                return;
            }

            // Input vector
            var inputVector = new Vector2(inputX, inputZ);

            // Normalize input
            var inputMagnitude = Mathf.Clamp01(inputVector.magnitude);
            // The magnitude is clamped to 0..1, so a diagonal (1,1) stick gives 1 rather than
            // about 1.41. This clamped value scales the X/Y components below.
            var unclampedInputMagnitude = inputMagnitude;
            inputVector.Normalize();

            // Stick Z maps to the reference transform's forward and stick X to its right. The
            // result is flattened but not normalized, so its length follows the stick deflection.
            var targetDirection = _relativeInputTransform.forward * inputZ + _relativeInputTransform.right*inputX;
            targetDirection.y = 0f;
            TargetDirection = targetDirection;
            var relativeInputAngle = characterForward.GetHorizontalAngle(targetDirection);

            RelativeInputDirection = characterForward;
            RelativeInputDirectionAngle = relativeInputAngle;
            InputMagnitude = inputMagnitude;
            if (_pushableController.IsMounted)
            {
                // When mounted, the whole stick direction is taken into the character's local
                // space, so X is the sideways share and Y the forward share, each scaled by
                // magnitude. For example, a stick along the character's right at magnitude 0.5
                // gives X 0.5 and Y 0.
                var targetDirectionRelativeToCharacter = _characterTransform.InverseTransformDirection(_relativeInputTransform.right * inputX + _relativeInputTransform.forward * inputZ).normalized;
                InputMagnitudeX = targetDirectionRelativeToCharacter.x * unclampedInputMagnitude;
                InputMagnitudeY = targetDirectionRelativeToCharacter.z * unclampedInputMagnitude;
            }
            else
            {
                // Otherwise X is only the character-local sideways share of the stick's right-axis
                // part, while Y is the stick's own forward share. For example, stick (0.6, 0.8)
                // normalizes to (0.6, 0.8) with magnitude 1, so Y = 0.8.
                InputMagnitudeX = _characterTransform.InverseTransformDirection(_relativeInputTransform.right * inputX).x * unclampedInputMagnitude;
                InputMagnitudeY = inputVector.y * unclampedInputMagnitude;
            }
        }
    }
}
