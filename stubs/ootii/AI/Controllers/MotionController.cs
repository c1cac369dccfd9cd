// Stand-in for ootii MotionController: the actor's controller that the project's motions and input strategies use. It
// runs no motions and moves nothing itself; what it is given it keeps (input, targets, speeds, camera requests). Real
// bookkeeping: the animator names the motions register and the state names they read back from the Animator, the
// motion phase of each layer, the stance, the collider height a motion shortens and restores, and raycasts that never
// report the actor's own colliders.
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Cameras;
using com.ootii.Helpers;

namespace com.ootii.AI.Controllers
{
    public class MotionController : MonoBehaviour
    {
        public bool _UseInput = true;

        ControllerState mState = new ControllerState { InputMagnitudeTrend = new FloatValue() };
        readonly Dictionary<string, int> mAnimatorStateIDs = new Dictionary<string, int>();
        readonly Dictionary<int, string> mAnimatorStateNames = new Dictionary<int, string>();
        readonly Dictionary<int, int> mMotionPhases = new Dictionary<int, int>();
        bool mIsColliderShortened;
        float mColliderHeight;
        Vector3 mColliderCenter;

        public bool UseInput
        {
            get { return _UseInput; }
            set { _UseInput = value; }
        }

        /// <summary>The state, with AnimatorStates as the Animator reports its layers now.</summary>
        public ControllerState State
        {
            get
            {
                Animator lAnimator = GetComponent<Animator>();
                int lLayers = lAnimator == null ? 0 : lAnimator.layerCount;
                if (mState.AnimatorStates == null || mState.AnimatorStates.Length != lLayers) mState.AnimatorStates = new AnimatorLayerInfo[lLayers];
                for (int i = 0; i < lLayers; i++) mState.AnimatorStates[i].StateInfo = lAnimator.GetCurrentAnimatorStateInfo(i);
                return mState;
            }
            set { mState = value; }
        }

        public int Stance
        {
            get { return mState.Stance; }
            set { mState.Stance = value; }
        }

        public CharacterController CharController { get { return GetComponent<CharacterController>(); } }

        public bool IsGrounded
        {
            get
            {
                CharacterController lController = CharController;
                return lController != null && lController.isGrounded;
            }
        }

        public int PlayerMask { get; set; }

        public float ActorScale { get; set; } = 1f;

        /// <summary>The height of the actor's collider as it stands, before a motion shortens it.</summary>
        public float ActorHeight
        {
            get
            {
                if (mIsColliderShortened) return mColliderHeight;
                CharacterController lController = CharController;
                return lController == null ? 0f : lController.height;
            }
        }

        public Vector3 AccumulatedVelocity { get; set; }

        public float RotationSpeed { get; set; }

        public float ForwardBumperBlendAngle { get; set; }

        public float MaxSpeed { get; set; }

        public float MovementInputMultiplier { get; set; } = 1f;

        public float TargetNormalizedSpeed { get; set; }

        public Vector3 TargetVelocity { get; set; }

        public Vector3 TargetPosition { get; set; }

        public Quaternion TargetRotation { get; set; } = Quaternion.identity;

        public bool IsTargetRotationSet { get; set; }

        public Transform CameraTransform { get; set; }

        public CameraRig CameraRig { get; set; }

        public Vector3 DefaultCameraRigOffset { get; set; }

        public float DefaultCameraDistance { get; set; }

        internal Vector3 CameraRigOffset { get; private set; }

        internal float CameraDistance { get; private set; }

        internal Vector3 CameraOffset { get; private set; }

        public Dictionary<string, int> AnimatorStateIDs { get { return mAnimatorStateIDs; } }

        /// <summary>Registers a state or transition name ("Base Layer.Idle", "Entry -> Base Layer.Idle") under its hash.</summary>
        public void AddAnimatorName(string rName)
        {
            int lID = Animator.StringToHash(rName);
            mAnimatorStateIDs[rName] = lID;
            mAnimatorStateNames[lID] = rName;
        }

