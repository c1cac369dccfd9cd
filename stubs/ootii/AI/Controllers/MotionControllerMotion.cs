// Stand-in for ootii MotionControllerMotion: the base of the motions a MotionController runs. It keeps the motion's flags,
// phase and velocities; Activate and Deactivate do the bookkeeping the motions leave to the base.
using UnityEngine;

namespace com.ootii.AI.Controllers
{
    public abstract class MotionControllerMotion
    {
        public float _Priority;

        protected MotionController mController;
        protected MotionControllerLayer mMotionLayer;
        protected int mAnimatorLayerIndex;
        protected int mPhase;
        protected bool mIsStartable;
        protected bool mIsActive;
        protected bool mIsActivatedFrame;
        protected bool mIsGravityEnabled = true;
        protected bool mIsGroundedExpected;
        protected bool mIsNavMeshChangeExpected;
        protected bool mUseTrendData;
        protected float mDeactivationTime;
        protected Vector3 mVelocity;
        protected Vector3 mAngularVelocity;

        public MotionControllerMotion() { }

        public MotionControllerMotion(MotionController rController) { mController = rController; }

        public virtual void LoadAnimatorData() { }

        public abstract bool TestActivate();

        public virtual bool TestUpdate() { return true; }

        /// <summary>The motion runs from here until Deactivate, and cannot start again meanwhile.</summary>
        public virtual bool Activate(MotionControllerMotion rPrevMotion)
        {
            mIsActive = true;
            mIsActivatedFrame = true;
            mIsStartable = false;
            return true;
        }

        public virtual void Deactivate()
        {
            mIsActive = false;
            mIsStartable = true;
            mDeactivationTime = Time.time;
            mVelocity = Vector3.zero;
            mAngularVelocity = Vector3.zero;
        }

        public abstract void UpdateMotion();

        public virtual void LateUpdateMotion() { }

        /// <summary>True lets the controller ground the character as usual.</summary>
        public virtual bool DetermineGrounding(ref ControllerState rState) { return true; }

        public virtual void CleanRootMotion(ref Vector3 rVelocityDelta, ref Quaternion rRotationDelta) { }

        protected virtual Vector3 DetermineVelocity() { return mVelocity; }

        protected virtual Vector3 DetermineAngularVelocity() { return mAngularVelocity; }

        public virtual void OnAnimatorStateChange(int rLastStateID, int rNewStateID) { }
    }
}
