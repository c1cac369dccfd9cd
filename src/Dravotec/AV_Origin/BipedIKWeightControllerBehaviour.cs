/*
 * Switches the full-body biped IK on or off each frame to follow the grounder. Awake caches both
 * required components, and LateUpdate gives the full-body solver an IK position weight of 1
 * whenever the grounder weight is above 0.01, otherwise 0.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(RootMotion.FinalIK.FullBodyBipedIK))]
    [RequireComponent(typeof(RootMotion.FinalIK.Grounder))]
    public class BipedIKWeightControllerBehaviour : MonoBehaviour
    {
        private RootMotion.FinalIK.Grounder _grounder;

        private RootMotion.FinalIK.FullBodyBipedIK _fullBodyBipedIK;
        
        private void Awake()
        {
            _grounder = GetComponent<RootMotion.FinalIK.Grounder>();
            _fullBodyBipedIK = GetComponent<RootMotion.FinalIK.FullBodyBipedIK>();
        }

        private void LateUpdate()
        {
            // This is a hard switch, not a blend: grounder weight 0.005 gives 0, and 0.02 gives 1.
            float weight = _grounder.weight > 0.01f ? 1 : 0;
            _fullBodyBipedIK.solver.SetIKPositionWeight(weight);
        }
    }
}
