/*
 * Runs the crouch posture: the state counts as active only while the character is grounded and the
 * animator's current state is one of the crouch states, and it keeps the controller height (0.65
 * while active, 1 after) and the crouch animator bool in step with that. Entering and leaving are
 * requested only through that bool, and a request to stand is sent only when there is clear
 * headroom above the controller.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class CrouchCharacterMotionState
        : BaseCharacterMotionState
    {
        // new members

        public CrouchCharacterMotionState()
            : base(5)
        {
        }

        public bool IsInCrouchMotion
        {
            get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_CROUCH); }
        }

        public bool CanExitCrouch
        {
            get
            {
                RaycastHit hitInfo;
                // Casts a sphere of the controller's radius upward from its top sphere centre for
                // 1 unit against the collision layers; any hit means a ceiling is too close to
                // stand, so the property is false.
                return !Physics.SphereCast(MotionSystem.CharacterControllerTopSphereCenter,
                                           MotionSystem.CharacterController.radius,
                                           Vector3.up,
                                           out hitInfo,
                                           1f,
                                           MotionSystem.CollisionLayers);
            }
        }

        // overrides

        public override bool TestActivate()
        {
            // An airborne character never enters crouch, even if the animator is already in a
            // crouch state.
            if (!MotionSystem.IsGrounded)
            {
                return false;
            }

            return IsInCrouchMotion;
        }

        public override bool TestDeactivate()
        {
            return !IsInCrouchMotion;
        }

        public override void Activate()
        {
            base.Activate();

            MotionSystem.SetCharacterControllerHeight(0.65f);

            Animator.SetBool(MotionSystemConfig.PARAM_IS_CROUCHING, true);
        }

        public override void Deactivate()
        {
            base.Deactivate();

            MotionSystem.SetCharacterControllerHeight(1f);

            Animator.SetBool(MotionSystemConfig.PARAM_IS_CROUCHING, false);
        }

        // methods

        public void QueueActivate()
        {
            // Only asks the animator to crouch; the state itself activates later, once
            // TestActivate sees the animator in a crouch state.
            Animator.SetBool(MotionSystemConfig.PARAM_IS_CROUCHING, true);
        }

        public void QueueDeactivate()
        {
            if (CanExitCrouch)
            {
                Animator.SetBool(MotionSystemConfig.PARAM_IS_CROUCHING, false);
            }
        }

        public override void OnUpdate()
        {
            if (IsActive)
            {
                // The toggle button only exits crouch here; entering goes through QueueActivate.
                if (InputCacher.GetButtonDown("ToggleCrouch"))
                {
                    if (CanExitCrouch)
                    {
                        Animator.SetBool(MotionSystemConfig.PARAM_IS_CROUCHING, false);
                    }
                }
            }
        }
    }
}
