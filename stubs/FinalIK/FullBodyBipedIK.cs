// Stand-in for FinalIK's FullBodyBipedIK (RootMotion), the full body biped IK component: it turns no bones; its
// solver keeps the weights it is given.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK : MonoBehaviour
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
    }
}
