// Stand-in for ootii ControllerState: the input and stance a MotionController holds for its motions; what is set is what
// is read. AnimatorStates holds one entry per Animator layer.
using UnityEngine;
using com.ootii.Helpers;

namespace com.ootii.AI.Controllers
{
    public struct ControllerState
    {
        public int Stance;

        public float InputX;

        public float InputY;

        public Vector3 InputForward;

        public FloatValue InputMagnitudeTrend;

        public float InputFromAvatarAngle;

        public float InputFromCameraAngle;

        public bool IsForwardPathBlocked;

        public Vector3 ForwardPathBlockNormal;

        public bool OverrideRootMotion;

        public AnimatorLayerInfo[] AnimatorStates;
    }
}
