// Stand-in for ootii's per-layer animator state in ControllerState.AnimatorStates (the project's copy,
// src/com/ootii/AI/Controllers/AnimatorLayerState.cs, is out of the stand-ins' reach): the state the Animator reports.
using UnityEngine;

namespace com.ootii.AI.Controllers
{
    public struct AnimatorLayerInfo
    {
        public AnimatorStateInfo StateInfo;
    }
}
