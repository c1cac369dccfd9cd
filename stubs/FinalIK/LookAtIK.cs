// Stand-in for FinalIK's LookAtIK (RootMotion), the look-at IK component: it turns no bones; its solver keeps the
// bones, weights and target it is given.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();
    }
}