        /// <summary>The registered name of the layer's current state, or "" when it has none.</summary>
        public string GetAnimatorStateName(int rLayerIndex)
        {
            Animator lAnimator = GetComponent<Animator>();
            return lAnimator == null ? "" : RegisteredName(lAnimator.GetCurrentAnimatorStateInfo(rLayerIndex).fullPathHash);
        }

        /// <summary>The registered name of the layer's current transition, or "" when it has none.</summary>
        public string GetAnimatorStateTransitionName(int rLayerIndex)
        {
            Animator lAnimator = GetComponent<Animator>();
            return lAnimator == null ? "" : RegisteredName(lAnimator.GetAnimatorTransitionInfo(rLayerIndex).fullPathHash);
        }

        public bool CompareAnimatorStateName(int rLayerIndex, string rName)
        {
            Animator lAnimator = GetComponent<Animator>();
            return lAnimator != null && lAnimator.GetCurrentAnimatorStateInfo(rLayerIndex).fullPathHash == Animator.StringToHash(rName);
        }

        string RegisteredName(int rID)
        {
            string lName;
            return mAnimatorStateNames.TryGetValue(rID, out lName) ? lName : "";
        }

        public int GetAnimatorMotionPhase(int rLayerIndex)
        {
            int lPhase;
            mMotionPhases.TryGetValue(rLayerIndex, out lPhase);
            return lPhase;
        }

        /// <summary>rForce sets the phase again even when the layer already holds it.</summary>
        public void SetAnimatorMotionPhase(int rLayerIndex, int rPhase, bool rForce = false)
        {
            mMotionPhases[rLayerIndex] = rPhase;
        }

        public void SmoothTransitionCameraRigOffset(Vector3 rOffset, float rTime) { CameraRigOffset = rOffset; }

        public void SmoothTransitionCameraDistance(float rDistance, float rTime) { CameraDistance = rDistance; }

        public void SmoothTransitionCameraOffset(Vector3 rOffset, float rTime) { CameraOffset = rOffset; }

        /// <summary>Sets the collider's height keeping its bottom where it is; ResetColliderHeight gives back the first one.</summary>
        public void SetColliderHeightAtBase(float rHeight)
        {
            CharacterController lController = CharController;
            if (lController == null) return;
            if (!mIsColliderShortened)
            {
                mIsColliderShortened = true;
                mColliderHeight = lController.height;
                mColliderCenter = lController.center;
            }
            Vector3 lCenter = lController.center;
            lCenter.y += (rHeight - lController.height) * 0.5f;
            lController.height = rHeight;
            lController.center = lCenter;
        }

        public void ResetColliderHeight()
        {
            CharacterController lController = CharController;
            if (!mIsColliderShortened || lController == null) return;
            mIsColliderShortened = false;
            lController.height = mColliderHeight;
            lController.center = mColliderCenter;
        }

        public bool SafeRaycast(Vector3 rStart, Vector3 rDirection, out RaycastHit rHitInfo, float rDistance, int rLayerMask)
        {
            return RaycastPastSelf(rStart, rDirection, out rHitInfo, rDistance, rLayerMask);
        }

        public bool SafeRaycastAll(Vector3 rStart, Vector3 rDirection, out RaycastHit rHitInfo, float rDistance, int rLayerMask)
        {
            return RaycastPastSelf(rStart, rDirection, out rHitInfo, rDistance, rLayerMask);
        }

        // The nearest hit that is not a collider of this actor (on its object or below it).
        bool RaycastPastSelf(Vector3 rStart, Vector3 rDirection, out RaycastHit rHitInfo, float rDistance, int rLayerMask)
        {
            Vector3 lDirection = rDirection.normalized;
            float lTravelled = 0f;
            while (Physics.Raycast(rStart, lDirection, out rHitInfo, rDistance - lTravelled, rLayerMask))
            {
                if (!IsOwn(rHitInfo.collider.transform))
                {
                    rHitInfo.distance += lTravelled;
                    return true;
                }
                lTravelled += rHitInfo.distance + 0.001f;
                rStart = rHitInfo.point + lDirection * 0.001f;
            }
            return false;
        }

        bool IsOwn(Transform rTransform)
        {
            for (Transform t = rTransform; t != null; t = t.parent)
                if (t == transform) return true;
            return false;
        }
    }
}
