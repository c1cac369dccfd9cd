/*
 * Active while the base layer is in, or blending into, one of the interact animation states. While
 * active it turns off collision detection and zeroes non-root velocity, leaving root motion
 * unchanged by this class.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InteractAnimationsCharaterMotionState
        : BaseCharacterMotionState
    {
        public InteractAnimationsCharaterMotionState()
        : base(40)
        {}

        public override bool UseCollisionDetecton
        {
            get { return false; }
        }

        public bool IsInInteractAnimState
        {
            get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_INTERACT_ANIMS); }
        }

        public bool IsTransitioningToInteractAnimState
        {
            // Covers the blend frames before the current state switches, so activation starts as
            // soon as the transition begins.
            get { return AnimatorLayerWrapper.IsInTransition && AnimatorLayerWrapper.NextStateInfo.IsState(MotionSystemConfig.STATE_IDS_INTERACT_ANIMS); }
        }

        public override bool TestActivate()
        {
            return IsInInteractAnimState || IsTransitioningToInteractAnimState;
        }

        public override bool TestDeactivate()
        {
            return !TestActivate();
        }

        public override void OnUpdate()
        {}

        public override Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
        {
            return Vector3.zero;
        }
    }
}
