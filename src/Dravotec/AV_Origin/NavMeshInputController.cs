/*
 * Feeds an AI character's NavMeshAgent motion into the motion system through the same
 * ICharacterInputController surface as player input. Each OnUpdate recomputes values from one of
 * three sources: the agent's actual and desired velocity, a ladder override, or the AICharacter's
 * pending rotation. It then smooths InputMagnitude and sets Movement and TurnInPlace straight from
 * HasInput. The based and ladder state instances are shared with the motion system, and only their
 * IsActive flags and MountFromTop are read here.
 */
namespace Dravotec.AV_Origin
{
    using System;
    using UnityEngine;
    using com.ootii.Helpers;

    public class NavMeshInputController : ICharacterInputController
    {
        private readonly Transform _characterTransform;
        private readonly NavMeshAgent _navMeshAgent;
        private readonly AICharacter _aiCharacter;
        private readonly BasedCharacterMotionState _basedState;
        private readonly LadderCharacterMotionState _ladderState;

        private readonly SmoothDampWrapper _magnitudeInputSmoothDamp = new SmoothDampWrapper(0.1f);

        public NavMeshInputController(Transform characterTransform, NavMeshAgent navMeshAgent, AICharacter aiCharacter, BasedCharacterMotionState basedState, LadderCharacterMotionState ladderState)
        {
            if (characterTransform == null)
                throw new ArgumentNullException("characterTransform");
            if (navMeshAgent == null)
                throw new ArgumentNullException("navMeshAgent");
            if (aiCharacter == null)
                throw new ArgumentNullException("aiCharacter");
            if (basedState == null)
                throw new ArgumentNullException("basedState");
            if (ladderState == null)
                throw new ArgumentNullException("ladderState");
            _characterTransform = characterTransform;
            _navMeshAgent = navMeshAgent;
            _aiCharacter = aiCharacter;
            _basedState = basedState;
            _ladderState = ladderState;
        }

        // Properties
        public bool UseRootMotion
        {
            // Root motion is used only while the based state is inactive.
            get { return !_basedState.IsActive; }
        }
        public bool UseCollisionDetection
        {
            get { return false; }
        }
        public bool UseAISpeed
        {
            get { return true; }
        }
        public bool UseInput
        {
            get { return false; }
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
        /// Reset recomputes from the current state instead of zeroing. UpdateBasicInput(false)
        /// still applies the ladder override (magnitude 1) or the rotational target angle.
        /// </summary>
        public void Reset()
        {
            UpdateBasicInput(false);
            Movement = false;
            TurnInPlace = false;
        }
        public void OnUpdate(bool useInput)
        {
            UpdateBasicInput(useInput);
            _magnitudeInputSmoothDamp.SetTarget(InputMagnitude);
            _magnitudeInputSmoothDamp.OnUpdate();

            // There is no edge detection here, unlike the relative controller: Movement and
            // TurnInPlace are opposites every frame, so TurnInPlace stays true for as long as the
            // agent is idle.
            Movement = HasInput;
            TurnInPlace = !HasInput;
        }

        private void UpdateBasicInput(bool useInput)
        {
            // Climbing
            if (_ladderState.IsActive)
            {

                // On a ladder, full input is forced, with Y set to -1 when mounted from the top
                // and +1 otherwise. This branch leaves IsRunning, TargetDirection and AISpeed as
                // they were.
                RelativeInputDirectionAngle = 0f;
                InputMagnitude = 1f;
                InputMagnitudeX = 0;
                InputMagnitudeY = (_ladderState.MountFromTop ? -1 : 1);
                return;
            }

            IsRunning = false;

            // Unity's Vector3 == compares approximately, so a nearly stopped agent counts as
            // stopped. Without movement the character can still turn, using the angle from its
            // current facing to the AICharacter's target rotation.
            if (!useInput || _navMeshAgent.velocity == Vector3.zero || !_navMeshAgent.isActiveAndEnabled)
            {
                if (_aiCharacter.HasRotationalTarget)
                {
                    RelativeInputDirectionAngle = (_aiCharacter.Rotation * Vector3.forward).GetHorizontalAngle(_aiCharacter.TargetRotation * Vector3.forward);
                }
                else
                {
                    RelativeInputDirectionAngle = 0f;
                }
                InputMagnitude = 0f;
                InputMagnitudeX = 0f;
                InputMagnitudeY = 0f;
                return;
            }

            // Normalize input
            var inputMagnitude = _navMeshAgent.velocity.magnitude;
            // Direction comes from desiredVelocity flattened to the horizontal plane, while speed
            // comes from the actual velocity.
            var targetDirection = _navMeshAgent.desiredVelocity;
            targetDirection.y = 0f;
            TargetDirection = targetDirection;
            var characterForward = _characterTransform.forward;
            characterForward.y = 0f;
            characterForward.Normalize();
            var relativeInputAngle = characterForward.GetHorizontalAngle(targetDirection);

            RelativeInputDirection = characterForward;
            RelativeInputDirectionAngle = relativeInputAngle;
            // InputMagnitude is the agent's speed here, not a 0..1 value. An agent moving at 3.5
            // units per second gives 3.5, while HasInput only needs 0.01.
            InputMagnitude = inputMagnitude;
            // The stick-style X/Y components are set to a nonzero value only in the ladder branch.
            InputMagnitudeX = 0;
            InputMagnitudeY = 0;
            AISpeed = _navMeshAgent.velocity.magnitude;
        }
    }
}
