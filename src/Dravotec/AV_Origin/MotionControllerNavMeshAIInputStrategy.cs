/*
 * Turns a NavMeshAgent's movement and an AI character's state into simulated stick input for an
 * ootii MotionController. If the agent is inactive or off the mesh, it falls back to zero input.
 * If the character is moving without a rotation target, it follows the agent's velocity and
 * desired heading. Otherwise it stands still and turns toward the character's target rotation.
 * MotionControllerSimulateInputStrategy.SimulateInput writes the result into the controller state.
 */
using System;
using UnityEngine;
using com.ootii.Input;
using com.ootii.AI.Controllers;
using com.ootii.Helpers;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Uses NavMeshAgent movement prediction and AI transform information to determine game character input.
    /// </summary>
    public class MotionControllerNavMeshAIInputStrategy : IMotionControllerInputStrategy
    {
        private readonly com.ootii.AI.Controllers.MotionController _motionController;
        private readonly ICharacter _aiCharacter;
        private readonly UnityEngine.NavMeshAgent _navMeshAgent;
        /// <summary>
        /// A fallback created once and reused; it zeroes the state.
        /// </summary>
        private readonly IMotionControllerInputStrategy _noInputStrategy;

        public MotionControllerNavMeshAIInputStrategy(com.ootii.AI.Controllers.MotionController motionController, ICharacter aiCharacter, UnityEngine.NavMeshAgent navMeshAgent)
        {
            if(motionController == null)
            {
                throw new ArgumentNullException("motionController");
            }

            if(aiCharacter == null)
            {
                throw new ArgumentNullException("aiCharacter");
            }

            if (navMeshAgent == null)
            {
                throw new ArgumentNullException("navMeshAgent");
            }

            _motionController = motionController;
            _aiCharacter = aiCharacter;
            _navMeshAgent = navMeshAgent;
            _noInputStrategy = new MotionControllerNoInputStrategy();
        }

        #region MotionControllerInputStrategy implementation
        public bool UseRootMotion { get { return false; } }
        public void ProcessInput(ref ControllerState rState)
        {
            // Without an active agent on the mesh, the agent's velocities are not used at all.
            if(!_navMeshAgent.isActiveAndEnabled || !_navMeshAgent.isOnNavMesh)
            {
                _noInputStrategy.ProcessInput(ref rState);
                return;
            }

            float lInputHorizontalAngle = 0f;
            Vector3 lTargetVelocity = Vector3.zero;

            if(_aiCharacter.IsMoving && !_aiCharacter.HasRotationalTarget)
            {
                lTargetVelocity = _navMeshAgent.velocity;
                // A squared length below 0.1 (a speed under about 0.316) is replaced by a forward
                // vector of length 0.1. SimulateInput treats movement under 0.001 as none, so this
                // keeps it seeing movement while the agent starts or slows.
                if(lTargetVelocity.sqrMagnitude < 0.1f)
                {
                    lTargetVelocity = new Vector3(0, 0, 0.1f);
                }

                // Example: speed 2 with MaxSpeed 4 gives 0.5, and any speed above MaxSpeed clamps
                // to 1. SimulateInput uses this value as the forward input.
                _motionController.TargetNormalizedSpeed = Mathf.Clamp01(lTargetVelocity.magnitude / _motionController.MaxSpeed);
                // The angle is measured to desiredVelocity, so the heading follows where the agent
                // wants to go rather than where it is currently drifting.
                lInputHorizontalAngle = NumberHelper.GetHorizontalAngle(_motionController.transform.forward, _navMeshAgent.desiredVelocity.normalized);
            }
            else
            {
                _motionController.TargetNormalizedSpeed = 0f;
                // Speed is zero here, and the movement passed on stays zero, so only the avatar
                // angle drives turning. Forward plus the unit target direction bisects the two
                // directions. A target 90 degrees to the side therefore gives a direction about 45
                // degrees off forward, which is half the turn.
                lInputHorizontalAngle = NumberHelper.GetHorizontalAngle(_motionController.transform.forward, (_motionController.transform.forward + _aiCharacter.TargetRotation * Vector3.forward));
            }

            MotionControllerSimulateInputStrategy.SimulateInput(_motionController, ref rState, lTargetVelocity, lInputHorizontalAngle);
        }
        #endregion
    }
}
